using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Pickers;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;
using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;

namespace Zenleza.OC.Design.Interview.Business
{
    /// <summary>
    /// A textbox
    /// </summary>
    [Serializable]
    [ElementMetadata(20, Shortcut.CtrlShiftF)]
    [HelpId("/Questionnaire_editor/05_The_Text_FIeld_Element.htm")]
    public class TextBoxElement : TextInputElementBase, ITextBoxElement, IUsesSelectorExtender
    {
        /// <summary>
        /// The type
        /// </summary>
        private TextBoxElementTypeChoices _elementType;

        /// <summary>
        /// The picker
        /// (the picker is set as nonserialized, because during a planned refactoring it may not be picker that is the only value holder!!)
        /// </summary>
        [NonSerialized]
        private IPicker _picker;

        /// <summary>
        /// the max length of an answer from this element
        /// </summary>
        private int _maxLength = DefaultValues.MaxLength;

        /// <summary>
        /// Validation scheme
        /// </summary>
        private IValidationDescriptor _validation;

        /// <summary>
        /// The decimal digit property.
        /// </summary>
        private int _decimalDigit = -1;

        /// <summary>
        /// The isThousandSeparator property.
        /// </summary>
        private bool _isThousandSeparator = true;

        /// <summary>
        /// The placeholder text property.
        /// </summary>
        private string _placeholderText = "";

        /// <summary>
        /// The custom number format.
        /// </summary>
        private string _customFormat = "";

        /// <summary>
        /// The selector choose from backend element to this extender element
        /// </summary>
        private ILayoutExtenderElement _selectorExtenderElement;

        /// <summary>
        /// Occurs when picker is being changed.
        /// </summary>
        [NonSerialized]
        private CancelEventHandler _pickerChanging;

        /// <summary>
        /// Occurs when picker has been changed.
        /// </summary>
        [NonSerialized]
        private EventHandler _pickerChanged;

        /// <summary>
        /// Default constructor, creates an element no a layout without defaults
        /// </summary>
        public TextBoxElement()
        {
        }


        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="container">The container, which should hold this element.</param>
        /// <param name="defaultLayout">The default layout settings</param>
        public TextBoxElement(string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(id, name, container, defaultLayout)
        {
            // Validation is only turned on here. This assumes the base constructor leaves it off
            // or in a state the setters below can handle.
            DisableValidation = false;
        }

        /// <summary>
        /// Constructor, that creates a textbox based on a backend element.
        /// </summary>
        /// <param name="backendQuestion">The backend element this element should inherit from.</param>
        /// <param name="container">The container, which should hold this element.</param>
        /// <param name="defaultLayout">The default layout settings</param>
        public TextBoxElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(backendQuestion, container, defaultLayout)
        {
            // Validation is held off while the stored settings are applied through the setters, so
            // values from the saved definition are accepted on load. Each setter still raises
            // OnChanged.
            DisableValidation = true;

            var custom = new QuestionCustomProperties(backendQuestion.CustomProperties);
            MaxLength = custom.Maxlength;
            IsThousandSeparator = custom.IsThousandSeparator;
            DecimalDigit = custom.DecimalDigit;
            // CustomFormat is the one setter that only stores a value that passes
            // ValidateAdvanceCustomFormat. A value that fails is reported through ValidationFailed
            // and leaves the field at its previous value.
            CustomFormat = custom.CustomAnswerFormat;
			PlaceholderText = custom.PlaceholderText;

            #region picker & validation

            // A validation string made only of whitespace counts as no validation, and the field
            // stays null.
            if (custom.Validation != null && custom.Validation.Trim() != String.Empty)
                Validation = new ValidationDescriptor(custom.Validation);

            // An empty or null choose value leaves Picker null. Assigning Picker still fires the
            // changing event, and a handler can cancel it.
            if (!String.IsNullOrEmpty(custom.Choose))
                Picker = AbstractPicker.CreatePicker(custom.Choose);

            #endregion //picker & validation

            // Stored type names map onto element types. "DisplayVariable", "CPRNumber" and
            // "HiddenText" all load as Text, so saving writes them back as "Text".
            switch (backendQuestion.Type)
            {
                case "Numeric": // NB: numeric is deprecated
                    ElementType = TextBoxElementTypeChoices.DeprecatedNumber;
                    break;
                case "Integer": // NB: integer is deprecated
                    ElementType = TextBoxElementTypeChoices.Integer;
                    break;
                case "Decimal":
                    ElementType = TextBoxElementTypeChoices.Decimal;
                    break;
                case "Percentage":
                    ElementType = TextBoxElementTypeChoices.Percentage;
                    break;
                case "Currency":
                    ElementType = TextBoxElementTypeChoices.Currency;
                    break;
                case "PerMille":
                    ElementType = TextBoxElementTypeChoices.PerMille;
                    break;
                case "Date":
                    ElementType = TextBoxElementTypeChoices.Date;
                    break;
                case "Email":
                    ElementType = TextBoxElementTypeChoices.Email;
                    break;
                case "DisplayVariable":
                case "CPRNumber":
                case "HiddenText":
                case "Text":
                    ElementType = TextBoxElementTypeChoices.Text;
                    break;
                case "Password":
                    ElementType = TextBoxElementTypeChoices.Password;
                    break;
                default:
                    // Any other stored type makes loading throw, so a new backend type needs a
                    // case here as well as in ConvertToBackendObject.
                    throw new NotImplementedException();
            }

            // The parsed custom properties are kept in Tag alongside the element.
            Tag = custom;
            DisableValidation = false;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">The object to copy from.</param>
        public TextBoxElement(ITextBoxElement copyFrom) : base(copyFrom)
        {
            DisableValidation = true;
            // Validation is copied by reference, so the copy and the source share one descriptor.
            // The picker, by contrast, is cloned.
            Validation = copyFrom.Validation;
            // The type, length, validation and picker are copied here. Decimal digits, separator,
            // placeholder, custom format and the selector extender are copied when the source is a
            // TextBoxElement.
            ElementType = copyFrom.ElementType;
            MaxLength = copyFrom.MaxLength;
            if (copyFrom.Picker != null)
                Picker = (IPicker)copyFrom.Picker.Clone();
            if (copyFrom is TextBoxElement source)
            {
                _decimalDigit = source._decimalDigit;
                _isThousandSeparator = source._isThousandSeparator;
                _placeholderText = source._placeholderText;
                _customFormat = source._customFormat;
                if (source._selectorExtenderElement != null)
                    _selectorExtenderElement = (ILayoutExtenderElement)((ILayoutElement)source._selectorExtenderElement).Clone(this);
            }
            DisableValidation = false;
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">The object to copy from.</param>
        public TextBoxElement(ITextInputElement copyFrom) : base(copyFrom)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">The object to copy from.</param>
        public TextBoxElement(IVariableElement copyFrom) : base(copyFrom)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">The object to copy from.</param>
        public TextBoxElement(IElement copyFrom) : base(copyFrom)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">The object to copy from.</param>
        public TextBoxElement(IInputElement copyFrom) : base(copyFrom)
        {
        }

        /// <summary>
        /// Default deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TextBoxElement(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // _picker is marked NonSerialized, but GetObjectData writes it explicitly under this
            // key through ISerializable, so it is still read back here.
            _picker = (IPicker)info.GetValue("_picker", typeof(IPicker));
            _validation = (IValidationDescriptor)info.GetValue("_validation", typeof(IValidationDescriptor));
            _elementType = (TextBoxElementTypeChoices)info.GetValue("_elementType", typeof(TextBoxElementTypeChoices));
            _maxLength = info.GetInt32("_maxLength");
            // The selector extender is stored as a SerializedLayoutElement and rebuilt with this
            // element as its owner.
            _selectorExtenderElement = (ILayoutExtenderElement)LayoutElementSerializer.DeSerialize((SerializedLayoutElement)info.GetValue("_selectorExtenderElement", typeof(SerializedLayoutElement)), this);
            _customFormat = info.GetString("_customFormat");
            _placeholderText = info.GetString("_placeholderText");
            _isThousandSeparator = info.GetBoolean("_isThousandSeparator");
            _decimalDigit = info.GetInt32("_decimalDigit");
        }

        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_picker",_picker);
            info.AddValue("_validation", _validation);
            info.AddValue("_elementType", _elementType);
            info.AddValue("_maxLength", _maxLength);
            info.AddValue("_decimalDigit", _decimalDigit);
            info.AddValue("_isThousandSeparator", _isThousandSeparator);
            info.AddValue("_placeholderText", _placeholderText);
            info.AddValue("_customFormat", _customFormat);
            info.AddValue("_selectorExtenderElement", LayoutElementSerializer.Serialize(_selectorExtenderElement));
            // The picker map's id is saved under its own key, with an empty string when there is
            // no picker or map. This constructor does not read it back.
            if (Picker != null && Picker.Map != null)
                info.AddValue("pickerMappingBeforeSerialization", Picker.Map.UniqueID);
            else
                info.AddValue("pickerMappingBeforeSerialization", string.Empty);
        }

        /// <summary>
        /// Gets or sets the extender layout element for backwards compatability.
        /// </summary>
        /// <value>
        /// The extender layout element.
        /// </value>
        public ILayoutExtenderElement SelectorExtenderElement
        {
            get => _selectorExtenderElement;
			set
            {
                _selectorExtenderElement = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the question.
        /// </summary>
        /// <value>The type of the question.</value>
        public TextBoxElementTypeChoices ElementType
        {
            get => _elementType;
			set
			{
				_elementType = value;
				OnChanged(EventArgs.Empty);
			}
        }


        /// <summary>
        /// The default value of the question
        /// </summary>
        public override string DefaultValue
        {
            set
            {
                string validResult = value;

                if(!string.IsNullOrEmpty(value))
                {
                    // Only the decimal, currency, percentage and per-mille types check the number
                    // format. Integer and DeprecatedNumber defaults are stored without a check.
                    if (ElementType == TextBoxElementTypeChoices.Decimal ||
                            ElementType == TextBoxElementTypeChoices.Currency ||
                            ElementType == TextBoxElementTypeChoices.Percentage ||
                            ElementType == TextBoxElementTypeChoices.PerMille )
                    {
                        if (!Services.Validation.ValidateDecimalBackendNumber(value))
                        {
                            ValidationFailed(ErrorCode.InvalidBackendNumber);
                        }
                    }
                    if (ElementType == TextBoxElementTypeChoices.Date)
                    {
                        // For dates, the validator may rewrite the value through validResult, and
                        // that rewritten value is what gets stored.
                        if (!Services.Validation.ValidateDate(value, out validResult))
                        {
                            ValidationFailed(ErrorCode.InvalidDateFormatNumber);
                        }
                    }
                }

                // The value is stored even when a check above failed. Only ValidationFailed
                // decides whether an invalid default takes effect.
                base.DefaultValue = validResult;



            }
            get => base.DefaultValue;
		}


        /// <summary>
        /// The max length of an answer from this element
        /// </summary>
        public int MaxLength
        {
            get => _maxLength;
			set
            {
                if (value <= 0)
                    ValidationFailed(ErrorCode.MaxLengthLessThanEqualZero);
                _maxLength = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the validation scheme.
        /// </summary>
        /// <value>The validation.</value>
        public IValidationDescriptor Validation
        {
            get => _validation;
			set
			{
				_validation = value;
				OnChanged(EventArgs.Empty);
			}
        }

        /// <summary>
        /// Gets or sets the picker.
        /// </summary>
        /// <value>The picker.</value>
        public IPicker Picker
        {
            get => _picker;
			set
            {
                // Ensure picker change is valid
                CancelEventArgs cancelEvent = new CancelEventArgs(false);
                // Any PickerChanging handler can veto the change by setting Cancel. In that case
                // the old picker stays, and no changed or icon events fire.
                OnPickerChanging(cancelEvent);
                if (cancelEvent.Cancel)
                    return;

                // Change value
                _picker = value;

                // Fire events
                OnPickerChanged(EventArgs.Empty);
                // OnPickerChanged also raises OnIconNameChanged, because IconName depends on the
                // picker.
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when picker is being changed.
        /// </summary>
        public event CancelEventHandler PickerChanging
        {
            add => _pickerChanging += value;
			remove => _pickerChanging -= value;
		}

        /// <summary>
        /// Occurs when picker has been changed.
        /// </summary>
        public event EventHandler PickerChanged
        {
            add => _pickerChanged += value;
			remove => _pickerChanged -= value;
		}

	    /// <summary>
	    /// Gets or sets the number of decimal digits.
	    /// </summary>
	    /// <value>
	    /// 	The number of decimal digits.
	    /// </value>
	    public int DecimalDigit
        {
            get => _decimalDigit;
			set
            {
                _decimalDigit = value;
                OnChanged(EventArgs.Empty);
            }
	    }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is thousand separated..
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is thousand separated; otherwise, <c>false</c>.
        /// </value>
        public bool IsThousandSeparator
        {
            get => _isThousandSeparator;
			set
            {
                _isThousandSeparator = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the placeholder text of this element.
        /// </summary>
        /// <value>
        /// 	The placeholder text to be displayed.
        /// </value>
        public string PlaceholderText
        {
            get => _placeholderText;
			set
            {
                _placeholderText = value;
                OnChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Gets or sets the user defined custom advanced number format
        /// </summary>
        [Browsable(false)]
        public string CustomFormat
        {
            get => _customFormat;
			set
            {
                if (Services.Validation.ValidateAdvanceCustomFormat(value))
                {
                    _customFormat = value;
                    OnChanged(EventArgs.Empty);
                }
                else
                {
                    ValidationFailed(ErrorCode.InvalidAdvanceCustomNumberFormat);
                }
            }
        }
	    /// <summary>
        /// Icon name for this element
        /// </summary>
        public override string IconName
        {
            get
            {
                // The icon name gains the picker's name as a suffix. For example, a base name
                // "TextBox" with a picker named "Date" gives "TextBoxWithDate".
                if (Picker != null)
                    return base.IconName + "With" + Picker.PickerName;
                return base.IconName;
            }
        }
        /// <summary>
        /// Gets the input element data type name.
        /// Used for showing in the propery grid.
        /// </summary>
        /// <returns></returns>
        public override string GetInputElementDataTypeName()
        {
            return ElementType.ToString();
        }

        /// <summary>
        /// Shows the thousand seperator?
        /// </summary>
        /// <returns></returns>
        public override bool? ShowThousandSeperator()
        {
            return IsThousandSeparator;
        }

        /// <summary>
        /// Gets the number of decimal digits of the input element.
        /// Used for showing in the propery grid.
        /// </summary>
        /// <returns></returns>
        public override int? GetInputElementNumberOfDecimalDigits()
        {
			// The default field value is -1, and it is returned as is, not as null.
			return DecimalDigit;
        }

        /// <summary>
        /// Converts to this node to it's backend type.
        /// </summary>
        /// <returns></returns>
        public override object ConvertToBackendObject()
        {
            var backEnd = (QuestionnaireQuestion)base.ConvertToBackendObject();

            //override those custom props set in questionary element
            var custom = new QuestionCustomProperties(backEnd.CustomProperties);
            custom.Maxlength = MaxLength;
            custom.IsThousandSeparator = IsThousandSeparator;
            custom.DecimalDigit = DecimalDigit;
            custom.PlaceholderText = PlaceholderText;
            custom.CustomAnswerFormat = CustomFormat;

            //set this custom props
            if (Picker != null && Picker.Map != null)
            {
                custom.Choose = Picker.PickerName;
                // A mapping is added to the list that came from the base conversion. If that list
                // already holds entries, this one is added alongside them.
                custom.ChooseMapping.Add(custom.ChooseMapping.CreateMap(Picker.Map.UniqueID, Picker.MapName));
            }

            if (Validation != null)
                Validation.Save(custom);

            // override the element type
            custom.SymbolFormat = "0";

            // This must stay the inverse of the switch in the backend constructor, or the element
            // type will change when a questionnaire is saved and reloaded.
            switch (ElementType)
            {
                case TextBoxElementTypeChoices.Date:
                    backEnd.Type = "Date";
                    break;
                case TextBoxElementTypeChoices.Email:
                    backEnd.Type = "Email";
                    break;
                case TextBoxElementTypeChoices.DeprecatedNumber:
                    backEnd.Type = "Numeric";
                    break;
                case TextBoxElementTypeChoices.Decimal:
                    backEnd.Type = "Decimal";
                    break;
                case TextBoxElementTypeChoices.Integer:
                    backEnd.Type = "Integer";
                    break;
                case TextBoxElementTypeChoices.Password:
                    backEnd.Type = "Password";
                    break;
                case TextBoxElementTypeChoices.Text:
                    backEnd.Type = "Text";
                    break;
                case TextBoxElementTypeChoices.Percentage:
                    backEnd.Type = "Percentage";
                    custom.SymbolFormat = ((int)TextBoxElementSymbolTypeChoices.Percentage).ToString();
                    break;
                case TextBoxElementTypeChoices.Currency:
                    backEnd.Type = "Currency";
                    custom.SymbolFormat = ((int)TextBoxElementSymbolTypeChoices.Currency).ToString();
                    break;
                case TextBoxElementTypeChoices.PerMille:
                    backEnd.Type = "PerMille";
                    custom.SymbolFormat = ((int)TextBoxElementSymbolTypeChoices.PerMille).ToString();
                    break;
                default:
                    throw new NotImplementedException(string.Format("Unknown element type: '{0}'", ElementType));
            }

            backEnd.CustomProperties = custom.ToString();

            return (backEnd);
        }

        /// <summary>
        /// The visitor pattern accept method
        /// </summary>
        /// <param name="visitor">The visitor instance</param>
        /// <param name="parameters">parameters</param>
        /// <returns></returns>
        public override object Accept(NodeVisitor visitor, params object[] parameters)
        {
            return visitor.Visit(this, parameters);
        }


        #region Context menu

        /// <summary>
        /// Determines whether this node can add a child of the specific type or not.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool CanAdd(Type o)
        {
            return false;
        }

        /// <summary>
        /// Determines whether this node can add a child of the specific type or not.
        /// </summary>
        /// <param name="childnode"></param>
        /// <returns></returns>
        public override bool CanRemove(INode childnode)
        {
            return false;
        }

        /// <summary>
        /// Determines whether the specified collection can be removed or not.
        /// </summary>
        /// <param name="childNodes">The collection of nodes.</param>
        /// <returns></returns>
        public override bool CanRemove(NodeCollection childNodes)
        {
            return false;
        }

        #endregion

        #region IUsesLabelExtender Members

        /// <summary>
        /// The explicit interface implementation forwards to the LabelStyles member of the class,
        /// so both names read and write the same value.
        /// </summary>
        string IUsesLabelExtender.LabelStyles
        {
            get => LabelStyles;
            set => LabelStyles = value;
        }

        #endregion

        #region IUsesSelectorExtender Members

        /// <summary>
        /// Gets or sets the extender layout element for private use.
        /// </summary>
        /// <value>
        /// The extender layout element.
        /// </value>
        ILayoutExtenderElement IUsesSelectorExtender.ExtenderLayoutElement
        {
            get => SelectorExtenderElement;
            set => SelectorExtenderElement = value;
        }

        #endregion //IUsesSelectorExtender Members

        public override string GetNodeTypeId()
        {
            return "textbox";
        }

	    /// <summary>
        /// Raises the <see cref="E:PickerChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void OnPickerChanged(EventArgs e)
        {
            // Invoke user's event
            if (_pickerChanged != null)
                _pickerChanged(this, e);

            // Ensure the icon updates
            OnIconNameChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Raises the <see cref="E:PickerChanging"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        protected void OnPickerChanging(CancelEventArgs e)
        {
            // Invoke user's event
            if (_pickerChanging != null)
                _pickerChanging(this, e);
        }

        /// <summary>
        /// Clears the resources used by this object.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Clearing the handlers on dispose drops any subscribers still attached, so they are
            // not kept alive by this element.
            if (disposing)
            {
                _pickerChanged = null;
                _pickerChanging = null;
            }
        }

        /// <summary>
        /// Gets the layout elements that this element provides.
        /// </summary>
        /// <returns>layout elements that this element provides.</returns>
        protected override LayoutElementCollection InternalGetLayoutElements()
        {
            LayoutElementCollection ret = base.InternalGetLayoutElements();
            // The selector extender is added to the layout elements only when it is set, so it is
            // laid out together with this element.
            if (SelectorExtenderElement != null)
                ret.Add(SelectorExtenderElement);
            return ret;
        }
    }
}
