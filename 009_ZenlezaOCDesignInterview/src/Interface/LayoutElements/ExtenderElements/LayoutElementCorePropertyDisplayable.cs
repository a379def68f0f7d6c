/*
 * Sealed property displayable that hands the bound element of a layout element core, plus the
 * service provider, to its base constructor.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements
{
	using Zenleza.OC.Design.Interview.Business.Services;
	using Zenleza.OC.Design.Interview.Interface.Layout;

	#region LayoutElementCorePropertyDisplayable
	public sealed class LayoutElementCorePropertyDisplayable
		: INodePropertyDisplayable
	{
		public LayoutElementCorePropertyDisplayable(ILayoutElementCore layoutElementCore, System.IServiceProvider serviceProvider)
			: base(layoutElementCore.BaseElement, serviceProvider)
		{
		}
	}
	#endregion
}
