/*
 * Exposes a button node in the property grid: its styles, text, tab order and click handler, plus
 * the ShowOnlyWhen rule inherited from UsesExpressionProperties. The class does not derive from
 * InputElementProperties. It therefore declares its own Styles, TabOrder and Events_OnClick
 * instead of overriding the input-element versions, and it hides the inherited Description. Each
 * edit is recorded as a SetValueCommand through _ExecuteCommand against the button-typed Node.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public class ButtonProperties : UsesExpressionProperties
    {
        #region Styles

        [LocalizedName("Styles_txt", typeof (ElementProperties))]
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("Styles_desc", typeof (ElementProperties))]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(TypeConverters.StyleTypeConverter))]
        public string Styles
        {
            get
            {
                return Node.Styles;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Styles"));
                // After the Styles command runs, StylesImplementation is set to empty directly on
                // the node, outside any command. Any previously derived style implementation is
                // dropped every time the styles text changes.
                Node.StylesImplementation = "";
            }
        }

        #endregion
        #region description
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
        #endregion
        #region text

        [LocalizedCategory("BasicData")]
        [LocalizedName("Text_txt", typeof(ButtonProperties))]
        [LocalizedDescription("Text_desc", typeof(ButtonProperties))]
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
        #endregion

        #region tab order

        /// <summary>
        /// Defaults to 0 and is separate from InputElementProperties.TabOrder, since buttons do not
        /// inherit that property.
        /// </summary>
        [LocalizedDescription("TabOrder_desc", typeof(ButtonProperties))]
        [DefaultValue(0)]
        [LocalizedName("TabOrder_txt", typeof(ButtonProperties))]
        public int TabOrder
        {
            get
            {
                return Node.TabOrder;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "TabOrder"));
            }
        }
        #endregion
        /// <summary>
        /// Narrows the node to IButtonElement. A node of any other type fails the cast with
        /// InvalidCastException on first access.
        /// </summary>
        [Browsable(false)]
        public new IButtonElement Node 
        { 
            get
            {
                return (IButtonElement)_node;
            }
        }

        #region Events

        #region Events_OnClick

        /// <summary>
        /// Not virtual, and new to this branch of the hierarchy. It borrows the
        /// InputElementProperties resource keys, so its name and description match the input
        /// elements' click handler.
        /// </summary>
        [LocalizedDescription("Events_OnClick_desc", typeof(InputElementProperties))]
        [LocalizedName("Events_OnClick_txt", typeof(InputElementProperties))]
        [DefaultValue("")]
        [LocalizedCategory("Events")]
        public string Events_OnClick
        {
            get
            {
                return Node.Events_OnClick;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Events_OnClick"));
            }
        }

        #endregion

        #endregion

        
        public ButtonProperties(Design.Interview.Business.Nodes.INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }       
    }
}
