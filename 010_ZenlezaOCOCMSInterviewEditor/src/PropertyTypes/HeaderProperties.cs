/*
 * Presents a header node in the property grid through UsesExpressionProperties. Text, Id and
 * Description are overridden only to attach HeaderProperties localization attributes, and
 * Description is hidden from the grid. Styles goes through the node's IElementOptionParent side,
 * and Events_OnClick borrows InputElementProperties resources. Every write goes through
 * SetValueCommand and _ExecuteCommand.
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
    public class HeaderProperties : UsesExpressionProperties
    {
        public HeaderProperties(INode node, CommandStack commandStack) : base(node, commandStack)
        {
        }

        #region Styles

        /// <summary>
        /// The constructor accepts any INode, but both accessors cast it to IElementOptionParent,
        /// so a node without that interface throws InvalidCastException here.
        /// </summary>
        [LocalizedName("Styles_txt", typeof(ElementProperties))]
        [LocalizedDescription("Styles_desc", typeof(ElementProperties))]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]
        [LocalizedCategory("Appearance")]
        [TypeConverter(typeof(StyleTypeConverter))]
        public string Styles
        {
            get { return ((IElementOptionParent) Node).Styles; }
            set { 
                // The style change runs as a command first; StylesImplementation is then cleared
                // by a direct assignment outside that command.
                _ExecuteCommand(new SetValueCommand(Node, value, "Styles"));
                ((IElementOptionParent)Node).StylesImplementation = "";
            }
        }
        #endregion

        #region Properties

        [LocalizedName("Text_txt", typeof(HeaderProperties))]
        [LocalizedCategory("BasicData")]
        [LocalizedDescription("Text_desc", typeof(HeaderProperties))]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        [LocalizedName("ID_txt", typeof(HeaderProperties))]
        [LocalizedCategory("BasicData")]
        [LocalizedDescription("ID_desc", typeof(HeaderProperties))]
        public override string Id
        {
            get { return base.Id; }
            set { base.Id = value; }
        }

        /// <summary>
        /// Kept off the grid by Browsable(false); reads and writes still reach the base
        /// Description.
        /// </summary>
        [LocalizedName("Description_txt", typeof(HeaderProperties))]
        [LocalizedDescription("Description_desc", typeof(HeaderProperties))]
        [LocalizedCategory("BasicData")]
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

        /// <summary>
        /// Label and description come from InputElementProperties resources, and the empty-string
        /// default marks an unset handler as unchanged in the grid.
        /// </summary>
        [LocalizedName("Events_OnClick_txt", typeof(InputElementProperties))]
        [LocalizedDescription("Events_OnClick_desc", typeof(InputElementProperties))]
        [LocalizedCategory("Events")]
        [DefaultValue("")]
        public string Events_OnClick
        {
            get { return Node.Events_OnClick; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "Events_OnClick")); }
        }
        #endregion
    }
}
