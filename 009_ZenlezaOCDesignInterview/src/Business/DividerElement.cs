using System;
using System.Windows.Forms;

using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Interview;
using Zenleza.OC.Interview.Questionnaire;

namespace Zenleza.OC.Design.Interview.Business
{
	/// <summary>
	/// Element node that represents a dividing line.
	/// </summary>
	[Serializable]
	[ElementMetadata(30, Shortcut.None)]
	[HelpId("/Questionnaire_editor/19_The_Divider_Element.htm")]
	public class DividerElement : ElementBase, IDividerElement
	{
		#region Constructors

		/// <summary>
		/// Constructs an instance of DividerElement.
		/// </summary>
		public DividerElement()
		{
		}

		/// <summary>
		/// Constructs an instance of DividerElement.
		/// </summary>
		/// <param name="id">The ID to assign to the element.</param>
		/// <param name="name">The name to assign to the element.</param>
		/// <param name="container">Layout parent of the element.</param>
		/// <param name="defaultLayout">The default layout settings for this editor.</param>
		public DividerElement(string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout) : base(id, name, container, defaultLayout)
		{
		}

		/// <summary>
		/// Constructs an instance of DividerElement from a backend object.
		/// </summary>
		/// <param name="backendQuestion">The backend object to construct this element from.</param>
		/// <param name="container">Layout parent of the element.</param>
		/// <param name="defaultLayout">The default layout settings for this editor.</param>
		public DividerElement(
			QuestionnaireQuestion backendQuestion,
			ILayoutPositioner container, DefaultLayoutStore defaultLayout
			) : base(backendQuestion, container, defaultLayout)
		{
		}


		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="copyFrom">The divider element to copy.</param>
		public DividerElement(IElement copyFrom) : base(copyFrom)
		{
		}


		/// <summary>
		/// Serialization constructor.
		/// </summary>
		/// <param name="info">Serialization info.</param>
		/// <param name="context">Serialization context.</param>
		protected DividerElement(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		#endregion

		#region Published

		/// <summary>
		/// Retrieves this node as a backend object.
		/// </summary>
		/// <returns>Returns the appropriate backend object for this element.</returns>
		public override object ConvertToBackendObject()
		{
			// The base conversion fills in the shared question fields. The cast throws
			// InvalidCastException if the base ever returns something other than a
			// QuestionnaireQuestion.
			QuestionnaireQuestion result = (QuestionnaireQuestion) base.ConvertToBackendObject();

			// Only the type is overridden here, so a divider is saved as an ordinary question
			// marked as a display line. Changing this string changes how the saved question is
			// typed.
			result.Type = "Display Line";
			return result;
		}

		/// <summary>
		/// Accepts a visitor object.
		/// </summary>
		/// <param name="visitor">The node visitor (using pattern) to accept.</param>
		/// <param name="parameters">A list of parameters that the visitor may need.</param>
		/// <returns>Returns any results from the visitor.</returns>
		public override object Accept(NodeVisitor visitor, object[] parameters)
		{
			// The cast to IDividerElement makes the compiler pick the divider overload of Visit
			// explicitly, rather than leaving the choice to overload resolution on the concrete
			// type.
			return visitor.Visit((IDividerElement) this, parameters);
		}

		/// <summary>
		/// Checks whether an child node can be added to this tree node.
		/// </summary>
		/// <param name="o">The child node to be added.</param>
		/// <returns>Returns a boolean.</returns>
		public override bool CanAdd(Type o)
		{
			// A divider holds no children, so no node type can be added.
			return false;
		}

		/// <summary>
		/// Determines whether a child node can be removed from this tree node.
		/// </summary>
		/// <param name="childnode">The child node to be removed.</param>
		/// <returns>Returns a boolean</returns>
		public override bool CanRemove(INode childnode)
		{
			// This stays false to match CanAdd and the collection overload below, since a divider
			// never has a child to remove.
			return false;
		}

		/// <summary>
		/// Checks whether this node can remove a collection of nodes.
		/// </summary>
		/// <param name="childNodes">Children to delete.</param>
		/// <returns>True if children can be removed, false otherwise.</returns>
		public override bool CanRemove(NodeCollection childNodes)
		{
			return false;
		}

		/// <summary>
		/// Gets the text of this node to display in the node tree.
		/// </summary>
		/// <param name="displayType">Tree display type.</param>
		/// <returns>Returns a string.</returns>
		public override string GetDisplayText(DisplayTypeEnum displayType)
		{
			// The identifier is shown whatever the display type is, so the element's name never
			// appears in the tree.
			return Id;
		}

		/// <summary>
		/// Gets a unique id for the class that this node represents.
		/// </summary>
		/// <returns>Unique node type identifier.</returns>
		public override string GetNodeTypeId()
		{
			// This value is constant for every divider instance.
			return "divider";
		}

		#endregion
	}
}
