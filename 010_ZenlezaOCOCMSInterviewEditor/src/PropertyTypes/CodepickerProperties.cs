using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Formdata.TypeConverters;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// Represents the property object for a codepicker element.
    /// </summary>
    public class CodepickerProperties : UsesExpressionProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CodepickerProperties"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="commandStack">The command stack.</param>
        public CodepickerProperties(ICodepickerElement node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [Browsable(false),
        LocalizedName("Text_txt", typeof(CodepickerProperties)),
        LocalizedCategory("BasicData"),
        LocalizedDescription("Text_desc", typeof(CodepickerProperties))]
        public override String Text
        {
            // Browsable(false) hides Text from the grid, so its localized name and category only
            // take effect if that is lifted.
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
        /// Gets or sets the copyPosition node.
        /// </summary>
        /// <value>
        /// The copyPosition node.
        /// </value>
        [TypeConverter(typeof(NodeTypeConverter)),
        LocalizedDescription("PositionElement_desc", typeof(CodepickerProperties)),
        LocalizedName("PositionElement_txt", typeof(CodepickerProperties)),
        Editor(typeof(Zenleza.OC.Design.Interview.Business.Formdata.UITypeEditors.NodeSelector), typeof(UITypeEditor)), DefaultValue(null)]
        public IElement PositionElement
        {
            // The grid's Reset passes null to this setter, and null is stored through a command
            // like any other value.
            get
            {
                return Node.PositionElement;
            }

            set
            {
                // Every setter pushes a SetValueCommand so the change can be undone. The string
                // names the node property and the compiler does not check it, so keep it in step
                // with any rename.
                _ExecuteCommand(new SetValueCommand(Node, value, "PositionElement"));
            }
        }

        /// <summary>
        /// Gets or sets the ApplicationName
        /// </summary>
        [LocalizedName("ApplicationName_txt", typeof(CodepickerProperties)),
        LocalizedDescription("ApplicationName_desc", typeof(CodepickerProperties)),
        DefaultValue("")]
        public String ApplicationName
        {
            get
            {
                return Node.ApplicationName;
            }

            // A null name counts as non-default in the grid, since only the empty string matches
            // DefaultValue.
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "ApplicationName"));
            }
        }

        /// <summary>
        /// Gets or sets the CustomUrl
        /// </summary>
        [DefaultValue(""),
        LocalizedName("CustomUrl_txt", typeof(CodepickerProperties)),
        LocalizedDescription("CustomUrl_desc", typeof(CodepickerProperties))]
        public String CustomUrl
        {
            get
            {
                return Node.CustomUrl;
            }

            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "CustomUrl"));
            }
        }

        /// <summary>
        /// Gets or sets the mapping.
        /// </summary>
        /// <value>
        /// The mapping.
        /// </value>
        [Editor(typeof(MapCollectionEditor), typeof(UITypeEditor)),
        LocalizedName("Mapping_txt", typeof(CodepickerProperties)),
        LocalizedDescription("Mapping_desc", typeof(CodepickerProperties))]
        public MapCollection Mapping
        {
            get
            {
                return Node.Mapping;
            }

            set
            {
                _ExecuteCommand(new SetValueCommand(this.Node, value, "Mapping"));
            }
        }

        /// <summary>
        /// Gets or sets the mode. 
        /// </summary>
        [DefaultValue(ModeChoices.Window),
        LocalizedName("Mode_txt", typeof(CodepickerProperties)),
        LocalizedDescription("Mode_desc", typeof(CodepickerProperties))]
        public ModeChoices Mode
        {
            get
            {
                return Node.Mode;
            }

            // Values other than ModeChoices.Window show bold in the grid, and Reset sets Window
            // through this setter.
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Mode"));
            }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        [DefaultValue(-1),
        LocalizedName("Width_txt", typeof(CodepickerProperties)),
        LocalizedDescription("Width_desc", typeof(CodepickerProperties))]
        public int Width
        {
            get
            {
                return Node.Width;
            }

            // Any int reaches the command here. The grid treats -1 as the default and shows it in
            // normal rather than bold text.
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Width"));
            }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        [DefaultValue(-1),
        LocalizedName("Height_txt", typeof(CodepickerProperties)),
        LocalizedDescription("Height_desc", typeof(CodepickerProperties))]
        public int Height
        {
            get
            {
                return Node.Height;
            }

            set
            {
                // When validateNumber rejects the value, nothing is executed. No undo step is
                // recorded, Height keeps its previous value, and the grid gets no error.
                if (ElementProperties.validateNumber(value))
                {
                    _ExecuteCommand(new SetValueCommand(Node, value, "Height"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the icon
        /// </summary>
        [DefaultValue(""),
        LocalizedName("Icon_txt", typeof(CodepickerProperties)),
        LocalizedDescription("Icon_desc", typeof(CodepickerProperties))]
        public String Icon
        {
            get
            {
                return Node.Icon;
            }

            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Icon"));
            }
        }

        /// <summary>
        /// Gets or sets the tab order.
        /// </summary>
        /// <value>
        /// The tab order.
        /// </value>
        [DefaultValue(0),
        LocalizedName("TabOrder_txt", typeof(ButtonProperties)),
        LocalizedDescription("TabOrder_desc", typeof(ButtonProperties))]
        public Int32 TabOrder
        {
            get
            {
                return Node.TabOrder;
            }

            // The label and description are looked up under ButtonProperties, not under this
            // class.
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "TabOrder"));
            }
        }

        /// <summary>
        /// Gets the node reference.
        /// </summary>
        [Browsable(false)]
        public ICodepickerElement Node
        {
            // The constructor only accepts an ICodepickerElement, which is what this cast expects
            // of _node.
            get
            {
                return (ICodepickerElement)this._node;
            }
        }
    }
}
