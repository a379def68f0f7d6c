/*
 * Wraps an annotation node for the property grid. It sits on top of InputElementProperties, which
 * in turn builds on UsesVariableProperties, UsesExpressionProperties and ElementProperties. Most
 * members here override an inherited property, call only the base accessors and add
 * Browsable(false), which removes the row from the grid but leaves the value and its setter
 * working. As a result an annotation shows no text, event, label style, description style or
 * variable-writing rows. DefaultValue, Required and the two Get*Variable flags read the node
 * through the IAnnotationElement view and record each change as a SetValueCommand via
 * _ExecuteCommand.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    class AnnotationProperties : InputElementProperties
    {
        #region text
        /// <summary>
        /// Hidden from the grid, but the value still reads and writes through base.Text. The
        /// annotation keeps its text, and the user just cannot edit it from this row.
        /// </summary>
        [Browsable(false)]
        [LocalizedName("Text_txt", typeof(AnnotationProperties))]
        [LocalizedDescription("Text_desc", typeof(AnnotationProperties))]
        [LocalizedCategory("BasicData")]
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
        #region defaultvalue

		/// <summary>
		/// Also hidden, yet it is marked DefaultValue(""), so the grid treats an empty string as
		/// unchanged. The getter reads straight from the annotation node. The setter names
		/// "DefaultValue" in its SetValueCommand, the same node property the getter reads.
		/// </summary>
		[DefaultValue("")]
		[Browsable(false)]
        [LocalizedName("DefaultValue_txt", typeof(TextInputElementProperties))]
        [LocalizedDescription("DefaultValue_desc", typeof(TextInputElementProperties))]
        [Editor(typeof(ModalLongStringTypeEditor), typeof(UITypeEditor))]
        public virtual string DefaultValue
        {
            get
            {
                return Node.DefaultValue;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "DefaultValue"));
            }
        }
        #endregion

        #region Events

        #region Events_OnChange
        /// <summary>
        /// Each of the six event overrides below only adds Browsable(false). Their values stay
        /// reachable in code through the base accessors, which read the node and write it through a
        /// SetValueCommand.
        /// </summary>
        [Browsable(false)]
        public override string Events_OnChange
        {
            get
            {
                return base.Events_OnChange;
            }
            set
            {
                base.Events_OnChange = value;
            }
        }

        #endregion

        #region Events_OnClick
        [Browsable(false)]
        public override string Events_OnClick
        {
            get
            {
                return base.Events_OnClick;
            }
            set
            {
                base.Events_OnClick = value;
            }
        }

        #endregion

        #region Events_OnEnter
        [Browsable(false)]
        public override string Events_OnEnter
        {
            get
            {
                return base.Events_OnEnter;
            }
            set
            {
                base.Events_OnEnter = value;
            }
        }

        #endregion

        #region Events_OnKeyPress
        /// <summary>
        /// Without the Browsable(false) here, the key-press row would come back, since the base
        /// declaration is browsable and sits in the Events category.
        /// </summary>
        [Browsable(false)]
        public override string Events_OnKeyPress
        {
            get
            {
                return base.Events_OnKeyPress;
            }
            set
            {
                base.Events_OnKeyPress = value;
            }
        }

        #endregion

        #region Events_OnLeave
        [Browsable(false)]
        public override string Events_OnLeave
        {
            get
            {
                return base.Events_OnLeave;
            }
            set
            {
                base.Events_OnLeave = value;
            }
        }

        #endregion

        #region Events_OnValidate
        [Browsable(false)]
        public override string Events_OnValidate
        {
            get
            {
                return base.Events_OnValidate;
            }
            set
            {
                base.Events_OnValidate = value;
            }
        }
        #endregion

        #endregion

        #region style

        /// <summary>
        /// Hides the label and description style rows for annotations. Values still pass through to
        /// the base setters, which record a SetValueCommand.
        /// </summary>
        [Browsable(false)]
        public override string LabelStyles
        {
            get
            {
                return base.LabelStyles;
            }
            set
            {
                base.LabelStyles = value;
            }
        }

        [Browsable(false)]
        public override string DescriptionStyles
        {
            get
            {
                return base.DescriptionStyles;
            }
            set
            {
                base.DescriptionStyles = value;
            }
        }

        #endregion

        #region required

        /// <summary>
        /// It has no category, so it goes to the grid's default category. RequiredChoices.NotRequired is
        /// shown unbolded and is what Reset restores.
        /// </summary>
        [DefaultValue(RequiredChoices.NotRequired)]
        [LocalizedName("Required_txt", typeof(TextInputElementProperties))]
        [LocalizedDescription("Required_desc", typeof(TextInputElementProperties))]
        public RequiredChoices Required
        {
            get
            {
                return Node.Required;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Required"));
            }
        }
        #endregion
        /// <summary>
        /// Hides the inherited Node with an IAnnotationElement view of the same _node. The cast
        /// throws InvalidCastException if the wrapped node is not an annotation element. Because
        /// this is new rather than override, base-class members keep using their own Node type.
        /// </summary>
        [Browsable(false)]
        public new IAnnotationElement Node
        {
            get
            {
                return (IAnnotationElement)_node;
            }
        }
        #region Set/Get Variable

        #region SetUserVariable
        [Browsable(false)]
        public override bool SetUserVariable
        {
            get
            {
                return base.SetUserVariable;
            }
            set
            {
                base.SetUserVariable = value;
            }
        }

        #endregion

        #region SetProjectVariable
        [Browsable(false)]
        public override bool SetProjectVariable
        {
            get
            {
                return base.SetProjectVariable;
            }
            set
            {
                base.SetProjectVariable = value;
            }
        }

        #endregion

        #region GetProjectVariable

        /// <summary>
        /// Declared with new, not override, so a caller holding a UsesVariableProperties reference
        /// reaches the base virtual property instead. Both versions read and command-write the same
        /// node flag through different interface views, so only the grid attributes differ.
        /// </summary>
        [LocalizedName("GetProjectVariable_txt", typeof(InputElementProperties))]
        [LocalizedDescription("GetProjectVariable_desc", typeof(InputElementProperties))]
        [DefaultValue(false)]
        [Browsable(false)]
        public new bool GetProjectVariable
        {
            get
            {
                return Node.GetProjectVariable;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "GetProjectVariable"));
            }
        }

        #endregion

        #region GetUserVariable

        /// <summary>
        /// Uses the same hiding pattern as GetProjectVariable, here for the user-variable flag.
        /// </summary>
        [Browsable(false)]        
        [LocalizedName("GetUserVariable_txt", typeof(InputElementProperties))]
        [LocalizedDescription("GetUserVariable_desc", typeof(InputElementProperties))]
        [DefaultValue(false)]
        public new bool GetUserVariable
        {
            get
            {
                return Node.GetUserVariable;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "GetUserVariable"));
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Passes the node and command stack up unchanged. The node must implement
        /// IAnnotationElement, or Node and every accessor that uses it will fail on first access.
        /// </summary>
        public AnnotationProperties(Design.Interview.Business.Nodes.INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }
    }
}
