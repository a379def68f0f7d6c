/*
 * A questionnaire element that shows a hyperlink with a URL and a LinkOpenMode, saved to the
 * backend as a "Display Link" question whose custom properties carry the URL and the open mode. It
 * can be copied, loaded from a backend question or restored by serialization. Serialization keeps
 * only the URL and the open mode. The link has no children: adding or removing is always refused.
 * It can hold an optional label extender and an optional description extender, which are added to
 * its layout elements only when they are set.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;
using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;

namespace Zenleza.OC.Design.Interview.Business
{
    [Serializable]
    #region Help URL
    [HelpIdAttribute("/Questionnaire_editor/10_The_Link_Element.htm")]
    #endregion
    [ElementMetadata(30, Shortcut.None)]
    public class LinkElement : ElementBase, ILinkElement,IUsesLabelExtender,IUsesDescriptionExtender
    {
        #region Fields
        /// <summary>
        /// Stays null until a layout sets it. A null extender is left out of
        /// InternalGetLayoutElements.
        /// </summary>
        ILayoutExtenderElement _descriptionExtenderElement;
        string _linkUrl = "";
        /// <summary>
        /// NewWindow is the default, and it is also used when a loaded question has no open mode.
        /// </summary>
        LinkOpenMode _openMode = LinkOpenMode.NewWindow;
        ILayoutExtenderElement _labelExtenderElement;
        #endregion

        #region Constructors - New instance
        public LinkElement()
        { }

        public LinkElement(IElement copyFrom)
            : base(copyFrom)
        { }
        #endregion

        #region Constructors - copy/copyconstruct
        /// <summary>
        /// Copies the URL, the open mode and the tab order through their setters.
        /// </summary>
        public LinkElement(ILinkElement copyFrom)
            : base((IElement)copyFrom)
        {
            DisableValidation = true;
            LinkURL = copyFrom.LinkURL;
            OpenMode = copyFrom.OpenMode;
            TabOrder = ((IElement)copyFrom).TabOrder;
            DisableValidation = false;
        }
        #endregion

        #region XPSN instantiation
        public LinkElement(string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(id, name, container, defaultLayout)
        {
        }
        /// <summary>
        /// Reads the URL, tab order and open mode from the question's custom property string.
        /// </summary>
        public LinkElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(backendQuestion, container, defaultLayout)
        {
            DisableValidation = true;
            QuestionCustomProperties cp = new QuestionCustomProperties(backendQuestion.CustomProperties);
            // Turns an escaped "&amp;" back into "&". For example, "page?a=1&amp;b=2" becomes
            // "page?a=1&b=2". Saving writes the URL without escaping it again.
            this.LinkURL = cp.Url.Replace("&amp;", "&");
            this.TabOrder = cp.TabOrder;

            // A null, empty or whitespace-only mode gives NewWindow. Any other value is parsed
            // ignoring case, which matches the lower-case name that ConvertToBackendObject writes.
            // A name that is not in the enum makes Enum.Parse throw.
            if (cp.LinkOpenMode == null || cp.LinkOpenMode.Trim() == "")
            {
                this.OpenMode = LinkOpenMode.NewWindow;
            }else
            {
                this.OpenMode = (LinkOpenMode)Enum.Parse(typeof(LinkOpenMode), cp.LinkOpenMode, true);
            }

            DisableValidation = false;
        }
        #endregion

        #region Constructor - deserialization
        /// <summary>
        /// Restores only the open mode and the URL. Both extenders stay null after deserialization.
        /// </summary>
        protected LinkElement(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            this._openMode = (LinkOpenMode)info.GetValue("_openMode", typeof(LinkOpenMode));
            this._linkUrl = info.GetString("_linkUrl");
        }
        #endregion

        #region GetObjectData - serialization
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_linkUrl", this._linkUrl);
            info.AddValue("_openMode", this._openMode);
        }
        #endregion

        #region Implementation of IUsesLabelExtender
        /// <summary>
        /// Getter/setter for the label extender.
        /// </summary>
        public ILayoutExtenderElement LabelExtenderLayoutElement
        {
            get
            {
                return this._labelExtenderElement;
            }
            set
            {
                _labelExtenderElement = value;
            }
        }

        /// <summary>
        /// IUsesLabelExtender and IUsesDescriptionExtender both declare ExtenderLayoutElement. The
        /// explicit implementations send each interface to its own field.
        /// </summary>
        ILayoutExtenderElement IUsesLabelExtender.ExtenderLayoutElement
        {
            get
            {
                return this.LabelExtenderLayoutElement;
            }
            set
            {
                this.LabelExtenderLayoutElement = value;
            }
        }
        #endregion

        #region Implementation of IUsesDescriptionExtender
        /// <summary>
        /// Getter/setter for the description extender.
        /// </summary>
        public ILayoutExtenderElement DescriptionExtenderElement
        {
            get
            {
                return this._descriptionExtenderElement;
            }
            set
            {
                _descriptionExtenderElement = value;
            }
        }

        ILayoutExtenderElement IUsesDescriptionExtender.ExtenderLayoutElement
        {
            get
            {
                return this.DescriptionExtenderElement;
            }
            set
            {
                this.DescriptionExtenderElement = value;
            }
        }
        #endregion

        #region CanRemove
        /// <summary>
        /// The link never accepts child changes: both CanRemove overloads and CanAdd return false.
        /// </summary>
        public override bool CanRemove(NodeCollection childNodes)
        {
            return false;
        }
        #endregion

        #region Accept - Visitor pattern
        public override object Accept(Services.NodeVisitor visitor, object[] parameters)
        {
            return visitor.Visit((ILinkElement)this, parameters);
        }
        #endregion

        #region Properties
        public LinkOpenMode OpenMode
        {
            get { return _openMode; }
            set 
            {
                _openMode = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region CanAdd
        public override bool CanAdd(Type o)
        {
            return false;
        }
        #endregion

        #region CanRemove
        public override bool CanRemove(INode childnode)
        {
            return false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// An invalid URL calls ValidationFailed with InvalidURLSyntax, but the setter still stores
        /// the value and raises Changed.
        /// </summary>
        public string LinkURL
        {
            get
            {
                return _linkUrl;
            }
            set
            {
                if (!Validation.ValidateUrl(value))
                    this.ValidationFailed(ErrorCode.InvalidURLSyntax);

                _linkUrl = value;
                this.OnChanged(EventArgs.Empty);
            }
        }
        #endregion

        #region ConvertToBackendObject - Business -> backend logic conversion
        /// <summary>
        /// Takes the question from the base conversion, sets its type, and overwrites only the Url
        /// and LinkOpenMode custom properties, keeping the others.
        /// </summary>
        public override object ConvertToBackendObject()
        {
            QuestionnaireQuestion q = (QuestionnaireQuestion)base.ConvertToBackendObject();

            q.Type = "Display Link";
            QuestionCustomProperties cp = new QuestionCustomProperties(q.CustomProperties);
            cp.Url = this.LinkURL;
            // Writes the enum name in lower case. The case-insensitive parse on load reads it
            // back.
            cp.LinkOpenMode = this.OpenMode.ToString().ToLower();
            q.CustomProperties = cp.ToString();
            return q;
        }
        #endregion

        #region Overrides of ElementBase
        public override string GetNodeTypeId()
        {
            return "link";
        }
        #endregion

        #region Overrides of ElementBase
        /// <summary>
        /// Get all layout elements.
        /// </summary>
        /// <returns></returns>
        protected override LayoutElementCollection InternalGetLayoutElements()
        {
            // Adds the label extender and then the description extender after the base layout
            // elements, skipping any that are null.
            LayoutElementCollection layoutElements = base.InternalGetLayoutElements();
            if (this.LabelExtenderLayoutElement != null)
                layoutElements.Add(this.LabelExtenderLayoutElement);

            if (this.DescriptionExtenderElement != null)
                layoutElements.Add(this.DescriptionExtenderElement);

            return layoutElements;
        }
        #endregion
    }
}
