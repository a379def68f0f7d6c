/*
 * Models a picture element in the questionnaire design tree and keeps its image URL together with
 * two optional extender layout elements, one for a label and one for a description. The URL is
 * written through the ImageUrl setter, which checks it, stores it and then raises ImageURLChanged
 * and Changed. It enters from a copied element, from a back-end QuestionnaireQuestion's custom
 * properties, or from serialized data, and ConvertToBackendObject writes it back out. The
 * extenders are serialized next to the URL, exposed through both extender interfaces, and appended
 * to the element's layout elements.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.LayoutElements;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Design.Common.CustomProperties;
using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;

namespace Zenleza.OC.Design.Interview.Business
{
    /// <summary>
    /// A picture to be displayed to the interviewee
    /// </summary>
    /// <ocxmlmap elementname="Element" targetnamespace="urn:oc.declarations.Question.element.Image">
    ///		<xmlproperty column="ImageUrl" />
    ///		<!--Validation-->
    ///		<xmlannotation type="ispro">
    ///			<ocdb:validation>
    ///				<ocdb:type ocdb:basedon="restriction">anyURI</ocdb:type>
    ///			</ocdb:validation>
    ///		</xmlannotation>
    /// </ocxmlmap>
    [Serializable()]
    [ElementMetadata(30, System.Windows.Forms.Shortcut.None)]
    [Zenleza.OC.Design.Common.HelpId("/Questionnaire_editor/12_The_Picture_Element.htm")]
    public class ImageElement : InputElementBase, IImageElement, IUsesLabelExtender, IUsesDescriptionExtender
    {
        /// <summary>
        /// Starts as an empty string, and stays that way when the back-end constructor is called
        /// with skipImageLoad set to true.
        /// </summary>
        private string _imageUrl = "";

        /// <summary>
        /// The two extender elements are only assigned through their properties or by
        /// deserialization, and either may be null.
        /// </summary>
        private ILayoutExtenderElement _descriptionExtenderElement;
        private ILayoutExtenderElement _labelExtenderElement;

        #region Constructors

        public ImageElement()
            : base()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public ImageElement(IElement copyFrom)
            : base(copyFrom)
        {
        }


        /// <summary>
        /// Copy Constructor
        /// </summary>
        public ImageElement(IImageElement copyFrom)
            : base((IElement)copyFrom)
        {
            // DisableValidation is raised only for this one assignment, so later edits through
            // ImageUrl run with it cleared again.
            this.DisableValidation = true;
            this.ImageUrl = copyFrom.ImageUrl;            
            this.DisableValidation = false;
        }

        //!!!DO NOT USE - USED BY THE SERIALIZATION
        public ImageElement(string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(id, name, container, defaultLayout)
        {
        }

        /// <summary>
        /// Construct from back-end object
        /// </summary>
        public ImageElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : this(backendQuestion, container, defaultLayout, false)
        {           
        }

        /// <summary>
        /// With skipImageLoad true the stored Url in the custom properties is ignored and ImageUrl
        /// keeps its initial empty string.
        /// </summary>
        public ImageElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout, bool skipImageLoad)
            : base(backendQuestion, container, defaultLayout)
        {
            this.DisableValidation = true;

            // Parses the question's custom-properties string so the Url entry can be read from it.
            QuestionCustomProperties customProperties = new QuestionCustomProperties(backendQuestion.CustomProperties);

            if (!skipImageLoad)
            {
                this.ImageUrl = customProperties.Url;
            }

            this.DisableValidation = false;
        }

        #endregion

        #region Serialization
        /// <summary>
        /// Deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ImageElement(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key names read here must match the ones written in GetObjectData, or GetString
            // and GetValue will not find them.
            this._imageUrl = info.GetString("_imageUrl");
            // Each extender is rebuilt from its SerializedLayoutElement with this element passed
            // in, then cast back to ILayoutExtenderElement.
            this._labelExtenderElement = (ILayoutExtenderElement)LayoutElementSerializer.DeSerialize((SerializedLayoutElement)info.GetValue("_labelExtenderElement", typeof(SerializedLayoutElement)), this);
            this._descriptionExtenderElement = (ILayoutExtenderElement)LayoutElementSerializer.DeSerialize((SerializedLayoutElement)info.GetValue("_descriptionExtenderElement", typeof(SerializedLayoutElement)), this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // The URL is written as a plain string, while the extenders go through
            // LayoutElementSerializer, matching the deserialization constructor.
            info.AddValue("_imageUrl", _imageUrl);
            info.AddValue("_labelExtenderElement", LayoutElementSerializer.Serialize(_labelExtenderElement));
            info.AddValue("_descriptionExtenderElement", LayoutElementSerializer.Serialize(_descriptionExtenderElement));
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Hides the base property with a typed view, so the getter throws InvalidCastException if
        /// the base holds a layout element that is not an ImageLayoutElement.
        /// </summary>
        public new Zenleza.OC.Design.Interview.Interface.LayoutElements.ImageLayoutElement CoreLayoutElement
        {
            get
            {
                return (Zenleza.OC.Design.Interview.Interface.LayoutElements.ImageLayoutElement)base.CoreLayoutElement;
            }
            set
            {
                base.CoreLayoutElement = value;
            }
        }

        public ILayoutExtenderElement LabelExtenderLayoutElement
        {
            get
            {
                return _labelExtenderElement;
            }
            set
            {
                _labelExtenderElement = value;
            }
        }

        public ILayoutExtenderElement DescriptionExtenderElement
        {
            get
            {
                return _descriptionExtenderElement;
            }
            set
            {
                _descriptionExtenderElement = value;
            }
        }

        /// <summary>
        /// Visitor pattern current node is accepted.
        /// </summary>
        /// <param name="visitor">Visitor who has visited the object.</param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override object Accept(Services.NodeVisitor visitor, object[] parameters)
        {
            // Casting to IImageElement makes overload resolution pick the visitor's image-specific
            // Visit overload rather than a general one.
            return visitor.Visit((IImageElement)this, parameters);
        }

        /// <summary>
        /// Checks whether the current node can insert an object of the supplied type.
        /// </summary>
        /// <param name="o">Type of the object.</param>
        /// <returns>Response whether it's allowed or not.</returns>
        public override bool CanAdd(Type o)
        {
            // An image is a leaf node: no child type can be added, and the two CanRemove overloads
            // below likewise refuse every removal.
            return false;
        }

        /// <summary>
        /// Checks whether the current node can delete the child node.
        /// </summary>
        /// <param name="childnode">Child node to be checked for deletion.</param>
        /// <returns>Response whether it's allowed or not.</returns>
        public override bool CanRemove(INode childnode)
        {
            return false;
        }

        /// <summary>
        /// Checks whether the current node can delete the supplied collection of the child node.
        /// </summary>
        /// <param name="childNodes">List of child nodes to be checked for deletion.</param>
        /// <returns>Response whether it's allowed or not.</returns>
        public override bool CanRemove(NodeCollection childNodes)
        {
            return false;
        }
        #endregion

        #region Element specific properties

        /// <summary>
        /// Gets or sets the URL of the image to load. May be Absolute, relative to the library, or relative to the 
        /// questionnaire location.
        /// </summary>
        /// <ocxmlmap propertyname="ImageUrl" iscontent="false" />
        public string ImageUrl
        {
            get { return this._imageUrl; }
            set
            {
                // The value is stored and both events are raised whether or not the check passes;
                // a failed check only calls ValidationFailed with InvalidURLSyntax and no
                // arguments.
                if (!Validation.ValidateUrl(value))
                {
                    this.ValidationFailed(ErrorCode.InvalidURLSyntax, new object[0]);
                }
                this._imageUrl = value;
                // ImageURLChanged fires before the general Changed event, so URL listeners run
                // first.
                this.OnImageURLChanged(EventArgs.Empty);
                this.OnChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region Implementation properties

        /// <summary>
        /// The delegate field is marked non-serialized, so subscribed handlers are not part of the
        /// element's serialized state.
        /// </summary>
        [field: NonSerialized]
        event EventHandler _ImageURLChanged;

        /// <summary>
        /// The explicit ILayoutable implementation returns the untyped base value, so callers going
        /// through the interface avoid the ImageLayoutElement cast.
        /// </summary>
        Zenleza.OC.Design.Interview.Interface.Layout.ILayoutElementCore Zenleza.OC.Design.Interview.Interface.Layout.ILayoutable.CoreLayoutElement
        {
            get
            {
                return base.CoreLayoutElement;
            }
            set
            {
                base.CoreLayoutElement = value;
            }
        }

        #endregion

        #region Implementation events

        public event EventHandler ImageURLChanged
        {
            add { _ImageURLChanged += value; }
            remove { _ImageURLChanged -= value; }
        }

        #endregion

        #region Implementation methods

        /// <summary>
        /// Reports no data type name and returns null.
        /// </summary>
        public override string GetInputElementDataTypeName()
        {
            return null;
        }

        public override object ConvertToBackendObject()
        {
            // The base builds the shared question fields, and this override then marks the type as
            // "Image".
            QuestionnaireQuestion backendObject = (QuestionnaireQuestion)base.ConvertToBackendObject();

            backendObject.Type = "Image";

            // The existing custom-properties string is parsed, its Url is set to the current
            // ImageUrl, and the result is written back as a string.
            QuestionCustomProperties customProperties = new QuestionCustomProperties(backendObject.CustomProperties);
            customProperties.Url = this.ImageUrl;

            backendObject.CustomProperties = customProperties.ToString();

            return backendObject;
        }

        /// <summary>
        /// Returns the element Id for every displayType value.
        /// </summary>
        public override string GetDisplayText(DisplayTypeEnum displayType)
        {
            return this.Id;
        }

        /// <summary>
        /// Returns the name of this node type as an identifier. Used for specifying roots etc.
        /// </summary>
        /// <returns></returns>
        public override string GetNodeTypeId()
        {
            // This identifier is what the node type is known by when it is named, for example as a
            // root.
            return "image";
        }
        
        /// <summary>
        /// IUsesLabelExtender and IUsesDescriptionExtender both declare ExtenderLayoutElement, so
        /// each is implemented explicitly and mapped to its own field.
        /// </summary>
        ILayoutExtenderElement IUsesLabelExtender.ExtenderLayoutElement
        {
            get
            {
                return LabelExtenderLayoutElement;
            }
            set
            {
                LabelExtenderLayoutElement = value;
            }
        }

        ILayoutExtenderElement IUsesDescriptionExtender.ExtenderLayoutElement
        {
            get
            {
                return DescriptionExtenderElement;
            }
            set
            {
                DescriptionExtenderElement = value;
            }
        }

        #endregion

        protected override bool ConvertAttribute(string name, string value)
        {
            // The comparison ignores case, so "onclick" and "OnClick" both set Events_OnClick and
            // return true to mark the attribute as handled; any other name goes to the base.
            if (string.Compare(name, "onclick", true) == 0)
            {
                this.Events_OnClick = value;
                return true;
            }
            else
            {
                return base.ConvertAttribute(name, value);
            }
        }

        protected override void OnParentChanged(NodeEventArgs args)
        {
            base.OnParentChanged(args);

            // The null check covers an element that has no layout element attached yet; otherwise
            // the image is refreshed after the base handles the new parent.
            if (this.CoreLayoutElement != null)
            {
                this.CoreLayoutElement.RefreshImage();
            }
        }

        protected void OnImageURLChanged(EventArgs e)
        {
            // The check skips the call when no handler is subscribed, since invoking a null
            // delegate would throw.
            if (_ImageURLChanged != null)
                _ImageURLChanged(this, e);
        }

        protected override Zenleza.OC.Design.Interview.Interface.Layout.LayoutElementCollection InternalGetLayoutElements()
        {
            // The extenders are appended after whatever the base returns, label first and then
            // description, and null ones are skipped; with only a description set, one element is
            // added after the base list.
            LayoutElementCollection result = base.InternalGetLayoutElements();

            if (this.LabelExtenderLayoutElement != null)
            {
                result.Add(this.LabelExtenderLayoutElement);
            }

            if (this.DescriptionExtenderElement != null)
            {
                result.Add(this.DescriptionExtenderElement);
            }

            return result;
        }
    }
}
