/*
 * Base wrapper for input elements in the property grid. It adds icons, styles, label and
 * description styles, tab order, six event handlers, read-only and two variable-writing flags on
 * top of the inherited variable and expression properties. Each getter reads the node through the
 * IInputElement Node from UsesVariableProperties. Each setter records a SetValueCommand named
 * after that same node property via _ExecuteCommand. The members are virtual, so subclasses such
 * as AnnotationProperties can override them, mostly to hide a row with Browsable(false) while
 * keeping the behaviour.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public abstract class InputElementProperties : UsesVariableProperties
    {
        #region ShowIcons

        /// <summary>
        /// Unlike the other flags in this class, it carries no DefaultValue attribute, so the grid
        /// has no declared default to compare it against.
        /// </summary>
        [LocalizedName("ShowIcons_txt", typeof(ElementProperties))]
        [LocalizedCategory("BasicData")]
        [LocalizedDescription("ShowIcons_desc", typeof(ElementProperties))]
        public virtual bool ShowIcons
        {
            get
            {
                return Node.ShowIcons;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "ShowIcons"));
            }
        }
        #endregion

        #region Styles

        /// <summary>
        /// Edited with StyleEditor and displayed through StyleTypeConverter. LabelStyles and
        /// DescriptionStyles use the same editor but no converter.
        /// </summary>
        [LocalizedName("Styles_txt", typeof (ElementProperties))]
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("Styles_desc", typeof (ElementProperties))]
        [DefaultValue("")]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(TypeConverters.StyleTypeConverter))]
        public virtual string Styles
        {
            get
            {
                return Node.Styles;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Styles"));
                // Clears StylesImplementation after the command, using the hidden wrapper in
                // ElementAndOptionProperties, which writes the node directly. For example, setting
                // Styles leaves Node.Styles at the new text and Node.StylesImplementation empty.
                StylesImplementation = "";
            }
        }

        #region Label styles

        [LocalizedName("LabelStyles_txt", typeof (ElementProperties))]
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("LabelStyles_desc", typeof (ElementProperties))]
        [DefaultValue("")]
        [Editor(typeof (StyleEditor), typeof (UITypeEditor))]
        public virtual string LabelStyles
        {
            get
            {
                return Node.LabelStyles;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "LabelStyles"));
            }
        }

        #endregion

        #region Description styles

        [LocalizedName("DescriptionStyles_txt", typeof (ElementProperties))]
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("DescriptionStyles_desc", typeof (ElementProperties))]
        [DefaultValue("")]
        [Editor(typeof (StyleEditor), typeof (UITypeEditor))]
        public virtual string DescriptionStyles
        {
            get
            {
                return Node.DescriptionStyles;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "DescriptionStyles"));
            }
        }

        #endregion

        #endregion

        #region tab order

        /// <summary>
        /// Defaults to 0 and has no category attribute, so the grid places it in its default group.
        /// </summary>
        [LocalizedName("TabOrder_txt", typeof(InputElementProperties))]
        [LocalizedDescription("TabOrder_desc", typeof(InputElementProperties))]
        [DefaultValue(0)]
        public virtual int TabOrder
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
        #region Events

        #region Events_OnChange

        /// <summary>
        /// All six event properties follow one pattern. Each holds a string stored on the node,
        /// defaults to an empty string (shown as unchanged), sits in the Events category, and is
        /// set through a SetValueCommand that names the matching node property.
        /// </summary>
        [LocalizedName("Events_OnChange_txt", typeof (InputElementProperties))]
        [LocalizedDescription("Events_OnChange_desc", typeof(InputElementProperties))]
        [LocalizedCategory("Events")]
        [DefaultValue("")]
        public virtual string Events_OnChange
        {
            get
            {
                return Node.Events_OnChange;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Events_OnChange"));
            }
        }

        #endregion

        #region Events_OnClick

        /// <summary>
        /// ButtonProperties reuses this property's resource keys for its own click handler.
        /// </summary>
        [LocalizedDescription("Events_OnClick_desc", typeof(InputElementProperties))]
        [LocalizedName("Events_OnClick_txt", typeof(InputElementProperties))]
        [LocalizedCategory("Events")]
        [DefaultValue("")]
        public virtual string Events_OnClick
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

        #region Events_OnEnter

        [LocalizedName("Events_OnEnter_txt", typeof(InputElementProperties))]
        [LocalizedCategory("Events")]
        [LocalizedDescription("Events_OnEnter_desc", typeof(InputElementProperties))]
        [DefaultValue("")]
        public virtual string Events_OnEnter
        {
            get
            {
                return Node.Events_OnEnter;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Events_OnEnter"));
            }
        }

        #endregion 

        #region Events_OnKeyPress
        /// <summary>
        /// The attribute order differs from the other event properties, which has no effect, since
        /// the set of attributes is the same.
        /// </summary>
        [LocalizedDescription("Events_OnKeyPress_desc", typeof(InputElementProperties))]
        [LocalizedName("Events_OnKeyPress_txt", typeof(InputElementProperties))]
        [DefaultValue("")]
        [LocalizedCategory("Events")]
        public virtual string Events_OnKeyPress
        {
            get
            {
                return Node.Events_OnKeyPress;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Events_OnKeyPress"));
            }
        }
        #endregion

        #region Events_OnLeave

        [LocalizedName("Events_OnLeave_txt", typeof(InputElementProperties))]
        [LocalizedDescription("Events_OnLeave_desc", typeof(InputElementProperties))]
        [DefaultValue("")]
        [LocalizedCategory("Events")]
        public virtual string Events_OnLeave
        {
            get
            {
                return Node.Events_OnLeave;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Events_OnLeave"));
            }
        }

        #endregion
        #region Events_OnValidate

        /// <summary>
        /// As with the other handlers, the string is stored exactly as given; nothing here parses
        /// or checks it.
        /// </summary>
        [LocalizedDescription("Events_OnValidate_desc", typeof(InputElementProperties))]
        [LocalizedName("Events_OnValidate_txt", typeof(InputElementProperties))]
        [DefaultValue("")]
        [LocalizedCategory("Events")]
        public virtual string Events_OnValidate
        {
            get
            {
                return Node.Events_OnValidate;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Events_OnValidate"));
            }
        }

        #endregion

        #endregion

        #region ReadOnly

        /// <summary>
        /// Defaults to false and, like TabOrder, has no category attribute.
        /// </summary>
        [LocalizedDescription("ReadOnly_desc", typeof(InputElementProperties))]
        [LocalizedName("ReadOnly_txt", typeof(InputElementProperties))]
        [DefaultValue(false)]
        public virtual bool ReadOnly
        {
            get
            {
                return Node.ReadOnly;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "ReadOnly"));
            }
        }
        #endregion

        #region SetUserVariable

        /// <summary>
        /// SetUserVariable and SetProjectVariable pair with the inherited GetUserVariable and
        /// GetProjectVariable. AnnotationProperties overrides both set flags to hide them.
        /// </summary>
        [LocalizedName("SetUserVariable_txt", typeof(InputElementProperties))]
        [LocalizedDescription("SetUserVariable_desc", typeof(InputElementProperties))]
        [DefaultValue(false)]
        public virtual bool SetUserVariable
        {
            get
            {
                return Node.SetUserVariable;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "SetUserVariable"));
            }
        }
        #endregion

        #region SetProjectVariable

        [LocalizedDescription("SetProjectVariable_desc", typeof(InputElementProperties))]
        [LocalizedName("SetProjectVariable_txt", typeof(InputElementProperties))]
        [DefaultValue(false)]
        public virtual bool SetProjectVariable
        {
            get
            {
                return Node.SetProjectVariable;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "SetProjectVariable"));
            }
        }
        #endregion

        /// <summary>
        /// The node must implement IInputElement, because every accessor in this class reads it
        /// through the inherited Node cast.
        /// </summary>
        public InputElementProperties(INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }
    }
}
