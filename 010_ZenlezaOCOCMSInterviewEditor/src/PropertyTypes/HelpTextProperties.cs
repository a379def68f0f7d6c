/*
 * Presents a help-text node in the property grid, with three style strings taken from the node's
 * IElementOptionParent side. Text, Id and Description all stay visible under BasicData and defer
 * to the base class. Each write goes through SetValueCommand and _ExecuteCommand.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// Any INode is accepted here, but the style properties cast it to IElementOptionParent and
    /// throw InvalidCastException if it lacks that interface.
    /// </summary>
    public class HelpTextProperties : UsesExpressionProperties
    {
        public HelpTextProperties(INode node, CommandStack commandStack) : base(node, commandStack)
        {
        }

        #region Styles
        [LocalizedName("Styles_txt", typeof(ElementProperties))]
        [LocalizedDescription("Styles_desc", typeof(ElementProperties))]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]
        [LocalizedCategory("Appearance")]
        [TypeConverter(typeof(StyleTypeConverter))]
        public string Styles
        {
            get { return ((IElementOptionParent) Node).Styles; }
            // After the Styles command runs, StylesImplementation is set to an empty string by
            // direct assignment, outside the command.
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Styles"));
                ((IElementOptionParent)Node).StylesImplementation = "";
            }
        }

        /// <summary>
        /// LabelStyles uses the same StyleEditor but has no TypeConverter. Its setter does not
        /// clear StylesImplementation; only the Styles setter does that.
        /// </summary>
        [LocalizedName("LabelStyles_txt", typeof(ElementProperties))]
        [LocalizedDescription("LabelStyles_desc", typeof(ElementProperties))]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]
        [LocalizedCategory("Appearance")]
        public string LabelStyles
        {
            get { return ((IElementOptionParent) Node).LabelStyles; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "LabelStyles")); }
        }

        /// <summary>
        /// DescriptionStyles follows the LabelStyles pattern: it is edited with StyleEditor and
        /// written by command alone.
        /// </summary>
        [LocalizedName("DescriptionStyles_txt", typeof(ElementProperties))]
        [LocalizedDescription("DescriptionStyles_desc", typeof(ElementProperties))]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]
        [LocalizedCategory("Appearance")]
        public string DescriptionStyles
        {
            get { return ((IElementOptionParent) Node).DescriptionStyles; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "DescriptionStyles")); }
        }
        #endregion
        #region Properties

        [LocalizedName("Text_txt", typeof(HelpTextProperties))]
        [LocalizedDescription("Text_desc", typeof(HelpTextProperties))]
        [LocalizedCategory("BasicData")]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        [LocalizedName("ID_txt", typeof(HelpTextProperties))]
        [LocalizedDescription("ID_desc", typeof(HelpTextProperties))]
        [LocalizedCategory("BasicData")]
        public override string Id
        {
            get { return base.Id; }
            set { base.Id = value; }
        }

        /// <summary>
        /// Here Description has no Browsable(false), so the grid shows and edits it.
        /// </summary>
        [LocalizedName("Description_txt", typeof(HelpTextProperties))]
        [LocalizedDescription("Description_desc", typeof(HelpTextProperties))]
        [LocalizedCategory("BasicData")]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }
        #endregion
    }
}
