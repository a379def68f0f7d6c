using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.Design.Interview.Business
{
	/// <summary>
	/// Represents a Help Text element in the questionnaire overview
	/// </summary>
	[Serializable]
	[ElementMetadata( 30, Shortcut.None )]
	[HelpIdAttribute( @"/Questionnaire_editor/11_The_Help_Text_Element.htm")]
	public class HelpTextElement : ElementBase, IHelpTextElement, IUsesDescriptionExtender
	{
		/// <summary>
		/// Optional description layout part. Null means the element has none.
		/// </summary>
		private ILayoutExtenderElement _descriptionExtenderElement;

		/// <summary>
		/// Creates a new HelpTextElement
		/// </summary>
		public HelpTextElement()
		{
		}

		/// <summary>
		/// Constructor, used for copy constructors
		/// </summary>
		/// <param name="copyFrom">object from which to genereate a copy</param>
		public HelpTextElement( IElement copyFrom )
			: base( copyFrom )
		{
			// The part is copied only when the source has one. It is cloned against this element,
			// so the copy gets its own instance instead of sharing the source's.
			IUsesDescriptionExtender extenderparent = copyFrom as IUsesDescriptionExtender;
			if( extenderparent != null && extenderparent.ExtenderLayoutElement != null )
				DescriptionExtenderElement = ( ILayoutExtenderElement ) ( (ILayoutElement)extenderparent.ExtenderLayoutElement ).Clone( this );
		}

		/// <summary>
		/// Creates a new HelpTextElement with the given Id and the given Name
		/// </summary>
		/// <param name="id">The Id of the new HelpTextElement</param>
		/// <param name="name">The (visible) name of the new HelpTextElement</param>
		/// <param name="container">The container of the new HelpTextElement</param>
		/// <param name="defaultLayout">The defaultlayout of the new HelpTextElement</param>
		public HelpTextElement( string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout )
			: base( id, name, container, defaultLayout )
		{
			// Only an element created from an id and a name gets the localized default
			// description. The copy, backend and deserialization constructors leave Description as
			// the base sets it.
			Description = ResourceFacade.Instance.GetText( "HelpTextProperties", "HelpTextDefaultDescription" );
		}

		/// <summary>
		/// Create a new HelpTextElement using the given backend object
		/// </summary>
		/// <param name="backendQuestion">The backend object to use</param>
		/// <param name="container">The container of the new HelpTextElement</param>
		/// <param name="defaultLayout">The defaultlayout of the new HelpTextElement</param>
		public HelpTextElement( QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout )
			: base( backendQuestion, container, defaultLayout )
		{
		}

		protected HelpTextElement( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
			// The key and the SerializedLayoutElement type must match what GetObjectData writes.
			object o = info.GetValue( "_descriptionExtenderElement", typeof( SerializedLayoutElement ) );
			_descriptionExtenderElement = ( ILayoutExtenderElement ) LayoutElementSerializer.DeSerialize( ( SerializedLayoutElement ) o, this );
		}

		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			// The part is stored through LayoutElementSerializer in the wrapper form that the
			// deserialization constructor reads back.
			info.AddValue( "_descriptionExtenderElement", LayoutElementSerializer.Serialize( _descriptionExtenderElement ) );
		}

		/// <summary>
		/// No checks are made here. Assigning null removes the part.
		/// </summary>
		public ILayoutExtenderElement DescriptionExtenderElement
		{
			get { return _descriptionExtenderElement; }
			set { _descriptionExtenderElement = value; }
		}

		/// <summary>
		/// We convert the original object to a backend object we can then save to the QML.
		/// No real save happens here, so no database operation! Only a conversion between the designer's datamodel and the 
		/// backend datamodel. 
		/// Normally this function is only called when we're about to save. Saving happens INSIDE the designer only, so this
		/// function does not write.
		/// </summary>
		/// <returns>The backend object representing the QML for this HelpTextElement</returns>
		public override object ConvertToBackendObject()
		{
			// The base class builds the question, and this method only sets its type.
			QuestionnaireQuestion question = ( QuestionnaireQuestion )base.ConvertToBackendObject();
			// This exact literal is the type the saved help text question carries.
			question.Type = "HelpText";
			return question;
		}

		/// <summary>
		/// Supports visitors
		/// </summary>
		/// <param name="visitor">The visitor to use</param>
		/// <param name="parameters">The parameters to pass to the visitor</param>
		public override object Accept( NodeVisitor visitor, params object[] parameters )
		{
			// The cast picks the help text overload of Visit, since overloads are resolved by
			// static type.
			return visitor.Visit( ( IHelpTextElement )this, parameters );
		}

		#region implementation of NodeBase

		/// <summary>
		/// Is it allowed to add a node of this type as child node of this help text element?
		/// </summary>
		/// <param name="o">The type of the node to check</param>
		/// <returns>true if it is allowed to add this type of node, false if it isn't</returns>
		public override bool CanAdd( Type o )
		{
			// A help text holds no child elements, so every node type is refused.
			return false;
		}

		/// <summary>
		/// Can this node be removed
		/// </summary>
		/// <param name="childnode">The node to test</param>
		/// <returns>true if the node is allowed to be removed</returns>
		public override bool CanRemove( INode childnode )
		{
			return false;
		}

		/// <summary>
		/// Can this collection of child nodes be removed
		/// </summary>
		/// <param name="childNodes">The collection of nodes to test</param>
		/// <returns>true if the nodes are allowed to be removed</returns>
		public override bool CanRemove( NodeCollection childNodes )
		{
			return false;
		}

		#endregion

		#region implementation of IUsesDescriptionExtender

		/// <summary>
		/// Exposes the same field as DescriptionExtenderElement under the interface name. The copy
		/// constructor reads this property from the source.
		/// </summary>
		public ILayoutExtenderElement ExtenderLayoutElement
		{
			get { return DescriptionExtenderElement; }
			set { DescriptionExtenderElement = value; }
		}

		#endregion

		/// <summary>
		/// The GUI might need a unique node type
		/// </summary>
		/// <returns>The type id in lower case</returns>
		public override string GetNodeTypeId()
		{
			// Must stay unique among node types and lower case.
			return "helptext";
		}

		/// <summary>
		/// The description part is added after the base elements, and only when one is set.
		/// </summary>
		protected override LayoutElementCollection InternalGetLayoutElements()
		{
			LayoutElementCollection elements = base.InternalGetLayoutElements();
			if( DescriptionExtenderElement != null )
				elements.Add( DescriptionExtenderElement );
			return elements;
		}
	}
}
