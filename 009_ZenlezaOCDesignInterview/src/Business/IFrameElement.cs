/*
 * Models a questionnaire element that embeds a page by URL, converts it to and from a backend
 * QuestionnaireQuestion of Type "IFrame", and serializes it. The URL is checked on assignment. It
 * is carried in the question's CustomProperties together with a height counted in layout grid
 * rows, which is taken from the on-screen control when there is one. The element takes no children
 * and reports no input data type.
 */
using System;
using System.Diagnostics;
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
using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;

namespace Zenleza.OC.Design.Interview.Business
{
	[Serializable()]
	[HelpIdAttribute(@"/Questionnaire_editor/17_The_Iframe_Element.htm")]
	[ElementMetadata(30, Shortcut.None)]
	public class IFrameElement : InputElementBase, IIFrameElement
	{
		/// <summary>
		/// Starts empty, so constructors that never set Url still serialize and convert a non-null
		/// value.
		/// </summary>
		private String _url = "";

		public IFrameElement()
			: base()
		{
		}

		public IFrameElement(IElement copyFrom)
			: base(copyFrom)
		{
		}

		public IFrameElement(IIFrameElement copyFrom)
			: base((IElement)copyFrom)
		{
			// Assigns the field directly, so the copied URL is neither validated nor announced
			// through OnChanged.
			_url = copyFrom.Url;
		}

		public IFrameElement( String id, String name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
			: base(id, name, container, defaultLayout)
		{
		}

		public IFrameElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
			: base(backendQuestion, container, defaultLayout)
		{
			// Url goes through its setter here, with DisableValidation set before the assignment
			// and cleared after it.
			DisableValidation = true;
			QuestionCustomProperties uiProps = new QuestionCustomProperties(backendQuestion.CustomProperties);
			this.Url = uiProps.Url;
			DisableValidation = false;
		}

		#region Serialization
		protected IFrameElement(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_url = info.GetString("_url");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_url", _url);
		}

		#endregion

		public override object Accept(NodeVisitor visitor, object[] parameters)
		{
			return visitor.Visit((IIFrameElement)this, parameters);
		}
		#region Properties

		public String Url
		{
			get
			{
				return _url;
			}
			set
			{
				// An invalid URL is reported as InvalidURLSyntax through ValidationFailed; the
				// value is then stored and OnChanged is called.
				if (!Validation.ValidateUrl(value))
				{
					ValidationFailed(ErrorCode.InvalidURLSyntax);
				}
				this._url = value;
				OnChanged(EventArgs.Empty);
			}
		}

		#endregion
		public override String GetInputElementDataTypeName()
		{
			// Returns null, giving no data type name for this element.
			return null;
		}

		#region Backend Communication
		public override object ConvertToBackendObject()
		{
			QuestionnaireQuestion result = (QuestionnaireQuestion)base.ConvertToBackendObject();
			result.Type = "IFrame";
			QuestionCustomProperties uiprops = new QuestionCustomProperties(result.CustomProperties);
			uiprops.Url = this.Url;
			{
				// Height is written only when the layout element is a WinForms Control; otherwise
				// the parsed CustomProperties keep whatever Height they already held.
				Control c = this.CoreLayoutElement as Control;
				if (c != null)
				{
					ILayoutableContainer container = FindContainer();
					Trace.Assert(container != null);
					// Pixel height divided by the container's vertical grid size gives rows: a
					// control 100 pixels high on a grid of 20 gives 5.
					uiprops.Height = c.Height / container.GridSizeY;
				}
			}
			result.CustomProperties = uiprops.ToString();
			return result;
		}

		#endregion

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

		#region IDisplay Implementation
		public override string GetDisplayText(DisplayTypeEnum displayType)
		{
			return Id;
		}
		#endregion
		public override string GetNodeTypeId()
		{
			return "iframe";
		}

	}
}
