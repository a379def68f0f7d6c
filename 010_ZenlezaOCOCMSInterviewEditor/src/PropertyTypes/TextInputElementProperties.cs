/*
 * Shared base for text-style input elements in the property grid. It adds a DefaultValue, edited
 * in a modal long-string editor, and a Required choice that defaults to NotRequired. Both setters
 * hand a SetValueCommand naming the property to _ExecuteCommand instead of assigning the node.
 * Both getters read through Node, which casts the inherited _node to ITextInputElement.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// TextInputElementProperties
    /// </summary>
    public abstract class TextInputElementProperties : InputElementProperties
    {
        public TextInputElementProperties(INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }

        /// <summary>
        /// Gets or sets the default value for the predefined item.
        /// </summary>
        /// <value>The default value.</value>
        [LocalizedDescription("DefaultValue_desc", typeof(TextInputElementProperties)),
        LocalizedName("DefaultValue_txt", typeof(TextInputElementProperties)),
        Editor(typeof(ModalLongStringTypeEditor), typeof(UITypeEditor)), DefaultValue("")]
        public virtual String DefaultValue
        {
            // Virtual so that subclasses can hide or redirect it. Any value other than the
            // empty-string default shows in bold, and Reset sets it back through this setter.
            get
            {
                return Node.DefaultValue;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "DefaultValue"));
            }
        }

       /// <summary>
       /// Gets or sets the required value.
       /// </summary>
       /// <value>The required value.</value>
        [LocalizedName("Required_txt", typeof(TextInputElementProperties)),
        LocalizedDescription("Required_desc", typeof(TextInputElementProperties)), DefaultValue(RequiredChoices.NotRequired)]
        public RequiredChoices Required
        {
            get
            {
                return Node.Required;
            }
            // A value other than NotRequired shows in bold, and Reset restores NotRequired through
            // this setter.
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Required"));
            }
        }

        /// <summary>
        /// Gets the node reference.
        /// </summary>
        [Browsable(false)]
        public ITextInputElement Node
        {
            // The cast happens on each read, so a node of another type fails with
            // InvalidCastException only when a member first uses Node.
            get
            {
                return (ITextInputElement)this._node;
            }
        }
    }
}
