/*
 * Models a button element in the questionnaire designer and maps it to and from a backend
 * QuestionnaireQuestion. Each constructor raises DisableValidation, applies the defaults from
 * _Init, copies any tab order from its source, then lowers the flag again, so the element always
 * leaves construction with it false. ConvertToBackendObject starts from the base conversion, then
 * adds the tab order to the custom properties and fixes the type to "Button". The element never
 * accepts or gives up child nodes. Visitors are dispatched through the button-specific overload.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Interview.Questionnaire;
using System.ComponentModel.Design.Serialization;

namespace Zenleza.OC.Design.Interview.Business
{
	/// <summary>
	/// ButtonElement implements a normal button.
	/// Behavior implemented in HtmlCreator/JsonCreator.
	/// </summary>
	[Serializable]
	[HelpIdAttribute("/Questionnaire_editor/14_The_Button_Element.htm")]
	[Services.ElementMetadata(30, Shortcut.None)]
	public class ButtonElement : ElementBase, IButtonElement
	{
		#region constructors
		/// <summary>
		/// Constructor used by deserializer only. 
		/// </summary>
		public ButtonElement() 
		{
			// The flag brackets only the default assignment; no other state is set in this
			// parameterless path.
			DisableValidation = true;
			_Init();
			DisableValidation = false;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonElement"/> class.
		/// </summary>
		/// <param name="id">The unique ID. This parameter is not checked for uniqueness, make sure it is. Pass null string to create a GUID.</param>
		/// <param name="name">The name.</param>
		/// <param name="container">The container.</param>
		/// <param name="defaultLayout">The default layout.</param>
		public ButtonElement(string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout) : base(id, name, container, defaultLayout)
		{
			DisableValidation = true;
			_Init();
			DisableValidation = false;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonElement"/> class.
		/// </summary>
		/// <param name="backendQuestion">The backend question.</param>
		/// <param name="container">The container.</param>
		/// <param name="defaultLayout">The default layout.</param>
		public ButtonElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout) : base(backendQuestion, container, defaultLayout)
		{
			DisableValidation = true;
			_Init();
			
			// read the information from the custom properties and the question
			QuestionCustomProperties cp = new QuestionCustomProperties(backendQuestion.CustomProperties);
			// This must come after _Init, because _Init resets TabOrder to 0 and would otherwise
			// erase the value read from the custom properties.
			TabOrder = cp.TabOrder;

			DisableValidation = false;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonElement"/> class.
		/// </summary>
		/// <param name="copyFrom">The copy from.</param>
		public ButtonElement(IButtonElement copyFrom) : base((IElement) copyFrom)
		{
			DisableValidation = true;
			_Init();
			// TabOrder is reached through the IElement cast; _Init ran first, so the copied value
			// replaces the default.
			TabOrder = ( (IElement) copyFrom ).TabOrder;
			DisableValidation = false;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonElement"/> class.
		/// </summary>
		/// <param name="copyFrom">The copy from.</param>
		public ButtonElement(IInputElement copyFrom) : base((IElement) copyFrom)
		{
			DisableValidation = true;
			_Init();
			TabOrder = ( (IElement) copyFrom ).TabOrder;
			DisableValidation = false;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonElement"/> class.
		/// </summary>
		/// <param name="copyFrom">The copy from.</param>
		public ButtonElement(IElement copyFrom) : base(copyFrom)
		{
			// Unlike the two overloads above, this one copies no TabOrder, so an element built
			// from a plain IElement keeps the default 0.
			DisableValidation = true;
			_Init();

			DisableValidation = false;
		}
		#endregion constructors
		
		#region serialization
		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonElement"/> class.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		protected ButtonElement(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) 
		{ 
		}
		
		/// <summary>
		/// Gets the object data.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
		{
			// No button-specific data is written; TabOrder and the rest travel only through the
			// base implementation.
			base.GetObjectData( info, context );
		}
		#endregion serialization
		
		#region INode Members
		/// <summary>
		/// Implementation of Visitor pattern.
		/// </summary>
		public override object Accept(NodeVisitor visitor, object[] parameters)
		{		
			// The cast makes the compiler pick the Visit overload for IButtonElement instead of a
			// more general one.
			return visitor.Visit((IButtonElement) this, parameters);
		}

		#endregion INode Members
		
		/// <summary>
		/// overriden to deny access.
		/// no childnodes for button elements allowed.
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public override bool CanAdd(Type o)
		{
			// False for every type, so the designer can never add children under a button.
			return false;
		}

		/// <summary>
		/// overriden to deny access.
		/// no childnodes for button elements allowed.
		/// </summary>
		/// <param name="childnode"></param>
		/// <returns></returns>
		public override bool CanRemove(INode childnode)
		{
			// False for any node, since a button holds no children to remove.
			return false;
		}


		/// <summary>
		/// overriden to deny access.
		/// no childnodes for button elements allowed.
		/// </summary>
		/// <param name="childNodes"></param>
		/// <returns></returns>
		public override bool CanRemove(NodeCollection childNodes)
		{
			// False for whole collections as well, keeping removal denied in both CanRemove
			// overloads.
			return false;
		}

		#region ConvertToBackendObject  & ConvertAttributesToBackendObject
		/// <summary>
		/// Converts the current element to a backend object.
		/// </summary>
		/// <returns></returns>
		public override object ConvertToBackendObject()
		{
			// create the backend question (common attributes are set)
			QuestionnaireQuestion q = ((QuestionnaireQuestion) ( base.ConvertToBackendObject() ) );

			// convert the specific attributes
			QuestionCustomProperties qcp = new QuestionCustomProperties( q.CustomProperties );
			
			// The custom properties already hold what the base conversion wrote; only TabOrder is
			// added on top of them.
			qcp.TabOrder = TabOrder;

			// Writing the string back is required, because QuestionCustomProperties works on its
			// own parsed copy. Without this line the tab order would be lost.
			q.CustomProperties = qcp.ToString();

			// The base type value is overwritten, so the backend question always reports "Button"
			// whatever the base set.
			q.Type = "Button";  // hard coded!

			return q;
		}
		#endregion  COnvertTpBackendObject methods

		#region GetNodeTypeId
		/// <summary>
		/// Gets the node type id.
		/// </summary>
		/// <returns></returns>
		public override string GetNodeTypeId()
		{
			// Fixed identifier for this node type, independent of the element's name or ID.
			return "button";
		}
		#endregion

		#region private & internal methods
		/// <summary>
		/// Sets the default values of the element.
		/// </summary>
		private void _Init()
		{
			// Every constructor except the serialization one calls this, so 0 is the starting tab
			// order until a source value replaces it.
			TabOrder = 0;  // Default 
		}

		/// <summary>
		/// Converts an  
		/// attribute of the current element into an attribute of a QuestionnaireQuestion element.
		/// Overridden from base class.
		/// </summary>
		/// <param name="name">Name of the attribute.</param>
		/// <param name="value">Value of the attribute.</param>
		/// <returns><see langword="true"/> if the attribute could be converted, otherwise <see langword="false"/>.</returns>
		protected override bool ConvertAttribute(string name, string value)
		{
			// The comparison ignores case, so "onclick", "OnClick" and "ONCLICK" all match.
			if (string.Compare(name, "onclick", true) == 0)
			{
				// Stores the raw value and reports success, so the base class never sees this
				// attribute.
				Events_OnClick = value; return true;
			}
			// Every other attribute name falls through to the base conversion, which decides the
			// result.
			return base.ConvertAttribute (name, value);
		}

		#endregion private methods
	}
}
