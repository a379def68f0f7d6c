/*
 * Adds a DefaultOption row holding an IOption taken from the node. The row is edited with
 * ChildOptionSelector and displayed through NodeTypeConverter. The class also narrows Node to
 * ISymbolicInputElement, so the accessors can reach DefaultOption on the node.
 */
using System.ComponentModel;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Formdata.TypeConverters;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    
    public abstract class SymbolicInputElementProperties : InputElementProperties
    {
       #region default option

        [LocalizedName("DefaultOption_txt", typeof(SymbolicInputElementProperties))]
        [LocalizedDescription("DefaultOption_desc", typeof(SymbolicInputElementProperties))]
        [TypeConverter(typeof(NodeTypeConverter))]
        [Editor(typeof(ChildOptionSelector), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IOption DefaultOption
        {
            get
            {
                return Node.DefaultOption;
            }
            set
            {
                // Passes the selected IOption object itself to the command, not an identifier. A
                // null value also reaches the command unchanged.
                _ExecuteCommand(new SetValueCommand(Node, value, "DefaultOption"));
            }
        }
        #endregion
        /// <summary>
        /// Throws InvalidCastException on access if the node is not an ISymbolicInputElement.
        /// </summary>
        [Browsable(false)]
        public new ISymbolicInputElement Node
        {
            get
            {
                return (ISymbolicInputElement)_node;
            }
        }
        public SymbolicInputElementProperties(INode node, CommandStack commandStack) : base(node, commandStack)
        {
        }
    }
}
