/*
 * Fills the drop-down of NodeSelector with data items. The base class builds and shows the list,
 * and this subclass only changes which nodes go into it and the text of the empty entry.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using System.Collections;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;

namespace Zenleza.OC.Design.Interview.Business.Formdata.UITypeEditors
{
    /// <summary>
    /// The editor used in the ListBox to display datum's for multicond, nav, etc...
    /// </summary>
    public class DataItemSelector : NodeSelector
    {
        #region NodeSelector Members
        protected override object[] GetNodes(INode value, INode seed)
        {
            if (seed == null)
                throw new ArgumentNullException("seed");

            // Filter on interface (page)            
            ArrayList al = new ArrayList();
            // The search covers every descendant of the seed's page. With no containing page, the
            // result is an empty array.
            IPage page = seed.FindContainingPage();
            if (page != null)
            {
                IEnumerable<INode> nodes = ((INode)page).GetDescendants();
                foreach (INode node in nodes)
                {
                    // This check runs before the input-element branch, so a dynamic drop-down that
                    // is also an input element is still left out when it is the seed itself.
                    if (node is Interface.Nodes.Interview.Elements.IDynamicDropDownElement)
                    {
                        if (seed.UniqueID != node.UniqueID)
                            al.Add(node);
                    }
                    else if (node is Interface.Nodes.Interview.Elements.IInputElement)
                    {
                        al.Add(node);
                    }
                }
            }
            return (object[])al.ToArray(typeof(object));
        }

        protected override string GetNullText()
        {
            return "(none)";
        }
        #endregion
    }
}
