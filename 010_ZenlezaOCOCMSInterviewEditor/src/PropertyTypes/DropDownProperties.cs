using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Formdata.TypeConverters;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// Provides access to all the DropDownElement properties.
    /// </summary>
    public class DropDownProperties : SymbolicInputElementProperties
    {
        /// <summary>
        /// Any INode is accepted, but Node casts to IDropDownElement, so another element type makes
        /// every Node read throw InvalidCastException.
        /// </summary>
        public DropDownProperties(INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }

        /// <summary>
        /// Get or set the text element for the dropdown.
        /// </summary>
        [LocalizedCategory("BasicData"),
        LocalizedName("Text_txt", typeof(DropDownProperties)),
        LocalizedDescription("Text_desc", typeof(DropDownProperties)),
        SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="text")]
        public override String Text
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
        /// Gets or sets the default option.
        /// </summary>
        /// <value>The default option.</value>
        [LocalizedDescription("DefaultValue_desc", typeof(DropDownProperties)),
        LocalizedName("DefaultValue_txt", typeof(DropDownProperties)),
        Editor(typeof(ChildOptionSelector), typeof(UITypeEditor)), TypeConverter(typeof(NodeTypeConverter))]
        public override IOption DefaultOption
        {
            // Overridden to add the ChildOptionSelector editor and NodeTypeConverter; the base
            // setter still stores the value.
            get
            {
                return base.DefaultOption;
            }
            set
            {
                base.DefaultOption = value;
            }
        }

        /// <summary>
        /// Gets or sets the text on the drop down when nothing is selected. (applies to Design Interview)
        /// </summary>
        [LocalizedDescription("DefaultText_desc", typeof(DropDownProperties)),
        LocalizedName("DefaultText_txt", typeof(DropDownProperties))]
        public String DefaultText
        {
            get
            {
                return Node.DefaultText;
            }
            // The text shown while nothing is selected. It is stored as a SetValueCommand like the
            // other settings, so it can be undone.
            set
            {
                _ExecuteCommand(new SetValueCommand(this.Node, value, "DefaultText"));
            }
        }

        /// <summary>
        /// Gets or sets the variable name.
        /// </summary>
        [LocalizedDescription("VariableName_desc", typeof(DropDownProperties)),
        LocalizedName("VariableName_txt", typeof(DropDownProperties))]
        public override String VariableName
        {
            // Overridden only for the drop-down's own localized name and description.
            get
            {
                return base.VariableName;
            }
            set
            {
                base.VariableName = value;
            }
        }

       /// <summary>
       /// Gets or sets the required value
       /// </summary>
       /// <value>The required value.</value>
        [DefaultValue(RequiredChoices.NotRequired), 
        LocalizedDescription("Required_desc", typeof(DropDownProperties)),
        LocalizedName("Required_txt", typeof(DropDownProperties))]
        public RequiredChoices Required
        {
            get
            {
                return Node.Required;
            }
            // Reset in the grid sets RequiredChoices.NotRequired through this setter as an
            // undoable command.
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Required"));
            }
        }

        /// <summary>
        /// Gets the node reference.
        /// </summary>
        [Browsable(false)]
        public IDropDownElement Node
        {
            // This Node hides the base one without the new keyword. Code typed as the base class
            // still gets the base Node, not this cast.
            get
            {
                return (IDropDownElement)base.Node;
            }
        }
    }
}
