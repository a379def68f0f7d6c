using Zenleza.OC.Design.Interview.Business.Formdata.UITypeEditors;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;

namespace Zenleza.OC.OCMS.InterviewEditor.UITypeEditors
{
    /// <summary>
    /// Option type editor that listing all available option types as a child of 
    /// question element .
    /// </summary>
    public class ChildOptionSelector : NodeSelector
    {
        /// <summary>
        /// Provide a list of traversible nodes for the given node structure
        /// </summary>
        /// <param name="value">Text shown in the drop down when no item selected</param>
        /// <param name="seed">Root of node structure to collect from</param>
        /// <returns>Array of nodes that can be traversed</returns>
        protected override object[] GetNodes(INode value, INode seed)
        {
            // Only the seed's direct children are scanned, not deeper descendants, so options
            // nested below another child never appear. A null seed fails here.
            NodeCollection children = seed.Children;
            System.Collections.ArrayList optionChildren = new System.Collections.ArrayList();
            foreach (INode child in children)
            {
                // Non-option children such as other element types are filtered out; the order of
                // the remaining options follows the child collection.
                if (child is IOption)
                {
                    optionChildren.Add(child);
                }
            }

            // The array is typed object[] because NodeSelector expects it, and an empty array is
            // returned when the seed has no option children.
            return (object[])optionChildren.ToArray(typeof(object));
        }

        /// <summary>
        /// Display value when no node is selected
        /// </summary>
        /// <returns>Display value when no node is selected</returns>
        protected override string GetNullText()
        {
            return "no default value";
        }
      
    }
}
