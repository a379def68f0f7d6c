using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing.Design;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Formdata.TypeConverters;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// Represents the properties of a TextArea element.
    /// </summary>
    public class TextAreaProperties : TextInputElementProperties
    {
        /// <summary>
        /// Initializes a new instance of TextAreaProperties.
        /// </summary>
        /// <param name="node">The textarea element to edit.</param>
        /// <param name="commandStack">The command stack for recording editing actions.</param>
        public TextAreaProperties(INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }

        /// <summary>
        /// Kept visible under BasicData; the override only supplies TextAreaProperties' localized
        /// labels.
        /// </summary>
        [LocalizedDescription("Text_desc", typeof(TextAreaProperties))]
        [LocalizedName("Text_txt", typeof(TextAreaProperties))]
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
        /// Gets or sets the maximum length of the text to be input by the respondent.
        /// </summary>
        [DefaultValue(32767)]
        [LocalizedName("MaxLength_txt", typeof(TextAreaProperties))]
        [LocalizedDescription("MaxLength_desc", typeof(TextAreaProperties))]
        public int MaxLength
        {
            get
            {
                return Node.MaxLength;
            }
            set
            {
                // Any int is recorded as given; nothing here keeps it positive. The default is
                // 32767 here against 255 on the text box, so the two classes keep separate
                // MaxLength properties.
                _ExecuteCommand(new SetValueCommand(Node, value, "MaxLength"));
            }
        }

        /// <summary>
        /// Gets or sets whether the current character count, and maximum allowed character count should be visualized
        /// </summary>
        [LocalizedDescription("ShowCharacterCount_desc", typeof(TextAreaProperties))]
        [LocalizedName("ShowCharacterCount_txt", typeof(TextAreaProperties))]
        [DefaultValue(true)]
        public bool ShowCharacterCount
        {
            // The default is true, so the grid bolds only a false value.
            get { return Node.ShowCharacterCount; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "ShowCharacterCount"));
            }
        }

        /// <summary>
        /// Typed view of the edited node. It throws InvalidCastException on first access if the
        /// constructor got a node that is not an ITextAreaElement.
        /// </summary>
        [Browsable(false)]
        public ITextAreaElement Node
        {
            get { return (ITextAreaElement)_node; }
        }

    }
}
