/*
 * Exposes a checkbox element's settings to a property grid. Text and VariableName are overridden
 * only to attach checkbox-specific localized names and descriptions, and their getters and setters
 * forward unchanged to the base class. Node gives typed access to the wrapped node.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// This class provides access to all the CheckBoxElement properties.
    /// </summary>
    public class CheckBoxProperties : SymbolicInputElementProperties
    {
        /// <summary>
        /// The node arrives as a plain INode, so nothing here checks that it is a checkbox element;
        /// a mismatch only shows up when Node is read.
        /// </summary>
        public CheckBoxProperties(INode node, CommandStack commandStack)
            : base(node, commandStack)
        {

        }

        /// <summary>
        /// Get or set the text element for the checkbox.
        /// </summary>
        [LocalizedCategory("BasicData"),
        LocalizedName("Text_txt", typeof(CheckBoxProperties)),
        LocalizedDescription("Text_desc", typeof(CheckBoxProperties)),
        SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="text")]
        public override String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Forwarding to the base setter means this override changes only the attributes,
                // not how the value is stored.
                base.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the variable name.
        /// </summary>
        [LocalizedDescription("VariableName_desc", typeof(CheckBoxProperties)),
        LocalizedName("VariableName_txt", typeof(CheckBoxProperties))]
        public override String VariableName
        {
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
        /// Gets the node reference.
        /// </summary>
        [Browsable(false)]
        public ICheckBoxElement Node
        {
            // Casts the inherited _node field on each read, so a node that is not an
            // ICheckBoxElement throws InvalidCastException here rather than at construction.
            get
            {
                return (ICheckBoxElement)this._node;
            }
        }
    }
}
