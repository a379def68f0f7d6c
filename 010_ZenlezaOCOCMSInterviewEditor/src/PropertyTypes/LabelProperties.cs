/*
 * Shows a label node's settings in a property grid, building on UsesExpressionProperties. Getters
 * read the ILabelElement returned by Node, which casts the base _node field. Most setters pass a
 * SetValueCommand holding the node, the new value and the property name to _ExecuteCommand;
 * DisplayMode uses its own SetDisplayModeCommand instead. Text, Id and Description are overridden
 * only to change their grid attributes. The Display category groups DecimalDigit,
 * IsThousandSeparator and the hidden CustomFormat.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;

using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public class LabelProperties : UsesExpressionProperties
    {
        public LabelProperties(INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }


        #region Category style
        [LocalizedCategory("Appearance")]
        [LocalizedName("Styles_txt", typeof(ElementProperties))]
        [LocalizedDescription("Styles_desc", typeof(ElementProperties))]
        [TypeConverter(typeof(StyleTypeConverter))]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]
        public string Styles
        {
            get { return Node.Styles; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Styles"));
                // This is cleared on the node itself after the command, not through it, each time
                // Styles is assigned.
                Node.StylesImplementation = "";
            }
        }
        #endregion
		
		/// <summary>
		/// Adds TextUITypeEditor, so Text is edited through that editor in the grid; get and set
		/// still go to the base class.
		/// </summary>
		[LocalizedCategory("BasicData")]
		[LocalizedName("Text_txt", typeof(LabelProperties))]
		[LocalizedDescription("Text_desc", typeof(LabelProperties))]
		[Editor(typeof(TextUITypeEditor), typeof(UITypeEditor))]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}
		
        /// <summary>
        /// Id is overridden to place it in BasicData with this class's localized name; its behavior
        /// is the base class's.
        /// </summary>
        [LocalizedCategory("BasicData")]
        [LocalizedName("ID_txt", typeof(LabelProperties))]
        [LocalizedDescription("ID_desc", typeof(LabelProperties))]
        public override string Id
        {
            get { return base.Id; }
            set { base.Id = value; }
        }
		
		[Browsable(false)]
		public override string Description
		{
			get { return base.Description; }
			set { base.Description = value; }
		}
		
        [LocalizedDescription("DisplayMode_desc", typeof(LabelProperties))]
        [LocalizedName("DisplayMode_txt", typeof(LabelProperties))]
        [DefaultValue(DisplayModeChoices.Static)]
        public DisplayModeChoices DisplayMode
        {
            get { return Node.DisplayMode; }
            // Uses a dedicated SetDisplayModeCommand built from the node and the value, instead of
            // a SetValueCommand that names the property.
            set { _ExecuteCommand(new SetDisplayModeCommand(Node, value)); }
        }

        [LocalizedName("VariableName_txt", typeof(LabelProperties))]
        [LocalizedDescription("VariableName_desc", typeof(LabelProperties))]
        [DefaultValue("")]
        public string VariableName
        {
            // This is declared without override, so it reads and writes Node.VariableName directly
            // rather than delegating to a base member.
            get { return Node.VariableName; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "VariableName")); }
        }

        #region Category BasicData
        [LocalizedCategory("BasicData")]
        [LocalizedName("ElementType_txt", typeof(LabelProperties))]
        [LocalizedDescription("ElementType_desc", typeof(LabelProperties))]
        [DefaultValue(LabelElementTypeChoices.Text)]
        public LabelElementTypeChoices ElementType
        {
            get { return Node.ElementType; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "ElementType")); }
        }
        #endregion

        #region Category Display (Sortierung=3)
        [LocalizedCategory("Display")]
        [LocalizedName("DecimalDigit_txt", typeof(LabelProperties))]
        [LocalizedDescription("DecimalDigit_desc", typeof(LabelProperties))]
        [DefaultValue(-1)]
        public int DecimalDigit
        {
            // The grid compares this value with the DefaultValue of -1 above to decide whether to
            // show it as changed.
            get { return Node.DecimalDigit; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "DecimalDigit"));
            }
        }
        /// <summary>
        /// IsThousandSeparator and CustomFormat take their localized names and descriptions from
        /// TextBoxProperties resources.
        /// </summary>
        [LocalizedCategory("Display")]
        [LocalizedName("IsThousandSeparator_txt", typeof(TextBoxProperties))]
        [LocalizedDescription("IsThousandSeparator_desc", typeof(TextBoxProperties))]
        [DefaultValue(true)]
        public bool IsThousandSeparator
        {
            get { return Node.IsThousandSeparator; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "IsThousandSeparator"));
            }
        }
        [LocalizedCategory("Display")]
        [LocalizedName("CustomFormat_txt", typeof(TextBoxProperties))]
        [LocalizedDescription("CustomFormat_desc", typeof(TextBoxProperties))]
        [DefaultValue("")]
        [Browsable(false)]
        public string CustomFormat
        {
            // Browsable(false) hides this from the grid, but code can still read it and set it
            // through the same command path.
            get { return Node.CustomFormat; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "CustomFormat"));
            }
        }
        #endregion
        
        #region Category events
        /// <summary>
        /// Uses the OnClick resources of InputElementProperties and, as in ImageProperties, sends
        /// the value cast to object.
        /// </summary>
        [LocalizedName("Events_OnClick_txt", typeof(InputElementProperties))]
        [LocalizedDescription("Events_OnClick_desc", typeof(InputElementProperties))]
        [DefaultValue("")]
        [LocalizedCategory("Events")]
        public string Events_OnClick
        {
            get { return Node.Events_OnClick; }
            set { _ExecuteCommand(new SetValueCommand(Node, (object)value, "Events_OnClick")); }
        }
        #endregion
		
		[Browsable(false)]
		public ILabelElement Node
		{
			// Throws InvalidCastException if _node is not an ILabelElement, and every getter and
			// setter above depends on this cast.
			get { return (ILabelElement)_node; }
		}
    }
}
