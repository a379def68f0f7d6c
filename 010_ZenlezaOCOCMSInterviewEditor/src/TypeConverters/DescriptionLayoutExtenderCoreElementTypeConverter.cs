/*
 * Narrows the base converter's attach test so that a description extender is offered only layout
 * elements that can take a description extender.
 */
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
	/// <summary>
	/// Return only DescriptionControl elements that may 
	/// </summary>
	public class DescriptionLayoutExtenderCoreElementTypeConverter : LayoutExtenderCoreElementTypeConverter
	{
		/// <summary>
		/// <see cref="LayoutExtenderCoreElementTypeConverter.CanAttachToElement(ILayoutable, ILayoutElementExtenderProperties)"/>
		/// </summary>
		/// <param name="element"><see cref="ILayoutable"/></param>
		/// <param name="extenderPropertes"><see cref="ILayoutElementExtenderProperties"/></param>
		/// <returns></returns>
		protected override bool CanAttachToElement(ILayoutable element,
												   ILayoutElementExtenderProperties extenderPropertes)
		{
			IUsesDescriptionExtender usesDescriptionExtender = element as IUsesDescriptionExtender;
			// An element qualifies only if it implements IUsesDescriptionExtender and either has
			// no extender element yet or already has this extender's parent as its extender
			// element; one bound to a different element is left out.
			return usesDescriptionExtender != null && (usesDescriptionExtender.ExtenderLayoutElement == null
			                                           || usesDescriptionExtender.ExtenderLayoutElement == extenderPropertes.Parent);
		}
	}
}
