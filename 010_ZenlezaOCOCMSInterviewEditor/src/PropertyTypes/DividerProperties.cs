/*
 * Wraps a divider element for the property grid. Text and Description are hidden with
 * Browsable(false) but keep their base behaviour, and a Styles entry is added that uses a style
 * type converter and editor. A write to Styles goes through _ExecuteCommand like other properties,
 * then also clears the node's StylesImplementation.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// This class provides access to all the DividerElement properties,
    /// as used by the PropertyGrid.
    /// </summary>
    public class DividerProperties : UsesExpressionProperties
    {
        public DividerProperties(INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }

        /// <summary>
        /// Gets or sets SelfResolvingStyles.
        /// </summary>
        [LocalizedName("Styles_txt", typeof(ElementProperties)),
        LocalizedCategory("Appearance"),
        TypeConverter(typeof(StyleTypeConverter)),
        Editor(typeof(StyleEditor), typeof(UITypeEditor)),
        LocalizedDescription("Styles_desc", typeof(ElementProperties))]
        public String Styles
        {
            get
            {
                return this.Node.Styles;
            }

            set
            {
                // The new style string is applied as a SetValueCommand first, and
                // StylesImplementation is cleared only after that.
                this._ExecuteCommand(new SetValueCommand(Node, value, "Styles"));
                // This assignment writes the node directly rather than through _ExecuteCommand,
                // and it runs on every set, even when the new Styles value equals the old one.
                this.Node.StylesImplementation = "";
            }
        }

        /// <summary>
        /// Get or set the text element for the divider.
        /// </summary>
        [Browsable(false),
        SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="text")]
        public override String Text
        {
            // Browsable(false) keeps Text out of the grid, but code can still read and write it,
            // and both go straight to the base.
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
        /// Gets or sets the Description.
        /// </summary>
        /// <value>The description.</value>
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
