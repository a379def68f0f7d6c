using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.Design.Interview.Business
{
	/// <summary>
	/// Represents a Header element in the questionnaire overview
	/// </summary>
	[Serializable]
	[ElementMetadata(10, Shortcut.CtrlShiftH)]
	[HelpIdAttribute( @"/Questionnaire_editor/01_Header_Element.htm")]
	public class HeaderElement : ElementBase, IHeaderElement
	{
		/// <summary>
		/// Creates a new HeaderElement
		/// </summary>
		public HeaderElement()
		{
		}

		/// <summary>
		/// Constructor, used for copy constructors
		/// </summary>
		/// <param name="copyFrom">object from which to genereate a copy</param>
		public HeaderElement( IElement copyFrom )
			: base( copyFrom )
		{
		}

		/// <summary>
		/// Creates a new HeaderElement with the given Id and the given Name
		/// </summary>
		/// <param name="id">The Id of the new HeaderElement</param>
		/// <param name="name">The (visible) name of the new HeaderElement</param>
		/// <param name="container">The container of the new HeaderElement</param>
		/// <param name="defaultLayout">The defaultlayout of the new HeaderElement</param>
		public HeaderElement( string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout )
			: base( id, name, container, defaultLayout )
		{

		}

		/// <summary>
		/// Create a new HeaderElement using the given backend object
		/// </summary>
		/// <param name="backendQuestion">The backend object to use</param>
		/// <param name="container">The container of the new HeaderElement</param>
		/// <param name="defaultLayout">The defaultlayout of the new HeaderElement</param>
		public HeaderElement( QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout )
			: base( backendQuestion, container, defaultLayout )
		{
		}

		/// <summary>
		/// Restores only the base state, because this element keeps no fields of its own to
		/// serialize.
		/// </summary>
		protected HeaderElement( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}


		/// <summary>
		/// We convert the original object to a backend object we can then save to the QML.
		/// No real save happens here, so no database operation! Only a conversion between the designer's datamodel and the 
		/// backend datamodel. 
		/// Normally this function is only called when we're about to save. Saving happens INSIDE the designer only, so this
		/// function does not write.
		/// </summary>
		/// <returns>The backend object representing the QML for this HeaderElement</returns>
		public override object ConvertToBackendObject()
		{
			// The base class builds the question, and this method only sets its type. The cast
			// assumes the base always returns a QuestionnaireQuestion.
			QuestionnaireQuestion question = ( QuestionnaireQuestion )base.ConvertToBackendObject();
			// This exact literal, including its space and casing, is the type the saved header
			// question carries.
			question.Type = "Display Header";
			return question;
		}

		/// <summary>
		/// Supports visitors
		/// </summary>
		/// <param name="visitor">The visitor to use</param>
		/// <param name="parameters">The parameters to pass to the visitor</param>
		public override object Accept( NodeVisitor visitor, params object[] parameters )
		{
			// The cast picks the header overload of Visit, since overloads are resolved by static
			// type at compile time.
			return visitor.Visit( ( IHeaderElement )this, parameters );
		}

		#region implementation of NodeBase

		/// <summary>
		/// Is it allowed to add a node of this type as child node of this header element?
		/// </summary>
		/// <param name="o">The type of the node to check</param>
		/// <returns>true if it is allowed to add this type of node, false if it isn't</returns>
		public override bool CanAdd( Type o )
		{
			// A header holds no child elements, so every node type is refused.
			return false;
		}

		/// <summary>
		/// Can this node be removed
		/// </summary>
		/// <param name="childnode">The node to test</param>
		/// <returns>true if the node is allowed to be removed</returns>
		public override bool CanRemove( INode childnode )
		{
			// With no children there is never anything to remove.
			return false;
		}

		/// <summary>
		/// Can this collection of child nodes be removed
		/// </summary>
		/// <param name="childNodes">The collection of nodes to test</param>
		/// <returns>true if the nodes are allowed to be removed</returns>
		public override bool CanRemove( NodeCollection childNodes )
		{
			// Refused even for an empty collection.
			return false;
		}

		/// <summary>
		/// The GUI might need a unique node type
		/// </summary>
		/// <returns>The type id in lower case</returns>
		public override string GetNodeTypeId()
		{
			// Must stay unique among node types and lower case.
			return "header";
		}

		#endregion

		/// <summary>
		/// Attribute names are matched ignoring case, so "onClick" and "ONCLICK" both set
		/// Events_OnClick. Unmatched names fall through to the base.
		/// </summary>
		protected override bool ConvertAttribute( string name, string value )
		{
			if( String.Compare( name, "onclick", true )==0 )
			{
				Events_OnClick=value;
				// Returning true marks the attribute as handled, so the base never sees it.
				return true;
			}
			return base.ConvertAttribute( name, value );
		}

		/// <summary>
		/// Lets the receipt output show this element as a header.
		/// </summary>
		public override XsltReceiptDisplayType GetXsltReceiptDisplayType()
		{
			return XsltReceiptDisplayType.Header;
		}
	}
}
