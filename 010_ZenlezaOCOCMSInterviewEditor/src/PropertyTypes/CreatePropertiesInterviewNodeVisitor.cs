/*
 * Builds the editable properties object for an interview node or layout extender element, choosing
 * the class by the node's type through one Visit overload per type. A caller passes the node and,
 * as the first extra argument, a CommandStack. Each overload wraps the node and that stack in the
 * matching properties class and returns it as object. IQuestionnaire is the one exception: it
 * returns null, so callers must check for a null result. Every other overload casts parameters[0],
 * so it needs at least one argument, and that argument must be a CommandStack or null; an empty
 * array throws IndexOutOfRangeException and any other type throws InvalidCastException.
 */
namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    using Zenleza.OC.Design.Interview.Business.Services;
    using Zenleza.OC.Design.Interview.Interface;
    using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
    using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
    using Zenleza.OC.Design.Common.LegacyFramework;
    using Zenleza.OC.Design.Interview.Interface.Layout;

    /// <summary>
    /// Inherits NodeVisitor for interview nodes and implements ILayoutExtenderElementVisitor for
    /// layout extender elements, so one visitor covers both kinds of node. It declares no fields of
    /// its own, and every result is built only from the arguments of that call.
    /// </summary>
    public class CreatePropertiesInterviewNodeVisitor : NodeVisitor, ILayoutExtenderElementVisitor
    {
        /// <summary>
        /// Nothing is set up here, because each Visit overload works entirely from its node and
        /// parameters.
        /// </summary>
        public CreatePropertiesInterviewNodeVisitor()
        { }

        public object Visit(IPage node, params object[] parameters)
        {
            // The caller's CommandStack is passed on unchanged. A null entry casts to null without
            // error, so the properties object may receive a null stack.
            return new PageProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IHTMLElement node, params object[] parameters)
        {
            return new HTMLProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IFilestoreElement node, params object[] parameters)
        {
            return new FilestoreProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IFileElement node, params object[] parameters)
        {
            return new FileElementProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IDynamicDropDownElement node, params object[] parameters)
        {
            // The dynamic drop-down has its own overload and properties class, separate from the
            // plain drop-down handled further down.
            return new DynamicDropDownProperties(node, (CommandStack)parameters[0]);
        }
	
        #region IGenericNodeVisitor Members

        public object Visit(IQuestionnaire node, params object[] parameters)
        {
            // The questionnaire root gets no properties object. Because parameters is never read
            // here, even an empty array is accepted for this node type.
            return null;
        }

        public object Visit(IGroup node, params object[] parameters)
        {
            // Groups take the same node-and-stack pair as leaf elements, so a group is edited
            // through the same path as a single control.
            return new GroupProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IImageElement node, params object[] parameters)
        {
            return new ImageProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IIFrameElement node, params object[] parameters)
        {
            return new IFrameProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IButtonElement node, params object[] parameters)
        {
            return new ButtonProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(ISignAppletElement node, params object[] parameters)
        {
            return new SignAppletProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(ICodepickerElement node, params object[] parameters)
        {
            return new CodepickerProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(ITextAreaElement node, params object[] parameters)
        {
            return new TextAreaProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IStreamerElement node, params object[] parameters)
        {
            return new StreamerProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(ILinkElement node, params object[] parameters)
        {
            return new LinkProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(ILabelElement node, params object[] parameters)
        {
            return new LabelProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IVariableElement node, params object[] parameters)
        {
            return new VariableProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IRadioButtonElement node, params object[] parameters)
        {
            return new RadioButtonProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IDropDownElement node, params object[] parameters)
        {
            return new DropDownProperties(node, (CommandStack)parameters[0]);
        }

        /// <summary>
        /// Options get their own properties object, apart from the drop-down and radio-button
        /// elements.
        /// </summary>
        public object Visit(IOption node, params object[] parameters)
        {
            return new OptionProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(ICheckBoxElement node, params object[] parameters)
        {
            return new CheckBoxProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IHelpTextElement node, params object[] parameters)
        {
            return new HelpTextProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IDividerElement node, params object[] parameters)
        {
            return new DividerProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IHeaderElement node, params object[] parameters)
        {
            return new HeaderProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(ITextBoxElement node, params object[] parameters)
        {
            return new TextBoxProperties(node, (CommandStack)parameters[0]);
        }

        public object Visit(IAnnotationElement node, params object[] parameters)
        {
            return new AnnotationProperties(node, (CommandStack)parameters[0]);
        }

        #endregion

        #region ILayoutExtenderElementVisitor Members

        /// <summary>
        /// Unlike the interview overloads, the extender overloads take concrete layout classes, not
        /// interfaces. Their results are classes nested inside LayoutElementExtenderProperties.
        /// </summary>
        public object Visit(LabelLayoutElement extenderLayoutElement, params object[] parameters)
        {
            return new LayoutElementExtenderProperties.LabelLayoutElementProperties(extenderLayoutElement, (CommandStack)parameters[0]);
        }

        public object Visit(DescriptionLayoutElement extenderLayoutElement, params object[] parameters)
        {
            return new LayoutElementExtenderProperties.DescriptionLayoutElementProperties(extenderLayoutElement, (CommandStack)parameters[0]);
        }
        
        public object Visit(SelectorLayoutElement extenderLayoutElement, params object[] parameters)
        {
            // As with every overload except the questionnaire one, parameters[0] must be present
            // and must be a CommandStack, or the cast throws before any properties object is
            // built.
            return new LayoutElementExtenderProperties.SelectorLayoutElementProperties(extenderLayoutElement, (CommandStack)parameters[0]);
        }

        #endregion
    }
}
