using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing.Design;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Formdata.TypeConverters;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// Represents the properties for a textbox element.
    /// </summary>
    public class TextBoxProperties : TextInputElementProperties
    {
        /// <summary>
        /// Initializes a new instance of TextBoxProperties.
        /// </summary>
        /// <param name="node">The textbox element to edit.</param>
        /// <param name="commandStack">The command stack for recording editing actions.</param>
        public TextBoxProperties(INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }

        [LocalizedDescription("Text_desc", typeof(TextBoxProperties))]
        [LocalizedName("Text_txt", typeof(TextBoxProperties))]
        [LocalizedCategory("BasicData")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the text input element. 
        /// </summary>
        [LocalizedDescription("ElementType_desc", typeof(TextBoxProperties))]
        [LocalizedName("ElementType_txt", typeof(TextBoxProperties))]
        [LocalizedCategory("BasicData")]
        [DefaultValue(TextBoxElementTypeChoices.Text)]
        public TextBoxElementTypeChoices ElementType
        {
            get { return Node.ElementType; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "ElementType"));
            }
        }

        //        <summary>
        //        Gets or sets the validation constraints to put on the value entered by the respondent.
        //        </summary> 
        [LocalizedDescription("Validation_desc", typeof(TextBoxProperties))]
        [DefaultValue(null)]
        [Editor(typeof(ValidationEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(IValidationDescriptorTypeConverter))]
        [LocalizedName("Validation_txt", typeof(TextBoxProperties))]
        public IValidationDescriptor Validation
        {
            // Null is the default, meaning no validation descriptor is set. ValidationEditor and
            // IValidationDescriptorTypeConverter handle editing and display in the grid.
            get { return Node.Validation; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Validation"));
            }
        } 

        /// <summary>
        /// Gets or sets the computed field of the text input element. 
        /// </summary>
        [Editor(typeof(ExpressionUiTypeEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ExpressionTypeConverter))]
        [LocalizedCategory("Rules")]
        [LocalizedDescription("ComputedField_desc", typeof(ElementProperties))]
        [LocalizedName("ComputedField_txt", typeof(ElementProperties))]
        public string ComputedField
        {
            // Name and description are looked up under ElementProperties, not TextBoxProperties,
            // so these resource keys are shared with that type.
            get { return Node.ComputedField; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "ComputedField"));
            }
        }

        /// <summary>
        /// Gets or sets the maximum length of the text to be input by the respondent.
        /// </summary>
        [DefaultValue(255)]
        [LocalizedName("MaxLength_txt", typeof(TextBoxProperties))]
        [LocalizedDescription("MaxLength_desc", typeof(TextBoxProperties))]
        public int MaxLength
        {
            get
            {
                return Node.MaxLength;
            }
            set
            {
                // The default is 255 here against 32767 on the text area; any int is recorded as
                // given.
                _ExecuteCommand(new SetValueCommand(Node, value, "MaxLength"));
            }
        }

        /// <summary>
        /// Gets or sets the picker object specified for the element.
        /// </summary>
        [DefaultValue(null)]
        [TypeConverter(typeof(NodeTypeConverter))]
        [Editor(typeof(PickerTargetSelector), typeof(UITypeEditor))]

        public IElement Picker
        {
            // Reads through Node.Picker. OnPropertyConstructing removes this entry whenever
            // Node.Picker is null, so the grid only calls this getter when a picker exists.
            get { return Node.Picker.Map; }
            set { Node.Picker.Map = value; }
        }


        [Browsable(false)]
        public ITextBoxElement Node
        {
            // Typed view of the edited node. A node that is not an ITextBoxElement throws
            // InvalidCastException here on first access.
            get { return (ITextBoxElement)_node; }
        }

        /// <summary>
        /// Adjusts the Picker descriptor before the grid builds it. The base runs first, so its
        /// settings are in place before this override renames the entry.
        /// </summary>
        protected override void OnPropertyConstructing(PropertyDescriptorCancelEventArgs e)
        {
            base.OnPropertyConstructing(e);
            //Specialize the Picker/Suggest property
            if (e.PropertySpec.PropertyRef.Name == "Picker")
            {
                // Without a picker there is nothing to show, so the entry is cancelled. The grid
                // then never calls the Picker getter.
                if (Node.Picker == null)
                {
                    e.Cancel = true;
                    return;
                }
                // Label keys come from the picker's MapName, so the same property shows under
                // different names. For example, a MapName of "Suggest" reads "Suggest_txt" and
                // "Suggest_desc" from TextBoxProperties' resources.
                e.PropertySpec.Name = LocalizedNameAttribute.GetLocalizedName(typeof(TextBoxProperties), Node.Picker.MapName + "_txt");
                e.PropertySpec.Description = LocalizedDescriptionAttribute.GetLocalizedDescription(typeof(TextBoxProperties), Node.Picker.MapName + "_desc");
            }
        }

        /// <summary>
        /// Gets or sets the decimal digit. Only effective on Currency and Decimal numerical Type. 
        /// </summary>
        [DefaultValue(-1)]
        [LocalizedCategory("Display")]
        [LocalizedDescription("DecimalDigit_desc", typeof(TextBoxProperties))]
        [LocalizedName("DecimalDigit_txt", typeof(TextBoxProperties))]
        public int DecimalDigit
        {
            get { return Node.DecimalDigit; }
            set
            {
                // The default is -1; the value is recorded as given, with no range check.
                _ExecuteCommand(new SetValueCommand(Node, value, "DecimalDigit"));
            }
        }
        /// <summary>
        /// Gets or sets a flag indicating if there should be a thousand separator. 
        /// </summary>
        [DefaultValue(true)]
        [LocalizedName("IsThousandSeparator_txt", typeof(TextBoxProperties))]
        [LocalizedDescription("IsThousandSeparator_desc", typeof(TextBoxProperties))]
        [LocalizedCategory("Display")]
        public bool IsThousandSeparator
        {
            get { return Node.IsThousandSeparator; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "IsThousandSeparator"));
            }
        }

        /// <summary>
        /// Gets or sets the PlaceholderText.
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("Display")]
        [LocalizedName("PlaceholderText_txt", typeof(TextBoxProperties))]
        [LocalizedDescription("PlaceholderText_desc", typeof(TextBoxProperties))]
        public string PlaceholderText
        {
            get { return Node.PlaceholderText; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "PlaceholderText"));
            }
        }

        /// <summary>
        /// Gets or sets the custom data format. 
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("CustomFormat_desc", typeof(TextBoxProperties))]
        [LocalizedCategory("Display")]
        [LocalizedName("CustomFormat_txt", typeof(TextBoxProperties))]
        [Browsable(false)]
        public string CustomFormat
        {
            // Browsable(false) hides this from the grid, yet a set from code is still recorded on
            // the command stack.
            get { return Node.CustomFormat; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "CustomFormat"));
            }
        }
    }
}
