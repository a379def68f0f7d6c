using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
	/// <summary>
	/// TypeConverter that may retrieve only web controlls that may
	/// be attached to the Label extender.
	/// </summary>
	public class LabelLayoutExtenderCoreElementTypeConverter : LayoutExtenderCoreElementTypeConverter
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
			// An element qualifies when it uses the label extender and is either unattached or
			// already attached to this extender's parent, so the current choice stays in the list.
			IUsesLabelExtender usesLabelExtender = element as IUsesLabelExtender;
			return usesLabelExtender != null && (usesLabelExtender.ExtenderLayoutElement == null
			                                     || usesLabelExtender.ExtenderLayoutElement == extenderPropertes.Parent);
		}
	}
}
