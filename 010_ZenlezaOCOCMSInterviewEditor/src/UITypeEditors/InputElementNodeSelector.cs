using System;
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Business.Formdata.UITypeEditors;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.OCMS.InterviewEditor.UITypeEditors
{
    /// <summary>
    /// A selector of nodes that implement <see cref="IInputElement"/>.
    /// </summary>
    public class InputElementNodeSelector : NodeSelector
    {
        /// <summary>
        /// Provide a filtered list of traversible nodes for the given node structure
        /// </summary>
        /// <param name="value">Text shown in the drop down when no item selected</param>
        /// <param name="seed">Root of node structure to collect from</param>
        /// <returns>
        /// Array of nodes that can be traversed that are an <see cref="IInputElement"/>
        /// </returns>
        protected override object[] GetNodes(INode value, INode seed)
        {
            // Unlike the other selectors, a null seed is reported explicitly instead of failing on
            // the first member access.
            if (seed == null)
            {
                throw new ArgumentNullException("seed");
            }

            System.Collections.ArrayList list = new System.Collections.ArrayList();
            var page = seed.FindContainingPage();
            // When the seed lies on no page the list stays empty, so the drop-down offers only the
            // null entry.
            if (page != null)
            {
                IEnumerable<INode> d = ((INode)page).GetDescendants();
                foreach (INode node in d)
                {
                    // All input elements on the seed's page are offered, at any depth, including
                    // the seed itself if it is one.
                    if (node is IInputElement)
                    {
                        list.Add(node);
                    }
                }
            }
            return (object[])list.ToArray(typeof(object));
        }
    }
}
