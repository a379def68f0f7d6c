using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{

    /// <summary>
    /// A converter for ILayoutExtenderCoreElement elements suitable for use 
    /// with a <see cref="LayoutExtenderCoreElementTypeConverter"/>.
    /// </summary>
    /// <remarks>
    /// This converter differs from the 
    /// <see cref="LayoutExtenderCoreElementTypeConverter"/>
    /// as it provides the preceived behavior from previous OC releases
    /// where layout specific extenders could only be applied to 
    /// <see cref="ILayoutable"/> objects that used at least
    /// the same <see cref="ILayoutable.LayoutGroup"/>.
    /// </remarks>
    public class SelectorLayoutExtenderCoreElementTypeConverter :
        LayoutExtenderCoreElementTypeConverter
    {
        /// <summary>
        /// Checks whether the given <see cref="ILayoutable"/> entity can be 
        /// attached to a layout extender with the given 
        /// extender properties
        /// </summary>
        /// <param name="element">
        /// The <see cref="ILayoutable"/> entity the check is run for.
        /// </param>
        /// <param name="extenderPropertes">
        /// The <see cref="ILayoutElementExtenderProperties"/>
        /// instance the check is run for.
        /// </param>
        /// <returns>
        /// True if the given <see cref="ILayoutElementExtenderProperties"/>
        /// can be attached to the parent of the given 
        /// <see cref="ILayoutable"/>
        /// </returns>
        protected override bool CanAttachToElement(
            ILayoutable element,
            ILayoutElementExtenderProperties extenderPropertes)
        {
            // Attach only when the element implements IUsesSelectorExtender and either has no
            // extender layout element yet or already uses the extender's parent. Any other element
            // type is always rejected, so one selector layout element cannot be shared across
            // unrelated parents.
            return
                element is IUsesSelectorExtender &&
                (((IUsesSelectorExtender)element).ExtenderLayoutElement == null ||
                ((IUsesSelectorExtender)element).ExtenderLayoutElement == extenderPropertes.Parent)
                ;
        }
    }
}
