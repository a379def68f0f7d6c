using Zenleza.OC.Design.Interview.Business.Formdata.UITypeEditors;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.OCMS.InterviewEditor.UITypeEditors
{
    /// <summary>
    /// Displays a selector for nodes that support the IPickerTarget interface.
    /// </summary>
    public class PickerTargetSelector : NodeSelector
    {
        /// <summary>
        /// Provide a list of traversible nodes for the given node structure
        /// </summary>
        /// <param name="value">Text shown in the drop down when no item selected</param>
        /// <param name="seed">Root of node structure to collect from</param>
        /// <returns>Array of nodes that can be traversed</returns>
        protected override object[] GetNodes(INode value, INode seed)
        {
            // Candidates are text boxes on the seed's page; the seed is excluded so a picker
            // cannot target itself. A seed outside any page fails on the cast result.
            System.Collections.Generic.IEnumerable<INode> descendants = ((INode)seed.FindContainingPage()).GetDescendants();
            System.Collections.ArrayList pickerTargets = new System.Collections.ArrayList();
            foreach (INode node in descendants)
            {
                if (node is ITextBoxElement)
                {
                    if (node != seed)
                        pickerTargets.Add(node);
                }
            }
            return (object[])pickerTargets.ToArray(typeof(object));
        }

        /// <summary>
        /// Display value when no node is selected
        /// </summary>
        /// <returns>Display value when no node is selected</returns>
        protected override string GetNullText()
        {
            return "None";
        }

    }
}
