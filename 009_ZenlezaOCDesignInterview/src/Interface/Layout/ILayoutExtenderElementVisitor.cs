/*
 * Visitor contract over the three extender layout element types. Each overload gets the element
 * plus free-form parameters and returns an object, so one visitor can act on an element and also
 * compute a value from it.
 */
using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// Visitor over the extender element types.
    /// </summary>
    public interface ILayoutExtenderElementVisitor
    {
        object Visit(LabelLayoutElement extenderLayoutElement, params object[] parameters);

        object Visit(DescriptionLayoutElement extenderLayoutElement, params object[] parameters);

        object Visit(SelectorLayoutElement extenderLayoutElement, params object[] parameters);
    }
}
