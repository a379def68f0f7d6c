/*
 * Common base for element and option property wrappers. It gives them an IElementOptionParent view
 * of the node and a hidden pass-through for StylesImplementation.
 */
using System.ComponentModel;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public abstract class ElementAndOptionProperties : AbstractNodeProperties
    {
        [Browsable(false)]
        public string StylesImplementation
        {
            get
            {
                return Node.StylesImplementation;
            }
            set
            {
                // Written directly to the node rather than through _ExecuteCommand, so this change
                // is not recorded as a SetValueCommand.
                Node.StylesImplementation = value;
            }
        }
        public ElementAndOptionProperties(Design.Interview.Business.Nodes.INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }
      
        [Browsable(false)]
        public new IElementOptionParent Node
        {
            get
            {
                return (IElementOptionParent) _node;
            }
        }
    }
}
