/*
 * Visitor over interview elements, with one Visit overload per element or container type, from
 * text boxes and options to groups, pages and questionnaires. Each overload takes extra parameters
 * as a params array and returns an object, so a visitor can pass context down and hand a result
 * back.
 */
namespace Zenleza.OC.Design.Interview.Business.Services
{
	using Zenleza.OC.Design.Interview.Interface;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

	public interface NodeVisitor
	{
		/// <summary>
		/// The overload is chosen by the static type of the argument, so a node held as a base
		/// interface needs a cast, or its own dispatch, to reach the right Visit.
		/// </summary>
		object Visit(ITextBoxElement node, params object[] parameters);
		object Visit(IHeaderElement node, params object[] parameters);
		object Visit(IDividerElement node, params object[] parameters);
		object Visit(IHelpTextElement node, params object[] parameters);
		object Visit(ICheckBoxElement node, params object[] parameters);
		object Visit(IOption node, params object[] parameters);
		object Visit(IDropDownElement node, params object[] parameters);
		object Visit(IRadioButtonElement node, params object[] parameters);
		object Visit(IVariableElement node, params object[] parameters);
		object Visit(ILabelElement node, params object[] parameters);
		object Visit(ILinkElement node, params object[] parameters);
		object Visit(IStreamerElement node, params object[] parameters);
		object Visit(ITextAreaElement node, params object[] parameters);
		object Visit(ICodepickerElement node, params object[] parameters);
		object Visit(ISignAppletElement node, params object[] parameters);
		object Visit(IButtonElement node, params object[] parameters);
		object Visit(IIFrameElement node, params object[] parameters);
		object Visit(IImageElement node, params object[] parameters);
		object Visit(IGroup node, params object[] parameters);
		object Visit(IQuestionnaire node, params object[] parameters);
		object Visit(IPage node, params object[] parameters);
		object Visit(IHTMLElement node, params object[] parameters);
		object Visit(IFilestoreElement node, params object[] parameters);
		object Visit(IFileElement node, params object[] parameters);
		object Visit(IDynamicDropDownElement node, params object[] parameters);
		/// <summary>
		/// Adding an element type means adding an overload here, and every implementing visitor
		/// must then provide it.
		/// </summary>
		object Visit(IAnnotationElement node, params object[] parameters);
		
	}
}
