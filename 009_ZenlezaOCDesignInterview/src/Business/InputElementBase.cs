/*
 * Extends ElementBase with the state an input element needs to read and write variables: a
 * variable name, four get/set flags for project and user variables, read-only, icon display,
 * schema inclusion and a computed-field expression. Each constructor fills this state from a
 * different source: defaults, another input element, a label element, a backend
 * QuestionnaireQuestion or serialized data. GetObjectData writes the same keys the deserialization
 * constructor reads. ConvertToBackendObject lets ElementBase build the question first, then adds
 * the variable settings and rewrites its custom properties. ConvertAttribute maps legacy
 * HTML-style attribute names onto the event and read-only properties before deferring to
 * ElementBase.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.OCMS.Localization;
using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;

namespace Zenleza.OC.Design.Interview.Business
{
    /// <summary>
    /// Inheritance from ElementBase with added properties for Elements which takes in input 
    /// (telephone, radio, checkbox, edit etc.)
    /// </summary>
    [Serializable]
    abstract public class InputElementBase 
        : ElementBase, IInputElement
    {

        #region Private vars

        private bool _getProjectVariable;
        private bool _getUserVariable;
        private bool _readOnly;
        /// <summary>
        /// Set when a legacy readonly attribute is converted. While it is true, the
        /// backend-question constructor keeps ReadOnly as it is instead of loading props.ReadOnly.
        /// It is serialized so the choice survives a round trip.
        /// </summary>
        private bool _readonlyUpdatedBeforeCustompropertyRead;
        private bool _setProjectVariable;
        private bool _setUserVariable;
        /// <summary>
        /// Icons are shown unless a source says otherwise; the backend-question constructor changes
        /// this only when the ShowIcons custom property is non-empty.
        /// </summary>
        private bool _showIcons = true;
        private string _variableName = "";
        private string _computedField;

        #endregion //Private vars

        #region Constructors

        /// <summary>
        /// 
        /// </summary>
        protected InputElementBase()
        {
            // IncludeInSchema is an auto-property that defaults to false, so each constructor that
            // neither copies, parses nor deserializes it sets it to true explicitly.
            this.IncludeInSchema = true;
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom"></param>
        protected InputElementBase(IInputElement copyFrom)
            : base(copyFrom)
        {
            // DisableValidation is raised around the bulk copy and lowered at the end, the same
            // way the ElementBase constructors bracket their own assignments.
            DisableValidation = true;
            ShowIcons = copyFrom.ShowIcons;
            TabOrder = copyFrom.TabOrder;
            // VariableName is assigned before the four variable flags because each flag setter
            // checks that VariableName is not blank whenever it is set to true.
            VariableName = copyFrom.VariableName;

            GetProjectVariable = copyFrom.GetProjectVariable;
            SetProjectVariable = copyFrom.SetProjectVariable;
            GetUserVariable = copyFrom.GetUserVariable;
            SetUserVariable = copyFrom.SetUserVariable;

            ReadOnly = copyFrom.ReadOnly;
            IncludeInSchema = copyFrom.IncludeInSchema;
            ComputedField = copyFrom.ComputedField;
            DisableValidation = false;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom"></param>
        protected InputElementBase(IElement copyFrom)
            : base(copyFrom)
        {
            this.IncludeInSchema = true;
            // A label converted into an input element brings its variable binding along; any other
            // IElement source leaves VariableName at its empty default.
            ILabelElement label = copyFrom as ILabelElement;
            // Will only align if the DisplayMode is not Static and VariableName is set
            if (label != null && label.DisplayMode != DisplayModeChoices.Static)
            {
                // The assignment happens inside the test, so VariableName takes the label's value
                // through its validating setter before emptiness is checked. For example, a label
                // in GetFromUserVariable mode with variable "age" yields VariableName "age" and
                // GetUserVariable true. A non-static mode other than the two Get modes only copies
                // the name.
                if (!string.IsNullOrEmpty(VariableName = label.VariableName))
                {
                    if (label.DisplayMode == DisplayModeChoices.GetFromProjectVariable)
                    {
                        GetProjectVariable = true;
                    }
                    else if (label.DisplayMode == DisplayModeChoices.GetFromUserVariable)
                    {
                        GetUserVariable = true;
                    }
                }
            }
        }

        /// <summary>
        /// Generic constructor to create InputElementBase
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="container"></param>
        /// <param name="defaultLayout"></param>
        protected InputElementBase(string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(id, name, container, defaultLayout)
        {
            this.IncludeInSchema = true;
        }
        /// <summary>
        /// OC to Design wizard conversion constructor
        /// </summary>
        /// <param name="backendQuestion"></param>
        /// <param name="container"></param>
        /// <param name="defaultLayout"></param>
        protected InputElementBase(QuestionnaireQuestion backendQuestion, ILayoutPositioner container,
                                   DefaultLayoutStore defaultLayout)
            : base(backendQuestion, container, defaultLayout)
        {
            DisableValidation = true;
            Description = backendQuestion.Description;
            // Variable fields come from the question itself, while tab order, computed field,
            // read-only and icons come from its custom properties XML. VariableName precedes the
            // flags for the same blank-name check as in the copy constructor.
            VariableName = backendQuestion.VariableName;

            GetProjectVariable = backendQuestion.GetProjectVariable;
            SetProjectVariable = backendQuestion.SetProjectVariable;
            GetUserVariable = backendQuestion.GetUserVariable;
            SetUserVariable = backendQuestion.SetUserVariable;

            // A question with no IncludeInSchema entry in its Data is treated as included.
            IncludeInSchema = ParseIncludeInSchema(backendQuestion);

            QuestionCustomProperties props = new QuestionCustomProperties(backendQuestion.CustomProperties);
            TabOrder = props.TabOrder;
            ComputedField = props.ComputedField;
            // If the flag is already true at this point, as ConvertAttribute leaves it after
            // converting a readonly attribute, the custom property does not overwrite ReadOnly.
            if (!_readonlyUpdatedBeforeCustompropertyRead)
            {
                ReadOnly = props.ReadOnly;
            }
            if (!string.IsNullOrEmpty(props.ShowIcons))
            {
                // The comparison is case-insensitive: "True" or "true" gives true, and any other
                // non-empty text such as "no" gives false. An empty or missing value keeps the
                // current setting.
                ShowIcons = bool.TrueString.ToLower() == props.ShowIcons.ToLower();
            }
            DisableValidation = false;
        }


        internal static bool ParseIncludeInSchema(QuestionnaireQuestion backendQuestion)
        {
            // bool.Parse accepts only true/false text regardless of case, so a present but
            // malformed value throws FormatException. ConvertToBackendObject writes
            // bool.ToString(), which this reads back.
            return
                (!backendQuestion.Data.ContainsKey("IncludeInSchema") ||
                 bool.Parse(backendQuestion.Data["IncludeInSchema"]));
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected InputElementBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Keys must match those written by GetObjectData one for one. IncludeInSchema is
            // stored under its property name because it has no named backing field.
            _showIcons = info.GetBoolean("_showIcons");
            _variableName = info.GetString("_variableName");
            _getProjectVariable = info.GetBoolean("_getProjectVariable");
            _setProjectVariable = info.GetBoolean("_setProjectVariable");
            _getUserVariable = info.GetBoolean("_getUserVariable");
            _setUserVariable = info.GetBoolean("_setUserVariable");
            _readOnly = info.GetBoolean("_readOnly");
            this.IncludeInSchema = info.GetBoolean("IncludeInSchema");
            _readonlyUpdatedBeforeCustompropertyRead = info.GetBoolean("_readonlyUpdatedBeforeCustompropertyRead");
            _computedField = info.GetString("_computedField");
        }

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// 
        /// </summary>
        public bool ShowIcons
        {
            get { return _showIcons; }
            set
            {
                _showIcons = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets and sets the variable name of the element
        /// </summary>
        public string VariableName
        {
            get { return _variableName; }
            set
            {
                // The value is stored and Changed is raised even after a failed check.
                if (!Validation.ValidateVariableName(value))
                {
                    ValidationFailed(ErrorCode.InvalidVariableName);
                }

                _variableName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets wether or not this element should get its data from a project variable
        /// </summary>
        public bool GetProjectVariable
        {
            get { return _getProjectVariable; }
            set
            {
                // Only turning the flag on requires a variable name, and null, empty or
                // whitespace-only names count as unset. Turning it off is never checked.
                if (value)
                {
                    if ((VariableName == null) || (VariableName.Trim() == ""))
                    {                    
                            ValidationFailed(ErrorCode.VariableNameNotSet);
                    }
                }

                _getProjectVariable = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool SetUserVariable
        {
            get { return _setUserVariable; }
            set
            {
                // Same rule as GetProjectVariable: only enabling requires a non-blank
                // VariableName.
                if (value)
                {
                    if ((VariableName == null) || (VariableName.Trim() == ""))
                    {
                        
                            ValidationFailed(ErrorCode.VariableNameNotSet);
                    }
                }

                _setUserVariable = value;
                OnChanged(EventArgs.Empty);
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public bool SetProjectVariable
        {
            get { return _setProjectVariable; }
            set
            {
                // Same rule as GetProjectVariable: only enabling requires a non-blank
                // VariableName.
                if (value)
                {
                    if ((VariableName == null) || (VariableName.Trim() == ""))
                    {
                        
                            ValidationFailed(ErrorCode.VariableNameNotSet);
                    }
                }

                _setProjectVariable = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool GetUserVariable
        {
            get { return _getUserVariable; }
            set
            {
                // Same rule as the other three flags, written with string.Empty instead of "".
                if (value)
                {
                    if ((VariableName == null) || (VariableName.Trim() == string.Empty))
                    {
                        ValidationFailed(ErrorCode.VariableNameNotSet);
                    }
                }

                _getUserVariable = value;
                OnChanged(EventArgs.Empty);
            }
        }           


        /// <summary>
        /// 
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool IncludeInSchema { get; set; }

        /// <summary>
        /// We do not care if the element is compatible with decimal, the interface makes sure the handling can handle null
        /// </summary>
        public virtual int? GetInputElementNumberOfDecimalDigits()
        {
            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual bool? ShowThousandSeperator()
        {
            // Returns null here; because the method is virtual, subclasses can return a concrete
            // setting.
            return null;
        }

        // NOTE to all: PLEASE remember to make sure the names (property name) of properties does not conflict with the property names inherited from ElementBase.

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string GetProjectVariableForSchemaGeneration()
        {
            // Elements excluded from the schema return null, the same value ElementBase returns to
            // mean the element is omitted. An included element with an empty name returns "".
            return IncludeInSchema ? VariableName : null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override object ConvertToBackendObject()
        {
            // The base call builds the question and serializes its custom properties to a string
            // with ShowIcons forced to "false". They are parsed again here so that ShowIcons,
            // ReadOnly and ComputedField can be written over that result.
            QuestionnaireQuestion question = (QuestionnaireQuestion)base.ConvertToBackendObject();
            question.VariableName = VariableName;
            question.GetProjectVariable = GetProjectVariable;
            question.SetProjectVariable = SetProjectVariable;
            question.GetUserVariable = GetUserVariable;
            question.SetUserVariable = SetUserVariable;
            QuestionCustomProperties props = new QuestionCustomProperties(question.CustomProperties);
            props.TabOrder = TabOrder;
            props.ReadOnly = ReadOnly;
            // Lower-cased to "true" or "false", the form the backend-question constructor compares
            // against.
            props.ShowIcons = ShowIcons.ToString().ToLower();
            props.ComputedField = ComputedField;
            // ComputedField is passed to FillExpression the same way ElementBase passes
            // ShowOnlyWhen, with its own key and function name.
            FillExpression(ComputedField, props, "computedfield", "RM_getnumber");
            question.CustomProperties = props.ToString();
            // Stored as "True" or "False", which ParseIncludeInSchema reads back with bool.Parse.
            question.Data["IncludeInSchema"] = IncludeInSchema.ToString();
            return question;
        }

        /// <summary>
        /// Contains the computed field value for this control
        /// </summary>
        public string ComputedField
        {
            get { return _computedField; }
            set
            {
                _computedField = value;
                OnChanged(EventArgs.Empty);
            }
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

            // The key names must stay in step with the deserialization constructor, so a new field
            // has to be added in both places.
            info.AddValue("_showIcons", _showIcons);
            info.AddValue("_variableName", _variableName);
            info.AddValue("_getProjectVariable", _getProjectVariable);
            info.AddValue("_setProjectVariable", _setProjectVariable);
            info.AddValue("_getUserVariable", _getUserVariable);
            info.AddValue("_setUserVariable", _setUserVariable);
            info.AddValue("_readOnly", _readOnly);
            info.AddValue("IncludeInSchema", IncludeInSchema);
            info.AddValue("_readonlyUpdatedBeforeCustompropertyRead", _readonlyUpdatedBeforeCustompropertyRead);
            info.AddValue("_computedField", _computedField);
        }
        #endregion //Properties
        #region Private methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override bool ConvertAttribute(string name, string value)
        {
            // Names are lower-cased first, so onClick and ONCLICK both match; values are stored as
            // given.
            switch (name.ToLower())
            {
                case "onchange":
                    Events_OnChange = value;
                    return true;
                case "onclick":
                    Events_OnClick = value;
                    return true;
                case "onfocus":
                    Events_OnEnter = value;
                    return true;
                case "onkeypress":
                // Both key handlers map to the single Events_OnKeyPress script, so if both appear,
                // the one converted last wins.
                case "onkeydown":
                    Events_OnKeyPress = value;
                    return true;
                case "onblur":
                    Events_OnLeave = value;
                    return true;
                // The attribute's value is ignored: its presence alone makes the element
                // read-only, and the flag records this for the backend-question constructor.
                case "readonly":
                    ReadOnly = true;
                    _readonlyUpdatedBeforeCustompropertyRead = true;
                    return true;
            }
            // Unmatched names fall through to ElementBase, which handles style and class and
            // otherwise returns false.
            return base.ConvertAttribute(name, value);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public abstract string GetInputElementDataTypeName();

        #endregion //Private methods
    }
}
