using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;
using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;

namespace Zenleza.OC.Design.Interview.Business
{
    /// <summary>
    /// Textarea element
    /// </summary>
    [Serializable]
    [HelpId("/Questionnaire_editor/06_The_Text_Area_Element.htm")]
    [ElementMetadata(20, Shortcut.None)]
    public class TextAreaElement : TextInputElementBase, ITextAreaElement
    {
        /// <summary>
        /// The max length of an answer from this element
        /// </summary>
        private int _maxLength = DefaultValues.TextAreaMaxLength;

        /// <summary>
        /// Display character count or not?
        /// </summary>
        private bool _showCharacterCount = true;

        /// <summary>
        /// Default constructor, creates an element no a layout without defaults
        /// </summary>
        public TextAreaElement()
        {
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="container">The container, which should hold this element.</param>
        /// <param name="defaultLayout">The default layout settings</param>
        public TextAreaElement(string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(id, name, container, defaultLayout)
        {
        }

        /// <summary>
        /// Constructor, that creates a textarea based on a backend element.
        /// </summary>
        /// <param name="backendQuestion">The backend element this element should inherit from.</param>
        /// <param name="container">The container, which should hold this element.</param>
        /// <param name="defaultLayout">The default layout settings</param>
        public TextAreaElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(backendQuestion, container, defaultLayout)
        {

            // Validation is switched off while the stored settings are applied, so values read
            // from the saved definition are not rejected on load. It is switched back on at the
            // end of the constructor.
            DisableValidation = true;
            var custom = new QuestionCustomProperties(backendQuestion.CustomProperties);
            // The backing fields are written directly here, so this load raises no change
            // notification and skips the MaxLength check.
            _maxLength = custom.Maxlength;
            _showCharacterCount = custom.ShowCharacterCount;

            DisableValidation = false;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">The object to copy from.</param>
        public TextAreaElement(ITextAreaElement copyFrom) : base(copyFrom) 
        {
            // Unlike the backend constructor, MaxLength is copied through its property, so the
            // copy raises a change notification. Validation is switched off around it so a
            // non-positive length from the source is not rejected.
            DisableValidation = true;
            MaxLength = copyFrom.MaxLength;
            _showCharacterCount = copyFrom.ShowCharacterCount;

            DisableValidation = false;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">The object to copy from.</param>
        public TextAreaElement(ITextInputElement copyFrom) : base(copyFrom)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">The object to copy from.</param>
        public TextAreaElement(IVariableElement copyFrom) : base(copyFrom)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">The object to copy from.</param>
        public TextAreaElement(IInputElement copyFrom) : base(copyFrom)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">The object to copy from.</param>
        public TextAreaElement(IElement copyFrom) : base(copyFrom)
        {
        }

        /// <summary>
        /// Default deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TextAreaElement(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The keys must match the names written in GetObjectData. Renaming a key breaks
            // reading of saved data that used the old name.
            _maxLength = info.GetInt32("_maxLength");
            _showCharacterCount = info.GetBoolean("_showCharacterCount");
        }

        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("_maxLength", _maxLength);
            // This stores the property value, not the field. The getter returns the field
            // unchanged, so the stored value is the same either way.
            info.AddValue("_showCharacterCount", ShowCharacterCount);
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

        /// <summary>
        /// Determines whether the specified collection can be removed or not.
        /// </summary>
        /// <param name="childNodes">The collection of nodes.</param>
        /// <returns></returns>
        public override bool CanRemove(NodeCollection childNodes)
        {
            return false;
        }


        /// <summary>
        /// The max length of an answer from this element
        /// </summary>
        public int MaxLength
        {
            get => _maxLength;
			set
            {
                // A value of zero or less is reported through ValidationFailed but is still stored
                // afterwards. What happens next depends on ValidationFailed and on whether
                // DisableValidation is set.
                if (value <= 0)
                    ValidationFailed(ErrorCode.MaxLengthLessThanEqualZero);
                _maxLength = value;
                OnChanged(EventArgs.Empty);
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether to display character count or not.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if display character count; otherwise, <c>false</c>.
        /// </value>
        public bool ShowCharacterCount
        {
            get => _showCharacterCount;
			set
			{
				_showCharacterCount = value;
				OnChanged(EventArgs.Empty);
			}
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

        #endregion

        /// <summary>
        /// Gets the input element data type name.
        /// Used for showing in the property grid.
        /// </summary>
        /// <returns></returns>
        public override string GetInputElementDataTypeName()
        {
            return "Text";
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
            // This overwrites whatever the base conversion put into the custom properties, so the
            // settings of this element win.
            custom.Maxlength = MaxLength;
	        custom.ShowCharacterCount = _showCharacterCount;

            // Height is only converted when the layout element is a real control. Otherwise the
            // height already in the custom properties is kept.
            if (CoreLayoutElement is System.Windows.Forms.Control)
            {
                ILayoutableContainer grideData = FindContainer();
                // The assertion only reports a missing container. If it is null, the division on
                // the next line still throws.
                Trace.Assert(grideData != null);
                int height = ((System.Windows.Forms.Control)CoreLayoutElement).Height;
                // The pixel height is stored in grid rows, using integer division. For example,
                // 100 px with a grid size of 12 gives 8 rows; the remaining 4 px are dropped.
                custom.Height = height / grideData.GridSizeY;
            }

            backEnd.CustomProperties = custom.ToString();
            // The type is set after the base conversion, so "TextArea" replaces any type the base
            // wrote.
            backEnd.Type = "TextArea";

            return (backEnd);
        }

        public override string GetNodeTypeId()
        {
            return "textarea";
        }
    }
}
