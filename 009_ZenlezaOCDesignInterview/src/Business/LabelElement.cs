/*
 * A read-only questionnaire element that shows either fixed text or a value read from a project
 * variable, a user variable or both, formatted as text, a number, a date or an email. It can be
 * created empty, copied from another element, converted from an input or text box element,
 * restored by serialization, or loaded from a backend QuestionnaireQuestion, and
 * ConvertToBackendObject writes it back as a question. The DisplayMode flags drive most of the
 * behaviour: they decide whether format settings and Option children are read on load, written on
 * save and allowed to be added. The constructors set DisableValidation to true before assigning
 * properties and back to false afterwards. The setters raise OnChanged, and the display mode and
 * variable name setters also raise their own events.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;
using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;

namespace Zenleza.OC.Design.Interview.Business
{
    [Serializable]
    [ElementMetadata(10, Shortcut.CtrlShiftT)]
    #region Help URL
    [HelpIdAttribute("/Questionnaire_editor/03_The_Body_Text_Element.htm")]
    #endregion
    public class LabelElement : ElementBase, ILabelElement
    {
        /// <summary>
        /// Keeps the enum's default value until a constructor or the ElementType setter assigns
        /// one.
        /// </summary>
        private LabelElementTypeChoices _elementType;
        /// <summary>
        /// Holds flags rather than a single choice. It starts as Static, and the IInputElement
        /// constructor depends on that starting value.
        /// </summary>
        private DisplayModeChoices _displayMode = DisplayModeChoices.Static;
        private string _variableName = "";
        /// <summary>
        /// Starts at -1 and is copied unchanged into the DecimalDigit custom property when the
        /// label is saved.
        /// </summary>
        int _decimalDigit = -1;
        bool _isThousandSeparator = true;
        /// <summary>
        /// This initializer writes the field directly, so the validation in the CustomFormat setter
        /// does not run for the starting value.
        /// </summary>
        string _customFormat = "";

        #region Constructors - new instance
        /// <summary>
        /// Leaves every label field at its initializer.
        /// </summary>
        public LabelElement()
        { }

        /// <summary>
        /// Copies only what the base constructor copies. Element type, variable name, display mode
        /// and number format keep their defaults.
        /// </summary>
        public LabelElement(IElement copyFrom)
            : base(copyFrom)
        { }

        /// <summary>
        /// Copies the input's variable name and maps its project and user flags onto DisplayMode.
        /// ElementType is not set here.
        /// </summary>
        public LabelElement(IInputElement copyFrom)
            : base((IElement)copyFrom)
        {
            DisableValidation = true;

            VariableName = copyFrom.VariableName;

            // Flags are OR-ed onto the Static value the field starts with. Static is cleared below
            // only when at least one variable flag was added, so an unbound input stays Static,
            // and a project, a user or both variables give the value the stored question loads as.
            bool added = false;
            // Example: an input with only GetProjectVariable set gives Static |
            // GetFromProjectVariable, and Static is then cleared, leaving GetFromProjectVariable.
            if (copyFrom.GetProjectVariable)
            {
                DisplayMode |= DisplayModeChoices.GetFromProjectVariable;
                added = true;
            }
            if (copyFrom.GetUserVariable)
            {
                DisplayMode |= DisplayModeChoices.GetFromUserVariable;
                added = true;
            }
            if (added)
                DisplayMode &= ~DisplayModeChoices.Static;

            DisableValidation = false;
        }
        /// <summary>
        /// Calls the IInputElement constructor first, so the variable name and display mode are
        /// already set when the text box type is mapped.
        /// </summary>
        public LabelElement(ITextBoxElement copyFrom)
            : this((IInputElement)copyFrom)
        {
            DisableValidation = true;

            switch (copyFrom.ElementType)
            {
                // Each text box type that has a label type of the same name becomes that type, so
                // the value keeps its format.
                case TextBoxElementTypeChoices.Decimal:
                    this.ElementType = LabelElementTypeChoices.Decimal;
                    break;
                case TextBoxElementTypeChoices.Integer:
                    this.ElementType = LabelElementTypeChoices.Integer;
                    break;
                case TextBoxElementTypeChoices.DeprecatedNumber:
                    this.ElementType = LabelElementTypeChoices.DeprecatedNumber;
                    break;
                case TextBoxElementTypeChoices.Percentage:
                    this.ElementType = LabelElementTypeChoices.Percentage;
                    break;
                case TextBoxElementTypeChoices.Currency:
                    this.ElementType = LabelElementTypeChoices.Currency;
                    break;
                case TextBoxElementTypeChoices.PerMille:
                    this.ElementType = LabelElementTypeChoices.PerMille;
                    break;
                case TextBoxElementTypeChoices.Date:
                    this.ElementType = LabelElementTypeChoices.Date;
                    break;
                case TextBoxElementTypeChoices.Email:
                    this.ElementType = LabelElementTypeChoices.Email;
                    break;

                // Any other text box type, such as password, becomes plain Text.
                default:
                    this.ElementType = LabelElementTypeChoices.Text;
                    break;
            }

            DisableValidation = false;
        }
        #endregion

        #region Constructors - copy/copyconstruct
        /// <summary>
        /// Copies all six label fields through their setters, so each copy raises OnChanged, and
        /// CustomFormat goes through the format check in its setter.
        /// </summary>
        public LabelElement(ILabelElement copyFrom)
            : base((IElement)copyFrom)
        {
            DisableValidation = true;

            this.ElementType = copyFrom.ElementType;
            this.VariableName = copyFrom.VariableName;
            this.DisplayMode = copyFrom.DisplayMode;
            this.DecimalDigit = copyFrom.DecimalDigit;
            this.IsThousandSeparator = copyFrom.IsThousandSeparator;
            this.CustomFormat = copyFrom.CustomFormat;

            DisableValidation = false;
        }
        #endregion

        #region XPSN instantiation
        /// <summary>
        /// Creates a label from an id and name only. The label-specific fields keep their defaults.
        /// </summary>
        public LabelElement(string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(id, name, container, defaultLayout)
        {
        }

        /// <summary>
        /// Loads a backend question. It reverses ConvertToBackendObject, but only as far as the
        /// mapping allows.
        /// </summary>
        public LabelElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(backendQuestion, container, defaultLayout)
        {
            DisableValidation = true;

            // Six backend types all become Text, so saving them again writes "Text" or "Display
            // Text". For example, a "Password" question with no variable flags loads as Static
            // Text and is saved as "Display Text". Any type not listed throws
            // NotImplementedException, which stops the load.
            switch (backendQuestion.Type)
            {
                case "Numeric":
                    ElementType = LabelElementTypeChoices.DeprecatedNumber;
                    break;
                case "Decimal":
                    ElementType = LabelElementTypeChoices.Decimal;
                    break;
                case "Integer":
                    ElementType = LabelElementTypeChoices.Integer;
                    break;
                case "Percentage":
                    ElementType = LabelElementTypeChoices.Percentage;
                    break;
                case "Currency":
                    ElementType = LabelElementTypeChoices.Currency;
                    break;
                case "PerMille":
                    ElementType = LabelElementTypeChoices.PerMille;
                    break;
                case "Date":
                    ElementType = LabelElementTypeChoices.Date;
                    break;
                case "Email":
                    ElementType = LabelElementTypeChoices.Email;
                    break;
                case "Display Text":
                case "CPRNumber":
                case "DisplayVariable":
                case "Text":
                case "HiddenText":
                case "Password":
                    ElementType = LabelElementTypeChoices.Text;
                    break;
                default:
                    throw new NotImplementedException("conversion of backend type: " + backendQuestion.Type + " is not implemented for label");
            }

            // Unlike the IInputElement constructor, this branch assigns the whole flag value. Both
            // flags combine, and neither flag gives Static alone.
            if (!backendQuestion.GetUserVariable && !backendQuestion.GetProjectVariable)
            {
                DisplayMode = DisplayModeChoices.Static;
            }
            else if (backendQuestion.GetUserVariable && backendQuestion.GetProjectVariable)
            {
                DisplayMode = DisplayModeChoices.GetFromProjectVariable | DisplayModeChoices.GetFromUserVariable;
            }
            else if (backendQuestion.GetProjectVariable)
            {
                DisplayMode = DisplayModeChoices.GetFromProjectVariable;
            }
            else
            {
                DisplayMode = DisplayModeChoices.GetFromUserVariable;
            }

            VariableName = backendQuestion.VariableName;

            // The number format that ConvertToBackendObject writes for labels other than static text.
            if (ElementType != LabelElementTypeChoices.Text || DisplayMode != DisplayModeChoices.Static)
            {
                var custom = new QuestionCustomProperties(backendQuestion.CustomProperties);
                IsThousandSeparator = custom.IsThousandSeparator;
                DecimalDigit = custom.DecimalDigit;
                CustomFormat = custom.CustomAnswerFormat;
            }

            // The backend answers become child Option nodes only for labels bound to a variable.
            // This matches CanAdd and the save path, which writes children only in that case.
            if (DisplayMode != DisplayModeChoices.Static)
            {
                foreach (QuestionnaireAnswer q in backendQuestion.Answers)
                    this.Children.Add(new Option(q));
            }

            DisableValidation = false;
        }
        #endregion

        #region Constructor - deserialization
        /// <summary>
        /// Reads the six values straight into the backing fields, so no change events fire and the
        /// CustomFormat check is skipped.
        /// </summary>
        protected LabelElement(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            this._elementType = (LabelElementTypeChoices)info.GetValue("_elementType", typeof(LabelElementTypeChoices));
            this._variableName = info.GetString("_variableName");
            this._displayMode = (DisplayModeChoices)info.GetValue("_displayMode", typeof(DisplayModeChoices));
			this._decimalDigit = info.GetInt16("_decimalDigit");
            this._isThousandSeparator = info.GetBoolean("_isThousandSeparator");
            this._customFormat = info.GetString("_customFormat");
        }

        #endregion

        #region GetObjectData - serialization
        /// <summary>
        /// Writes the same six keys that the deserialization constructor reads. The key strings in
        /// the two places must stay identical.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_elementType", this._elementType);
            info.AddValue("_variableName", this._variableName);
            info.AddValue("_displayMode", this._displayMode);
            info.AddValue("_decimalDigit", this._decimalDigit);
            info.AddValue("_isThousandSeparator", this._isThousandSeparator);
            info.AddValue("_customFormat", this._customFormat);
        }
        #endregion

        #region ConvertToBackendObject - Business -> backend logic conversion
        /// <summary>
        /// A static Text label is saved only as "Display Text": the variable name, custom
        /// properties, variable flags and answers stay as the base conversion left them. Every
        /// other label gets a mapped type, number format properties, variable flags and answers.
        /// </summary>
        public override object ConvertToBackendObject()
        {
            QuestionnaireQuestion q = (QuestionnaireQuestion)base.ConvertToBackendObject();


            // Both conditions must hold. For example, an Integer label with Static mode takes the
            // else branch and is saved as "Integer" with both variable flags set to false.
            if (this.ElementType == LabelElementTypeChoices.Text && this.DisplayMode == DisplayModeChoices.Static)
            {
                #region Text
                q.Type = "Display Text";
                #endregion
            }
            else
            {
                switch (this.ElementType)
                {
                    case LabelElementTypeChoices.Date:
                        q.Type = "Date";
                        break;
                    case LabelElementTypeChoices.Integer:
                        q.Type = "Integer";
                        break;
                    case LabelElementTypeChoices.Decimal:
                        q.Type = "Decimal";
                        break;
                    case LabelElementTypeChoices.Text:
                        q.Type = "Text";
                        break;
                    case LabelElementTypeChoices.Currency:
                        q.Type = "Currency";
                        break;
                    case LabelElementTypeChoices.DeprecatedNumber:
                        q.Type = "Numeric";
                        break;
                    case LabelElementTypeChoices.Email:
                        q.Type = "Email";
                        break;
                    case LabelElementTypeChoices.Percentage:
                        q.Type = "Percentage";
                        break;
                    case LabelElementTypeChoices.PerMille:
                        q.Type = "PerMille";
                        break;
                    default:
                        throw new NotImplementedException(string.Format("Unknown element type: '{0}'", this.ElementType));
                }

                q.VariableName = this.VariableName;

                // Starts from the custom property string the base produced, so other properties in
                // it are kept, and overrides four of them. DisplayOnly is always set to true here.
                var cp = new QuestionCustomProperties(q.CustomProperties)
                {
                    DisplayOnly = true,
                    IsThousandSeparator = this._isThousandSeparator,
                    DecimalDigit = this._decimalDigit,
                    CustomAnswerFormat = this._customFormat
                };

                q.CustomProperties = cp.ToString();
                // Each flag is tested on its own, so a label reading both variables sets both
                // properties to true.
                q.GetProjectVariable = (this.DisplayMode & DisplayModeChoices.GetFromProjectVariable) == DisplayModeChoices.GetFromProjectVariable;
                q.GetUserVariable = (this.DisplayMode & DisplayModeChoices.GetFromUserVariable) == DisplayModeChoices.GetFromUserVariable;

                // Each child is converted through INode. The result must be a QuestionnaireAnswer,
                // or the cast throws.
                foreach (IOption o in this.Children)
                    q.Answers.Add((QuestionnaireAnswer)((INode)o).ConvertToBackendObject());
            }
            return q;
        }
        #endregion

        #region CanAdd
        /// <summary>
        /// Ignores the requested type. Any child is allowed as long as the label reads a variable.
        /// </summary>
        public override bool CanAdd(Type o)
        {
            return this.DisplayMode != DisplayModeChoices.Static;
        }
        #endregion

        #region CanRemove
        /// <summary>
        /// Removal is always allowed, for single nodes and for collections.
        /// </summary>
        public override bool CanRemove(INode childnode)
        {
            return true;
        }

        public override bool CanRemove(NodeCollection childNodes)
        {
            return true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The setter raises DisplayModeChanged and then Changed on every assignment, even when the
        /// value is the same.
        /// </summary>
        public DisplayModeChoices DisplayMode
        {
            get { return _displayMode; }
            set 
            { 
                _displayMode = value;
                this.OnDisplayModeChanged(EventArgs.Empty);
                this.OnChanged(EventArgs.Empty);
            }
        }

        public string VariableName
        {
            get { return _variableName; }
            set 
            { 
                _variableName = value;
                this.OnVariableNameChanged(EventArgs.Empty);
                this.OnChanged(EventArgs.Empty);
            }
        }

        public LabelElementTypeChoices ElementType
        {
            get { return _elementType; }
            set 
            { 
                _elementType = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public int DecimalDigit
        {
            get { return _decimalDigit; }
            set
            {
                _decimalDigit = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public bool IsThousandSeparator
        {
            get { return _isThousandSeparator; }
            set
            {
                _isThousandSeparator = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// An invalid format is not stored: the previous value stays and ValidationFailed is called
        /// with InvalidAdvanceCustomNumberFormat.
        /// </summary>
        public string CustomFormat
        {
            get { return _customFormat; }
            set
            {
                if (Validation.ValidateAdvanceCustomFormat(value))
                {
                    _customFormat = value;
                    this.OnChanged(EventArgs.Empty);
                }
                else
                    this.ValidationFailed(ErrorCode.InvalidAdvanceCustomNumberFormat);
            }
        }
        #endregion

        #region DisplayModeChanged
        public event EventHandler DisplayModeChanged;

        /// <summary>
        /// The null check lets the event be raised when nothing is subscribed.
        /// </summary>
        protected void OnDisplayModeChanged(EventArgs e)
        {
            if (DisplayModeChanged != null)
                DisplayModeChanged(this, e);
        }
        #endregion

        #region VariableNameChanged
        public event EventHandler VariableNameChanged;
        protected void OnVariableNameChanged(EventArgs e)
        {
            if (VariableNameChanged != null)
                VariableNameChanged(this, e);
        }
        #endregion

        #region Accept - Visitor pattern
        /// <summary>
        /// The cast to ILabelElement makes the visitor use its label overload.
        /// </summary>
        public override object Accept(NodeVisitor visitor, object[] parameters)
        {
            return visitor.Visit((ILabelElement)this, parameters);
        }
        #endregion

        #region Overrides of ElementBase
        public override string GetNodeTypeId()
        {
            return "label";
        }
        #endregion

        #region Overrides of ElementBase
        public override XsltReceiptDisplayType GetXsltReceiptDisplayType()
        {
            return XsltReceiptDisplayType.Label;
        }
        #endregion

        #region Overrides of ElementBase
        /// <summary>
        /// Uses equality rather than a flag test, so only pure project mode returns the variable
        /// name. A label reading both project and user variables returns null.
        /// </summary>
        public override string GetProjectVariableForSchemaGeneration()
        {
            if(this._displayMode != DisplayModeChoices.GetFromProjectVariable)
                return null;
            
            return this.VariableName;
        }
        #endregion

        #region Overrides of ElementBase
        /// <summary>
        /// Matches "onclick" without regard to case, stores the value in Events_OnClick and reports
        /// it as handled. Every other attribute goes to the base.
        /// </summary>
        protected override bool ConvertAttribute(string name, string value)
        {
            if (string.Compare(name, "onclick", true) == 0)
            {
                this.Events_OnClick = value;

                return true;
            }
            return base.ConvertAttribute(name, value);
        }
        #endregion
    }
}
