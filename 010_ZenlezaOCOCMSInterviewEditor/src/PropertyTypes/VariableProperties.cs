/*
 * Presents a variable node's settings as editable property-grid entries, with captions,
 * descriptions and categories resolved through localization attributes. Each getter reads the
 * current value straight from the node. Most setters hand the new value to the inherited
 * _ExecuteCommand as a command object rather than writing the node directly. Description and Text
 * defer to the base class. Node casts the inherited _node to IVariableElement, and several members
 * cast again to IInputElement, so the node must implement both interfaces or those members throw
 * InvalidCastException.
 */
using System.ComponentModel;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public class VariableProperties : ElementProperties
    {
        /// <summary>
        /// Keeps no state of its own; the node and command stack are forwarded unchanged to the
        /// base class.
        /// </summary>
        public VariableProperties(INode node, CommandStack commandStack)
          : base(node, commandStack)
        {
        }

        [LocalizedCategory("Rules")]
        [LocalizedName("ComputedField_txt", typeof(ElementProperties))]
        [LocalizedDescription("ComputedField_desc", typeof(ElementProperties))]
        [Editor(typeof(ExpressionUiTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(ExpressionTypeConverter))]
        public string ComputedField
        {
            get
            {
                return ((IInputElement)Node).ComputedField;
            }
            set
            {
                // The generic command names its target by the string "ComputedField", so renaming
                // the node member without updating this string would break the assignment.
                _ExecuteCommand(new SetValueCommand(Node, value, "ComputedField"));
            }
        }

        [LocalizedName("VariableName_txt", typeof(VariableProperties))]
        [LocalizedDescription("VariableName_desc", typeof(VariableProperties))]
        [DefaultValue("")]
        public virtual string VariableName
        {
            get
            {
                // Surrounding whitespace is removed on read and null passes through as null, so a
                // stored "  age " is shown as "age".
                return ((IInputElement)Node).VariableName == null ? ((IInputElement)Node).VariableName : ((IInputElement)Node).VariableName.Trim();
            }
            set
            {
                // Uses a dedicated SetVariableNameCommand rather than the generic SetValueCommand,
                // and trims first so the stored name matches what the getter shows, while null
                // stays null.
                _ExecuteCommand(new SetVariableNameCommand((IInputElement)Node, value == null ? value : value.Trim()));
            }
        }

        [LocalizedName("DefaultValue_txt", typeof(VariableProperties))]
        [LocalizedDescription("DefaultValue_desc", typeof(VariableProperties))]
        [DefaultValue("")]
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

        [LocalizedCategory("BasicData")]
        [LocalizedName("VariableType_txt", typeof(VariableProperties))]
        [LocalizedDescription("VariableType_desc", typeof(VariableProperties))]
        [DefaultValue(VariableTypeChoices.Text)]
        public VariableTypeChoices VariableType
        {
            get { return Node.Type; }
            set
            {
                // The target member is named "Type", not "VariableType", and it is the value the
                // getter reads back.
                _ExecuteCommand(new SetValueCommand(Node, value, "Type"));
            }
        }


        /// <summary>
        /// Hidden from the grid; both accessors simply forward to the base implementation.
        /// </summary>
        [Browsable(false)]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

        [LocalizedCategory("BasicData")]
        [LocalizedName("Text_txt", typeof(VariableProperties))]
        [LocalizedDescription("Text_desc", typeof(VariableProperties))]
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

        [LocalizedCategory("BasicData")]
        [LocalizedName("Private_txt", typeof(VariableProperties))]
        [LocalizedDescription("Private_desc", typeof(VariableProperties))]
        public bool Private
        {
            get
            {
                return Node.Private;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Private"));
            }
        }

        /// <summary>
        /// The caption and description for this and the next three flags come from
        /// InputElementProperties resources, not this class's.
        /// </summary>
        [LocalizedName("SetProjectVariable_txt", typeof(InputElementProperties))]
        [LocalizedDescription("SetProjectVariable_desc", typeof(InputElementProperties))]
        [DefaultValue(false)]
        public bool SetProjectVariable
        {
            get { return ((IInputElement)Node).SetProjectVariable; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "SetProjectVariable")); }
        }

        [LocalizedDescription("GetProjectVariable_desc", typeof(InputElementProperties))]
        [LocalizedName("GetProjectVariable_txt", typeof(InputElementProperties))]
        [DefaultValue(false)]
        public bool GetProjectVariable
        {
            get { return ((IInputElement)Node).GetProjectVariable; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "GetProjectVariable")); }
        }

        [LocalizedDescription("GetUserVariable_desc", typeof(InputElementProperties))]
        [LocalizedName("GetUserVariable_txt", typeof(InputElementProperties))]
        [DefaultValue(false)]
        public bool GetUserVariable
        {
            get { return ((IInputElement)Node).GetUserVariable; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "GetUserVariable")); }
        }

        [LocalizedDescription("SetUserVariable_desc", typeof(InputElementProperties))]
        [LocalizedName("SetUserVariable_txt", typeof(InputElementProperties))]
        [DefaultValue(false)]
        public bool SetUserVariable
        {
            get { return ((IInputElement)Node).SetUserVariable; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "SetUserVariable")); }
        }


        /// <summary>
        /// Hidden from the grid so the raw node is never shown as an editable entry.
        /// </summary>
        [Browsable(false)]
        public IVariableElement Node
        {
            get { return (IVariableElement)_node; }
        }
    }
}
