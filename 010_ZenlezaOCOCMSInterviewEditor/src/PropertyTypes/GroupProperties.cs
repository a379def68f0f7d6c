/*
 * Presents a group node in the property grid. Text, Id and Description are overridden only to
 * attach GroupProperties localization and category attributes; the values themselves come from
 * AbstractNodeProperties. Styles, ShowOnlyWhen and ShowBorder read the IGroup directly and write
 * through SetValueCommand and _ExecuteCommand. Styles and ShowOnlyWhen take their labels from
 * ElementProperties resources and use custom editors and converters.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public class GroupProperties : AbstractNodeProperties
    {
        public GroupProperties(IGroup node, CommandStack commandStack) : base(node, commandStack)
        {
        }

        /// <summary>
        /// Public for callers but hidden from the grid; the cast relies on _node being the IGroup
        /// passed to the constructor.
        /// </summary>
        [Browsable(false)]
        public IGroup Node
        {
            get { return (IGroup) _node; }
        }

        #region Properties

        [LocalizedName("Text_txt", typeof(GroupProperties))]
        [LocalizedCategory("BasicData")]
        [LocalizedDescription("Text_desc", typeof(GroupProperties))]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        [LocalizedName("ID_txt", typeof(GroupProperties))]
        [LocalizedCategory("BasicData")]
        [LocalizedDescription("ID_desc", typeof(GroupProperties))]
        public override string Id
        {
            get { return base.Id; }
            set { base.Id = value; }
        }

        /// <summary>
        /// Browsable(false) keeps Description off the grid but leaves it reachable from code; the
        /// override exists only to carry these attributes.
        /// </summary>
        [LocalizedName("Description_txt", typeof(GroupProperties))]
        [LocalizedDescription("Description_desc", typeof(GroupProperties))]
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

        #region Styles

        [LocalizedName("Styles_txt", typeof(ElementProperties))]
        [LocalizedDescription("Styles_desc", typeof(ElementProperties))]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]
        [LocalizedCategory("Appearance")]
        [TypeConverter(typeof(StyleTypeConverter))]
        public string Styles
        {
            get { return Node.Styles; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "Styles"));
            }
        }
        #endregion

        /// <summary>
        /// Holds expression text edited through ExpressionUiTypeEditor; the setter stores whatever
        /// string it receives, with no parsing here.
        /// </summary>
        [LocalizedName("ShowOnlyWhen_txt", typeof(ElementProperties))]
        [LocalizedDescription("ShowOnlyWhen_desc", typeof(ElementProperties))]
        [Editor(typeof(ExpressionUiTypeEditor), typeof(UITypeEditor))]
        [LocalizedCategory("Rules")]
        [TypeConverter(typeof(ExpressionTypeConverter))]
        public string ShowOnlyWhen
        {
            get { return Node.ShowOnlyWhen; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "ShowOnlyWhen")); }
        }

        /// <summary>
        /// Without DefaultValue the grid cannot mark ShowBorder as unchanged. Without a category it
        /// is listed apart from BasicData, Appearance and Rules.
        /// </summary>
        [LocalizedName("ShowBorder_txt", typeof(GroupProperties))]
        [LocalizedDescription("ShowBorder_desc", typeof(GroupProperties))]
        public bool ShowBorder
        {
            get { return Node.ShowBorder; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "ShowBorder")); }
        }
        #endregion
    }
}
