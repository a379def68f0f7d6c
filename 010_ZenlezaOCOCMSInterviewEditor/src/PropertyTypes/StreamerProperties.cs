using System.ComponentModel;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
	/// <summary>
	/// Represents the properties of a Streamer element.
	/// </summary>
    public class StreamerProperties : UsesExpressionProperties
    {
        /// <summary>
        /// Initializes a new instance of StreamerProperties.
        /// </summary>
        /// <param name="node">The Streamer element to edit.</param>
        /// <param name="commandStack">The command stack for recording editing actions.</param>
        public StreamerProperties(INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }

        /// <summary>
        /// Unlike the sign applet's Text, this one stays visible in the grid under BasicData. The
        /// override only supplies StreamerProperties' localized labels.
        /// </summary>
        [LocalizedDescription("Text_desc", typeof(StreamerProperties))]
        [LocalizedCategory("BasicData")]
        [LocalizedName("Text_txt", typeof(StreamerProperties))]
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
		/// Gets or sets the zero-based tab ordering position. 
		/// The TabOrder property defines the order in which elements are selected in a question form, when the user tabs between them.
		/// </summary>
		[DefaultValue(0)]
        [LocalizedName("TabOrder_txt", typeof(StreamerProperties))]
        [LocalizedDescription("TabOrder_desc", typeof(StreamerProperties))]
        public int TabOrder
        {
            get { return Node.TabOrder; }
            set
            {
                // Any int, negative included, is recorded on the command stack as given.
                _ExecuteCommand(new SetValueCommand(Node, value, "TabOrder"));
            }
        }

        //        <summary>
        //        Gets or sets whether the respondent is allowed to continue with the interview, even though the streamer has not been initialized.
        //        </summary>
        [DefaultValue(false)]
        [LocalizedName("AllowContinue_txt", typeof(StreamerProperties))]
        [LocalizedDescription("AllowContinue_desc", typeof(StreamerProperties))]
        public bool AllowContinue
        {
            get { return Node.AllowContinue; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "AllowContinue"));
            }
        }
        //        <summary>
        //        Gets or sets whether to use the DefaultText property or a themes closing page text.
        //        </summary>
        [LocalizedName("UseDefaultText_txt", typeof(StreamerProperties))]
        [DefaultValue(true)]
        [LocalizedDescription("UseDefaultText_desc", typeof(StreamerProperties))]
        public bool UseDefaultText
        {
            // The default is true, so the grid bolds only a false value, and Reset sets it back to
            // true.
            get { return Node.UseDefaultText; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "UseDefaultText"));
            }
        }
        /// <summary>
        /// ExportName has no LocalizedCategory and sits in the default category beside
        /// ExportNameVariableName. Both default to an empty string.
        /// </summary>
        [LocalizedDescription("ExportName_desc", typeof(StreamerProperties))]
        [DefaultValue("")]
        [LocalizedName("ExportName_txt", typeof(StreamerProperties))]
        public string ExportName
        {
            get { return Node.ExportName; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "ExportName"));
            }
        }
        
        [DefaultValue("")]
        [LocalizedName("ExportNameVariableName_txt", typeof(StreamerProperties))]
        [LocalizedDescription("ExportNameVariableName_desc", typeof(StreamerProperties))]
        public string ExportNameVariableName
        {
            get { return Node.ExportNameVariableName; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "ExportNameVariableName"));
            }
        }

        /// <summary>
        /// Typed view of the constructor's INode. A node of another type throws
        /// InvalidCastException here on first access, not at construction.
        /// </summary>
        [Browsable(false)]
        public IStreamerElement Node
        {
            get { return (IStreamerElement)_node; }
        }

        /// <summary>
        /// Hidden from the grid; the base value stays readable and writable from code.
        /// </summary>
        [Browsable(false)]
        public override string Description
        {
            get
            {
                return base.Description;
            }
            set
            {
                base.Description = value;
            }
        }
    }
}
