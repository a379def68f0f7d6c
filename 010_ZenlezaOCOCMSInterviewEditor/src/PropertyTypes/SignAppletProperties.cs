/*
 * Exposes a sign applet element's settings to a property grid. Each property reads its value
 * straight from the wrapped node. Each setter does not assign the node; it passes a
 * SetValueCommand, which names the node property by string, to the inherited _ExecuteCommand.
 * Attributes decide how the grid shows each entry: localized names and descriptions are looked up
 * by key against this class, most variable-name settings are grouped under the Dynamic category,
 * and Text, Description and Node are hidden. The typed Node view casts the base class's _node, so
 * the wrapper works only with a node that implements ISignAppletElement.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// Adds no state of its own; every value lives on the node, reached through the inherited _node
    /// and changed through the inherited _ExecuteCommand.
    /// </summary>
    public class SignAppletProperties : UsesExpressionProperties
    {
        /// <summary>
        /// The node is typed only as INode here, so a node of the wrong kind is accepted at
        /// construction and fails only when Node is first read.
        /// </summary>
        public SignAppletProperties(INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }

        /// <summary>
        /// Overridden only to re-declare attributes: the grid hides Text, while reads and writes
        /// still pass unchanged to the base implementation.
        /// </summary>
        [LocalizedDescription("Text_desc", typeof(SignAppletProperties))]
        [LocalizedCategory("BasicData")]
        [Browsable(false)]
        [LocalizedName("Text_txt", typeof(SignAppletProperties))]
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

        /// <summary>
        /// Hidden from the grid the same way, while the value is still read and written through the
        /// base class.
        /// </summary>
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
        /// A DefaultValue of the empty string lets the grid show an empty name as unmodified and
        /// offer a reset to it; any other value is shown as changed.
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("Dynamic")]
        [LocalizedName("ReceiptIdVariableName_txt", typeof(SignAppletProperties))]
        [LocalizedDescription("ReceiptIdVariableName_desc", typeof(SignAppletProperties))]
        public string ReceiptIdVariableName
        {
            get { return Node.ReceiptIdVariableName; }
            set 
            {
                // The third argument names the node property by string, so renaming that property
                // without changing this text leaves the two out of step; every setter below
                // follows the same pattern.
                _ExecuteCommand(new SetValueCommand(Node, value, "ReceiptIdVariableName"));
            }
        }
        [DefaultValue("")]
        [LocalizedCategory("Dynamic")]
        [LocalizedName("CollectionIDVariableName_txt", typeof(SignAppletProperties))]
        [LocalizedDescription("CollectionIDVariableName_desc", typeof(SignAppletProperties))]
        public string CollectionIDVariableName
        {
            get { return Node.CollectionIDVariableName; }
            set 
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "CollectionIDVariableName"));
            }
        }
        
        /// <summary>
        /// Unlike most of the variable-name settings, this property and OIOXMLExportName carry no
        /// category attribute, so the grid places them outside the Dynamic group.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("SignExportName_desc", typeof(SignAppletProperties))]
        [LocalizedName("SignExportName_txt", typeof(SignAppletProperties))]
        public string SignExportName
        {
            get { return Node.SignExportName; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "SignExportName"));
            }
        }
        [LocalizedDescription("AppletTypeVariableName_desc", typeof(SignAppletProperties))]
        [DefaultValue("")]
        [LocalizedName("AppletTypeVariableName_txt", typeof(SignAppletProperties))]
        [LocalizedCategory("Dynamic")]
        public string AppletTypeVariableName
        {
            get { return Node.AppletTypeVariableName; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "AppletTypeVariableName"));
            }
        }
        [LocalizedCategory("Dynamic")]
        [DefaultValue("")]
        [LocalizedName("TransactionIdVariableName_txt", typeof(SignAppletProperties))]
        [LocalizedDescription("TransactionIdVariableName_desc", typeof(SignAppletProperties))]
        public string TransactionIdVariableName
        {
            get { return Node.TransactionIdVariableName; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "TransactionIdVariableName"));
            }
        }
        [LocalizedCategory("Dynamic")]
        [LocalizedName("SignIdVariableName_txt", typeof(SignAppletProperties))]
        [DefaultValue("")]
        [LocalizedDescription("SignIdVariableName_desc", typeof(SignAppletProperties))]
        public string SignIdVariableName
        {
            get { return Node.SignIdVariableName; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "SignIdVariableName"));
            }
        }

        [DefaultValue("")]
        [LocalizedCategory("Dynamic")]
        [LocalizedName("CommandVariableName_txt", typeof(SignAppletProperties))]
        [LocalizedDescription("CommandVariableName_desc", typeof(SignAppletProperties))]
        public string CommandVariableName
        {
            get { return Node.CommandVariableName; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "CommandVariableName"));
            }
        }
        [LocalizedName("OIOXMLExportName_txt", typeof(SignAppletProperties))]
        [LocalizedDescription("OIOXMLExportName_desc", typeof(SignAppletProperties))]
        [DefaultValue("")]
        public string OIOXMLExportName
        {
            get { return Node.OIOXMLExportName; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "OIOXMLExportName"));
            }
        }
        [LocalizedName("SigningValidationIdVariableName_txt", typeof(SignAppletProperties))]
        [LocalizedCategory("Dynamic")]
        [LocalizedDescription("SigningValidationIdVariableName_desc", typeof(SignAppletProperties))]
        [DefaultValue("")]
        public string SigningValidationIdVariableName
        {
            get { return Node.SigningValidationIdVariableName; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "SigningValidationIdVariableName"));
            }
        }
        [LocalizedName("OIOXMLExportNameVariableName_txt", typeof(SignAppletProperties))]
        [LocalizedCategory("Dynamic")]
        [DefaultValue("")]
        [LocalizedDescription("OIOXMLExportNameVariableName_desc", typeof(SignAppletProperties))]
        public string OIOXMLExportNameVariableName
        {
            get { return Node.OIOXMLExportNameVariableName; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "OIOXMLExportNameVariableName"));
            }
        }
        [LocalizedName("SignExportNameVariableName_txt", typeof(SignAppletProperties))]
        [LocalizedDescription("SignExportNameVariableName_desc", typeof(SignAppletProperties))]
        [LocalizedCategory("Dynamic")]
        [DefaultValue("")]
        public string SignExportNameVariableName
        {
            get { return Node.SignExportNameVariableName; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "SignExportNameVariableName"));
            }
        }

        /// <summary>
        /// Hidden so the grid does not list the element itself as an editable entry.
        /// </summary>
        [Browsable(false)]
        public ISignAppletElement Node
        {
            // Casts on every read, and every getter and setter above reaches the node through
            // here; if _node does not implement ISignAppletElement, the cast throws
            // InvalidCastException.
            get { return (ISignAppletElement)_node; }
        }
    }
}
