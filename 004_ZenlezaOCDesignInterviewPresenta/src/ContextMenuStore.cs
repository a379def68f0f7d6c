using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Presentation
{
    /// <summary>
    /// Maps each questionnaire node type to the context menu shown for it in the tree. Text boxes
    /// get TextBoxContextMenu and options get OptionContextMenu. Every other element type shares
    /// ElementContextMenu. Pages, groups and the questionnaire each have their own menu. A menu
    /// property that was never set makes the matching Visit return null, so that node gets no menu.
    /// </summary>
    public class ContextMenuStore : NodeVisitor
    {
        #region Properties

    	/// <summary>
        /// Gets or sets the text box context menu
        /// </summary>
        /// <value>The text box context menu.</value>
        public ContextMenuStrip TextBoxContextMenu { get; set; }

        /// <summary>
        /// Gets or sets the option context menu.
        /// </summary>
        /// <value>The option context menu.</value>
        public ContextMenuStrip OptionContextMenu { get; set; }

        /// <summary>
        /// Gets or sets the element context menu.
        /// </summary>
        /// <value>The element context menu.</value>
        public ContextMenuStrip ElementContextMenu { get; set; }

        /// <summary>
        /// Gets or sets the group context menu.
        /// </summary>
        /// <value>The group context menu.</value>
        public ContextMenuStrip GroupContextMenu { get; set; }

        /// <summary>
        /// Gets or sets the questionnaire context menu.
        /// </summary>
        /// <value>The questionnaire context menu.</value>
        public ContextMenuStrip QuestionnaireContextMenu { get; set; }

        /// <summary>
        /// Gets or sets the page context menu.
        /// </summary>
        /// <value>The page context menu.</value>
        public ContextMenuStrip PageContextMenu { get; set; }
    
	    #endregion
	
        #region NodeVisitor Methods
		
        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IPage node, params object[] parameters)
        {
            // Every Visit returns the property's current value rather than a copy, so menus
            // assigned after a tree is built still reach later lookups. Nodes built earlier keep
            // the menu they were given.
            return PageContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IHTMLElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IFilestoreElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IFileElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IQuestionnaire node, params object[] parameters)
        {
            return QuestionnaireContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IGroup node, params object[] parameters)
        {
            return GroupContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IImageElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IIFrameElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IButtonElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(ISignAppletElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(ICodepickerElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(ITextAreaElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IStreamerElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(ILinkElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(ILabelElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IVariableElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IRadioButtonElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IDropDownElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IOption node, params object[] parameters)
        {
            // Options get their own menu even though they sit under element nodes in the tree.
            return OptionContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(ICheckBoxElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IHelpTextElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IDividerElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IHeaderElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(ITextBoxElement node, params object[] parameters)
        {
            // Only text boxes differ from the shared element menu. A new element type needs its
            // own Visit here to get anything other than ElementContextMenu.
            return TextBoxContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IDynamicDropDownElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }

        /// <summary>
        /// Visits the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        public object Visit(IAnnotationElement node, params object[] parameters)
        {
            return ElementContextMenu;
        }
        #endregion NodeVisitor Methods

        /// <summary>
        /// Gets the context menu.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public ContextMenuStrip GetContextMenu(INode node, params object[] parameters)
        {
            // The parameters are not passed to Accept, so the menu depends only on the node's
            // type. The cast cannot fail for the Visit methods shown, because each returns a
            // ContextMenuStrip or null.
            return (ContextMenuStrip)node.Accept(this);
        }

    }
}
