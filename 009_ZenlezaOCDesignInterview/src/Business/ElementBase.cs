using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Permissions;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.OCMS.Localization;
using System.Xml;
using System.Runtime.Serialization;
using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;

namespace Zenleza.OC.Design.Interview.Business
{
    #region ElementBase

    /// <summary>
    /// Base class for OCDesigner elements.
    /// </summary>
    [Serializable]
    abstract public class ElementBase : NodeBase, IElement
    {
        #region Private data members

        /// <summary>
        /// Root layout element for this node. It is created by _ResetLayout, cloned by the copy
        /// constructor, or restored by the deserialization constructor. It is the only entry
        /// InternalGetLayoutElements returns at this level.
        /// </summary>
        private ILayoutElementCore _coreLayoutElement;
        private AttributeCollection _attributes = new AttributeCollection();
        private int _height = -1;
        private string _styles = "";
        private string _stylesImplementations = "";
        private string _labelStyles = "";
        private string _descriptionStyles = "";
        private string _events_OnChange = "";
        private string _events_OnClick = "";
        private string _events_OnEnter = "";
        private string _events_OnKeyPress = "";
        private string _events_OnLeave = "";
        private string _events_OnValidate = "";
        private int _tabOrder;

        #endregion //Private data members

        #region Protected constructors

        /// <summary>
        /// Copy constructor allowing sub classes to get the serialization process automagically.
        /// Handles deserialization of the members described in GetObjectData.
        /// </summary>
        /// <param name="info">SerializationInfo object.</param>
        /// <param name="context">StreamingContext object.</param>
        protected ElementBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The stored collection is wrapped in a new AttributeCollection built from it as an
            // IList. The Changed handler is not attached here; OnDeserialization attaches it.
            _attributes = new AttributeCollection((IList) info.GetValue("_attributes",
                                                                        typeof (AttributeCollection)));
            _height = info.GetInt32("_height");
            _styles = info.GetString("_styles");
            _stylesImplementations = info.GetString("_stylesImplementations");
            _labelStyles = info.GetString("_labelStyles");
            _descriptionStyles = info.GetString("_descriptionStyles");
            _events_OnChange = info.GetString("_events_OnChange");
            _events_OnKeyPress = info.GetString("_events_OnKeyPress");
            _events_OnEnter = info.GetString("_events_OnEnter");
            _events_OnLeave = info.GetString("_events_OnLeave");
            _events_OnValidate = info.GetString("_events_OnValidate");
            _events_OnClick = info.GetString("_events_OnClick");
            _tabOrder = info.GetInt32("_tabOrder");

            // The layout serializer gets this element as an ILayoutable, so the restored layout
            // element is bound to this node.
            ILayoutable me = this;
            var serializedLayoutElement = (SerializedLayoutElement)info.GetValue("_coreLayoutElement",
                                                        typeof(SerializedLayoutElement));
            // Every key read here must match a name written in GetObjectData. A renamed or missing
            // key makes SerializationInfo throw while loading.
            _coreLayoutElement = (ILayoutElementCore)LayoutElementSerializer.DeSerialize(serializedLayoutElement, me);
        }

        /// <summary>
        /// Constructor needed to disable validation
        /// </summary>
        protected ElementBase()
        {
            // Validation is off while _Init runs, so setters that call ValidationFailed do not
            // fire for an element that is not fully built.
            DisableValidation = true;
            _Init();
            DisableValidation = false;
        }

        /// <summary>
        /// Creates a new OCDesigner element that is placed in the layout given as a paramter. This is the
        /// preferred way to create new elements in Constructor layout.
        /// </summary>
        /// <param name="id">Sets the id of the new element</param>
        /// <param name="name"></param>
        /// <param name="positioner">The positioner object where you want the newly created and layouted element placed.</param>
        /// <param name="defaultLayoutStore">The default layout store, that tells how elements of different types and sizes will be layouted</param>
        protected ElementBase(string id, string name, ILayoutPositioner positioner, DefaultLayoutStore defaultLayoutStore)
            : base(id, name)
        {
            DisableValidation = true;
            _Init();
            // The layout is built after _Init and while validation is still off. _ResetLayout
            // throws ArgumentNullException if either argument is null.
            _ResetLayout(positioner, defaultLayoutStore);
            DisableValidation = false;
        }

        /// <summary>
        /// Will create element from an OC Question object, and applying a layout container.
        /// This is the constructor for creating elements on the fly when parsing from
        /// OC to Design structures.
        /// NOTE: Conversions assumes all customproperties fields to be set.
        /// </summary>
        /// <param name="backendQuestion">QuestionnaireQuestion object to convert</param>
        /// <param name="positioner">Object that will get the layout</param>
        /// <param name="defaultLayoutStore">Object that defines one to n default layouts</param>
        protected ElementBase(QuestionnaireQuestion backendQuestion, ILayoutPositioner positioner, DefaultLayoutStore defaultLayoutStore)
            : base(backendQuestion.Name, backendQuestion.Text, backendQuestion.Description)
        {
            DisableValidation = true;
            _Init();
            // The custom properties string is parsed once, and each stored field is copied through
            // its public setter, so every assignment also raises OnChanged.
            var props = new QuestionCustomProperties(backendQuestion.CustomProperties);
            Height = props.Height;
            Styles = props.Styles;
            StylesImplementation = props.StylesImplementation;
            LabelStyles = props.LabelStyles;
            DescriptionStyles = props.DescriptionStyles;
            Events_OnChange = props.Events_OnChange;
            Events_OnEnter = props.Events_OnEnter;
            Events_OnKeyPress = props.Events_OnKeyPress;
            Events_OnLeave = props.Events_OnLeave;
            Events_OnValidate = props.Events_OnValidate;
            Events_OnClick = props.Events_OnClick;
            TabOrder = props.TabOrder;
            ShowOnlyWhen = props.ShowOnlyWhen;
            
            // Attributes that _ConvertAttribute maps onto style properties are consumed. Every
            // other attribute is kept in Attributes, and a warning message is added for it.
            foreach (XmlAttribute attrib in props.Attributes.Attributes)
            {
                if (!_ConvertAttribute(attrib.Name, attrib.Value))
                {
                    Attributes.Add(new Zenleza.OC.Design.Interview.Business.Services.Attribute(attrib.Name, attrib.Value));
                    AddMessage("WARNING: The following element attribute was not recognised: \"" + attrib.Name + "=" + attrib.Value + "\". It will be removed in the next OCMS version.");
                }
            }
            // The layout is created only after the stored properties have been applied to this
            // element.
            _ResetLayout(positioner, defaultLayoutStore);
            DisableValidation = false;

            // ExternalId is set only when the data holds that key. uint.Parse throws on an empty,
            // non-numeric, negative or too-large value.
            if (backendQuestion.Data.ContainsKey("ExternalId")) {
                ExternalId = uint.Parse(backendQuestion.Data["ExternalId"]);
            }
            // Each question converted through this constructor advances the loading progress by
            // one step.
            LoadingProgressFacade.Instance.PerformStep();
            DisableValidation = false;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="copyFrom"></param>
        protected ElementBase(IElement copyFrom)
            : base((INode)copyFrom)
        {
            DisableValidation = true;
            _Init();
            Height = copyFrom.Height;
            Styles = copyFrom.Styles;
            StylesImplementation = copyFrom.StylesImplementation;
            LabelStyles = copyFrom.LabelStyles;
            DescriptionStyles = copyFrom.DescriptionStyles;
            Events_OnChange = copyFrom.Events_OnChange;
            Events_OnEnter = copyFrom.Events_OnEnter;
            Events_OnKeyPress = copyFrom.Events_OnKeyPress;
            Events_OnLeave = copyFrom.Events_OnLeave;
            Events_OnValidate = copyFrom.Events_OnValidate;
            Events_OnClick = copyFrom.Events_OnClick;
            TabOrder = copyFrom.TabOrder;
            ShowOnlyWhen = copyFrom.ShowOnlyWhen;

            foreach (Zenleza.OC.Design.Interview.Business.Services.Attribute attrib in copyFrom.Attributes)
            {
                Attributes.Add(new Zenleza.OC.Design.Interview.Business.Services.Attribute(attrib));
            }
            ILayoutable copyFromLayoutable = copyFrom;
            // The layout is cloned only when the source has the same concrete type, this element
            // is not a radio button, and the source has a core layout element. In every other case
            // this element keeps no core layout element from the copy.
            if (this.GetType() == copyFrom.GetType() && !(this is IRadioButtonElement) &&
                copyFromLayoutable.CoreLayoutElement != null)
            {
                this.CoreLayoutElement =
                    (ILayoutElementCore)((ILayoutElement) copyFromLayoutable.CoreLayoutElement).Clone(this);
            }
            DisableValidation = false;
        }

        #endregion //Protected constructors

        #region Public layout methods

        /// <summary>
        /// Resets the layout of the element
        /// </summary>
        /// <param name="layoutPositioner"></param>
        /// <param name="defaultLayout"></param>
        public virtual void ResetLayout(ILayoutPositioner layoutPositioner, DefaultLayoutStore defaultLayout)
        {
            // The virtual entry point lets subclasses extend the reset, while the constructors
            // call the private version directly.
            _ResetLayout(layoutPositioner, defaultLayout);
        }
        #endregion //Public layout methods

        #region Public properties

        /// <summary>
        /// Gets and sets the tab order
        /// </summary>
        public int TabOrder
        {
            get { return _tabOrder; }
            set
            {
                _tabOrder = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets and sets the height
        /// </summary>
        public int Height
        {
            get { return _height; }
            set
            {
                _height = value;
                // Height listeners are notified before the general change notification.
                OnHeightChanged(EventArgs.Empty);
                OnChanged(EventArgs.Empty);
            }
        }

        #region Styles

        /// <summary>
        /// Gets or sets the styles tied to the whole element;
        /// <div>
        /// Styles have been left public for speed of the parser.
        /// </div>
        /// </summary>
        public string Styles
        {
            get { return _styles; }
            set
            {
                _styles = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Styles defintion element that will be placed into the questionare object.
        /// Server side compiled into CSS
        /// </summary>
        public string StylesImplementation
        {
            get { return _stylesImplementations; }
            set
            {
                _stylesImplementations = value;
                OnChanged(EventArgs.Empty);

            }
        }

        #endregion //Styles

        #region Styles for alignment on different objects (input fields, buttons, text, multiline text)

        /// <summary>
        /// Gets or sets the styles tied to the label.
        /// </summary>
        public string LabelStyles
        {
            get { return _labelStyles; }
            set
            {
                _labelStyles = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the styles tied to the description.
        /// </summary>
        public string DescriptionStyles
        {
            get { return _descriptionStyles; }
            set
            {
                _descriptionStyles = value;
                OnChanged(EventArgs.Empty);
            }
        }

        #endregion //Styles for alignment on different objects (input fields, buttons, text, multiline text)

        #region Javascript event handling

        /// <summary>
        /// Gets or sets when called
        /// </summary>
        public string Events_OnChange
        {
            get { return _events_OnChange; }
            set
            {
                _events_OnChange = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets when called
        /// </summary>
        public string Events_OnKeyPress
        {
            get { return _events_OnKeyPress; }
            set
            {
                _events_OnKeyPress = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets when called
        /// </summary>
        public string Events_OnEnter
        {
            get { return _events_OnEnter; }
            set
            {
                _events_OnEnter = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets when called
        /// </summary>
        public string Events_OnLeave
        {
            get { return _events_OnLeave; }
            set
            {
                _events_OnLeave = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets when called
        /// </summary>
        public string Events_OnValidate
        {
            get { return _events_OnValidate; }
            set
            {
                _events_OnValidate = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets when called
        /// </summary>
        public string Events_OnClick
        {
            get { return _events_OnClick; }
            set
            {
                _events_OnClick = value;
                OnChanged(EventArgs.Empty);
            }
        }
        #endregion //Javascript event handling

        #endregion //Public properties

        #region Events

        /// <summary>
        /// Event generated when the height of the element changes.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler HeightChanged;

        #endregion //Events

        #region Public methods

        /// <summary>
        /// Retrieves the variablename of this element. If it does not return a value, it is ommitted.
        /// </summary>
        public virtual string GetProjectVariableForSchemaGeneration()
        {
            return null;
        }

        /// <summary>
        /// Gets the script id of this element.
        /// </summary>
        /// <returns></returns>
        public string GetScriptId()
        {
            // Every ":-" in UniqueID becomes "/". For example, UniqueID "page1:-q2" gives
            // getquestion('page1/q2').
            return "getquestion('" + UniqueID.Replace(":-", "/") + "')";
        }

        /// <summary>
        /// Gets the attribute object
        /// </summary>
        public AttributeCollection Attributes
        {
            get { return _attributes; }
            set
            {
                // The handler is removed from the old collection first, so that collection no
                // longer raises changes on this element. The new collection is then hooked.
                Attributes.Changed -= Attributes_Changed;
                _attributes = value;
                Attributes.Changed += Attributes_Changed;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Converts the element to its backend question object.
        /// </summary>
        /// <returns></returns>
        public override object ConvertToBackendObject()
        {
            // The cache is flushed before any value is read into the question.
            OnFlushCache();
            QuestionnaireQuestion question = new QuestionnaireQuestion
                                                 {
                                                     Name = UniqueID,
                                                     Text = Text,
                                                     Description = Description,
                                                     Required = false,
                                                     AutoHideQuestion = false
                                                 };

            // ShowIcons is always written as "false" here; InputElementBase overwrites it with its
            // own value.
            var props = new QuestionCustomProperties
                            {
                                Height = Height,
                                Styles = Styles.Trim(),
                                StylesImplementation = StylesImplementation,
                                LabelStyles = LabelStyles,
                                ShowIcons = false.ToString().ToLower(),
                                DescriptionStyles = DescriptionStyles,
                                Events_OnChange = Events_OnChange,
                                Events_OnClick = Events_OnClick,
                                Events_OnEnter = Events_OnEnter,
                                Events_OnKeyPress = Events_OnKeyPress,
                                Events_OnLeave = Events_OnLeave,
                                Events_OnValidate = Events_OnValidate,
                                TabOrder = TabOrder,
                            };

            // The ShowOnlyWhen expression is written into the custom properties under
            // "showonlywhen", using "getquestionvalue" as the accessor name.
            FillExpression(ShowOnlyWhen, props, "showonlywhen", "getquestionvalue");

            // The Group entry is written only when the parent is a group.
            if (Parent is IGroup)
            {
                props.Group = Parent.UniqueID;
            }
            // SortOrder is this element's position among its parent's children, and 0 when there
            // is no parent.
            question.SortOrder = Parent != null ? Parent.Children.IndexOf(this) : 0;
            props.TabOrder = TabOrder;
            // Rootnode may be the document itself, in which case OwnerDocument is null.
            XmlDocument doc = props.Rootnode.OwnerDocument ?? (XmlDocument)props.Rootnode;
            foreach (Zenleza.OC.Design.Interview.Business.Services.Attribute attrib in Attributes)
            {
                XmlAttribute att = doc.CreateAttribute(attrib.Name);
                att.Value = attrib.Value;
                props.Attributes.Attributes.Append(att);
            }

            // ExternalId is always written, so the conversion constructor finds the key on reload.
            question.Data["ExternalId"] = ExternalId.ToString();

            // The custom properties are serialized to a string only after all fields above are
            // set.
            question.CustomProperties = props.ToString();

            return question;
        }

        /// <summary>
        /// Gets and sets the core layout element.
        /// </summary>
        public ILayoutElementCore CoreLayoutElement
        {
            get { return _coreLayoutElement; }
            set { _coreLayoutElement = value; }
        }

        /// <summary>
        /// Gets and array of layout elements, in sorted order to be picked up by one-by-one searches (MouseOver, HitTest etc)
        /// </summary>
        /// <returns></returns>
        public ILayoutElement[] GetLayoutElements()
        {
            return (ILayoutElement[]) (InternalGetLayoutElements());
        }

        /// <summary>
        /// Gets all the parameter fields to be serialized.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Serialization of Superclass members
            base.GetObjectData(info, context);

            // Serialization of local members.
            info.AddValue("_attributes", _attributes);
            // These key names are the ones the deserialization constructor reads; changing one on
            // either side breaks loading of stored data.
            info.AddValue("_height", _height);
            info.AddValue("_styles", _styles);
            info.AddValue("_stylesImplementations", _stylesImplementations);

            info.AddValue("_labelStyles", _labelStyles);
            info.AddValue("_descriptionStyles", _descriptionStyles);

            info.AddValue("_events_OnChange", _events_OnChange);
            info.AddValue("_events_OnKeyPress", _events_OnKeyPress);
            info.AddValue("_events_OnEnter", _events_OnEnter);
            info.AddValue("_events_OnLeave", _events_OnLeave);
            info.AddValue("_events_OnValidate", _events_OnValidate);
            info.AddValue("_events_OnClick", _events_OnClick);
            info.AddValue("_tabOrder", _tabOrder);

            // Special serialization for LayoutElements
            info.AddValue("_coreLayoutElement",
                          Interface.Layout.LayoutElementSerializer.Serialize(_coreLayoutElement));
        }

        #endregion //Public methods

        #region Private methods

        /// <summary>
        /// Inits.
        /// </summary>
        private void _Init()
        {
            Attributes.Changed += Attributes_Changed;
        }

        /// <summary>
        /// Hides id field to ensure localization of this field
        /// </summary>
        [LocalizedCategory("BasicData")]
        public override string Id
        {
            get { return base.Id; }
            set
            {
                // A failed check is reported through ValidationFailed, and the value is still
                // assigned afterwards.
                if (!Validation.ValidateElementID(value))
                {                    
                    ValidationFailed(ErrorCode.IllegalCharacterInIdentifier);
                }                     
                base.Id = value;
            }
        }

        /// <summary>
        /// Resets the layout of the element
        /// </summary>
        /// <param name="layoutPositioner"></param>
        /// <param name="defaultLayoutStore"></param>
        private void _ResetLayout(ILayoutPositioner layoutPositioner, DefaultLayoutStore defaultLayoutStore)
        {
            if (layoutPositioner == null)
                throw new ArgumentNullException("layoutPositioner");
            if (defaultLayoutStore == null)
                throw new ArgumentNullException("defaultLayoutStore");
            // Added cast since we need the object, not the backing object
            ILayoutable me = this;
            // The element is passed as an ILayoutable so the default layout is built for this
            // node.
            LayoutElementCollection coll = LayoutElementFacade.CreateDefaultLayout(me, layoutPositioner, defaultLayoutStore);
            // Only the first created layout element becomes the core one. An empty collection
            // leaves CoreLayoutElement as it was.
            if (coll.Count > 0)
            {
                CoreLayoutElement = coll[0] as ILayoutElementCore;
            }
        }

        /// <summary>
        /// Can be overrided to implement conversion for custom properties that have since been added to element base
        /// Standard implementation returns false if no implementation has been found.
        /// </summary>
        /// <param name="name">Name of the attribute</param>
        /// <param name="value">Value of the attribute</param>
        /// <returns>Returns true if it was handled</returns>
        virtual protected bool ConvertAttribute(string name, string value)
        {
            return _ConvertAttribute(name, value);
        }

        /// <summary>
        /// Converts legacy unhandled stuff
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool _ConvertAttribute(string name, string value)
        {
            // Attribute names are matched case-insensitively.
            switch (name.ToLower())
            {
                case "style":
                    // A "style" attribute is taken only while StylesImplementation is still empty.
                    // Otherwise the method returns false and the caller keeps the attribute.
                    if (StylesImplementation == "")
                    {
                        StylesImplementation = value;
                        return true;
                    }
                    break;
                case "class":
                    // The "rm_" prefix is stripped, matched case-insensitively, and the rest is
                    // appended to Styles. For example, Styles "a" with class "RM_Big" becomes "a
                    // Big".
                    if (value.ToLower().StartsWith("rm_"))
                    {
                        value = value.Remove(0, 3);
                    }
                    Styles = (Styles + " " + value).Trim();
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Called when the height of the element has changed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnHeightChanged(EventArgs e)
        {
            // Raised only when a handler is attached; the event is not serialized, so it is empty
            // after loading.
            if (HeightChanged != null)
            {
                HeightChanged(this, e);
            }
        }

        #region Serialization

        /// <summary>
        /// Connects me up to attributes change...
        /// </summary>
        /// <param name="sender"></param>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // The deserialization constructor does not hook attribute changes, so this hook is
            // attached here once the object graph is complete.
            Attributes.Changed += Attributes_Changed;
        }

        #endregion //Serialization

        #region Events

        /// <summary>
        /// Propagates the Attributes collection Changed Eventhandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Attributes_Changed(object sender, EventArgs e)
        {
            OnChanged(e);
        }
        #endregion //Events

        #region Dispose

        /// <summary>
        /// Called for elements to do cleanup
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Layout elements are disposed before the base cleanup. HeightChanged is cleared last,
            // so subscribers are released.
            foreach (ILayoutElement layoutElement in GetLayoutElements())
            {
                layoutElement.Dispose();
            }
            base.Dispose(disposing);
            HeightChanged = null;
        }

        /// <summary>
        /// Is called by GetLayoutElements
        /// </summary>
        /// <returns></returns>
        protected virtual LayoutElementCollection InternalGetLayoutElements()
        {
            var layoutElements = new LayoutElementCollection();
            // An element without a core layout element yields an empty collection, never null.
            if (CoreLayoutElement != null)
            {
                layoutElements.Add(CoreLayoutElement);
            }
            return layoutElements;
        }

        /// <summary>
        /// Creates the standard fields used by all elements that will put directly into a questionnaire.
        /// The question object will NOT be completely parsed with regards to validation. (Client OC
        /// will not see the object client side).
        /// </summary>
        /// <param name="name">We prepend \"" + Id + "\":-\"" to the name.</param>
        /// <param name="sortorder">Sortorder element is for the caching framework. Such a question will NOT be cached.</param>
        /// <param name="varname">The optional variable name of the element</param>
        /// <param name="cp">The custom properties...</param>
        /// <param name="questionList">The question list the newly created element will be added to (consume questionlist)</param>
        /// <param name="defaultValue">The optional default answer of the newly created element</param>
        /// <returns></returns>
        protected QuestionnaireQuestion CreateOcQuestion(string name, int sortorder, string varname, string cp, IList questionList, string defaultValue = null)
        {
            // The name is prefixed with the element Id. For example, Id "q1" and name "x" give
            // "q1:-x". Variable get and set are switched on only when varname is non-empty.
            var result = new QuestionnaireQuestion
            {
                Name = Id + ":-" + name,
                Text = name,
                Type = "HiddenText",
                SortOrder = sortorder,
                VariableName = varname,
                CustomProperties = cp,
                SetProjectVariable = !String.IsNullOrEmpty(varname),
                GetProjectVariable = !String.IsNullOrEmpty(varname)
            };
            // Marks the question as designer-hidden in its data.
            result.Data.Add("DesignerHidden", true.ToString());
            // A null default leaves DefaultAnswer untouched, while an empty string is still
            // assigned.
            if (defaultValue != null)
            {
                result.DefaultAnswer = defaultValue;
            }
            // The question is added to the caller's list as well as returned.
            questionList.Add(result);
            return result;
        }

        #endregion //Dispose
        #endregion //Private methods
    }
    #endregion //ElementBase
}
