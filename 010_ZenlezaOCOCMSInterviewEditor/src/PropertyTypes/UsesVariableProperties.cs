/*
 * Adds the variable name and the two variable-reading flags to element wrappers. It also narrows
 * Node to IInputElement for these members and for subclasses that do not declare their own Node.
 * The variable name is trimmed on both read and write. Changes to it go through
 * SetVariableNameCommand rather than the general SetValueCommand that the flags use.
 */
using System.ComponentModel;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public class UsesVariableProperties : UsesExpressionProperties
    {
        #region variablename

        [DefaultValue("")]
        [LocalizedName("VariableName_txt", typeof(InputElementProperties))]
        [LocalizedDescription("VariableName_desc", typeof(InputElementProperties))]
        [Editor(typeof(DropDownLongStringTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string VariableName
        {
            get
            {
                // A null value is returned as null; any other value comes back trimmed. For
                // example, "  total " stored on the node is shown as "total".
                return Node.VariableName==null ? Node.VariableName : Node.VariableName.Trim();
            }
            set
            {
                // Trims before building the command, so " total " is stored as "total". A null
                // value reaches SetVariableNameCommand unchanged.
                _ExecuteCommand(new SetVariableNameCommand(Node, value != null ? value.Trim() : value));                
            }
        }
        #endregion

        #region get Variables

        #region Get Project Variable

        [LocalizedName("GetProjectVariable_txt", typeof(InputElementProperties))]
        [LocalizedDescription("GetProjectVariable_desc", typeof(InputElementProperties))]
        [DefaultValue(false)]
        public virtual bool GetProjectVariable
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

        #region Get User Variable

        [DefaultValue(false)]
        [LocalizedDescription("GetUserVariable_desc", typeof(InputElementProperties))]
        [LocalizedName("GetUserVariable_txt", typeof(InputElementProperties))]
        public virtual bool GetUserVariable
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
        /// Throws InvalidCastException on access if the node is not an IInputElement.
        /// InputElementProperties declares no Node of its own and reads the node through this view.
        /// </summary>
        [Browsable(false)]
        public new IInputElement Node
        {
            get
            {
                return (IInputElement)_node;
            }
        }
        public UsesVariableProperties(Design.Interview.Business.Nodes.INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }
    }
}
