/*
 * Models a questionnaire element that holds a raw HTML string, and converts it to and from a
 * backend QuestionnaireQuestion and through binary serialization. The HTML text travels in the
 * question's CustomProperties under the Html entry, and the question Type is set to "HTML". The
 * element is a leaf: it accepts no child nodes and gives none up.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;

namespace Zenleza.OC.Design.Interview.Business
{
	[Serializable()]
	[ElementMetadata(30, Shortcut.None)]
	[HelpIdAttribute(@"/Questionnaire_editor/HTML_element.htm")]
	public class HTMLElement : ElementBase, IHTMLElement
	{
		private string _html;

		/// <summary>
		/// Reads the key that GetObjectData writes, so the two names must stay identical or the
		/// HTML is lost on deserialization.
		/// </summary>
		protected HTMLElement(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			this._html = info.GetString("_html");
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_html", _html);
		}

		public HTMLElement()
			: base()
		{
		}

		/// <summary>
		/// Only the base copy is made, so _html stays null here, unlike the id/name constructor,
		/// which sets an empty string.
		/// </summary>
		public HTMLElement(IElement copyFrom)
			: base(copyFrom)
		{
		}

		public HTMLElement(IHTMLElement copyFrom)
			: base((IElement)copyFrom)
		{
			DisableValidation = true;
			this.HTML = copyFrom.HTML;
			DisableValidation = false;
		}

		public HTMLElement(String id, String name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
			: base(id, name, container, defaultLayout)
		{
			this.HTML = "";
		}

		/// <summary>
		/// The Html value is parsed out of the question's CustomProperties string, the reverse of
		/// what ConvertToBackendObject writes.
		/// </summary>
		public HTMLElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
			: base(backendQuestion, container, defaultLayout)
		{
			DisableValidation = true;
			QuestionCustomProperties uiProps = new QuestionCustomProperties(backendQuestion.CustomProperties);
			this.HTML = uiProps.Html;
			DisableValidation = false;
		}


		
		public override object Accept(NodeVisitor visitor, object[] parameters)
		{
			// The cast picks the visitor's IHTMLElement overload.
			return visitor.Visit((IHTMLElement)this, parameters);
		}

		public override bool CanAdd(Type o)
		{
			return false;
		}

		public override bool CanRemove(INode childnode)
		{
			return false;
		}

		public override bool CanRemove(NodeCollection childNodes)
		{
			return false;
		}


		#region Properties
		public String HTML
		{
			get
			{
				return _html;
			}
			// Every assignment calls OnChanged, even when the new value equals the old one.
			set
			{
				this._html = value;
				OnChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region Backend Communication
		public override object ConvertToBackendObject()
		{
			// The base fills the shared question fields; its CustomProperties are then re-parsed
			// and written back with Html added, so entries the base already wrote are kept.
			QuestionnaireQuestion result = (QuestionnaireQuestion)base.ConvertToBackendObject();
			result.Type = "HTML";
			QuestionCustomProperties uiProps = new QuestionCustomProperties(result.CustomProperties);
			uiProps.Html = this.HTML;
			result.CustomProperties = uiProps.ToString();
			return result;
		}
		#endregion

		#region IDisplay Implementation
		public override string GetDisplayText(DisplayTypeEnum displayType)
		{
			// Returns the Id whatever display type is asked for.
			return Id;
		}
		#endregion

		public override string GetNodeTypeId()
		{
			return "html";
		}

	}
}
