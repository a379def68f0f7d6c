using System;
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Business.Services;
using System.Collections;
using Zenleza.OC.Design.Interview.Business.Nodes;
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Common.Controls.TreeView;
using Zenleza.OC.Design.Interview.Interface.Providers;

namespace Zenleza.OC.Design.Interview.Presentation
{
    /// <summary>
    /// Responsible for the building of the TreeView in the Interview Node Viewer
    /// as well as maintaining the mapping between <see cref="INode"/> and
    /// <see cref="InterviewTreeNode"/> objects.
    /// </summary>
    public class TreeViewBuilder
    {
        #region Fields (4)

        private ContextMenuStore _contextMenuStore;
        /// <summary>
        /// Keys use INode equality and hashing. Build overwrites an existing entry, so each model
        /// node maps to the last tree node built for it.
        /// </summary>
        private IDictionary _nodeMap = new Hashtable();
        private IServiceProvider serviceProvider; 
        private MultiSelectTreeView _tree;         

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewBuilder"/> class with the specified context-menu store and service provider
        /// </summary>
        /// <param name="_contextMenuStore">The context menu store.</param>
        /// <param name="serviceProvider">The service provider.</param>
        public TreeViewBuilder(ContextMenuStore _contextMenuStore, IServiceProvider serviceProvider)
        {
            this._contextMenuStore = _contextMenuStore;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// The tree control given here is what InterviewTreeNode.Update checks for cross-thread
        /// access. Without it, updates are never marshalled.
        /// </summary>
        public TreeViewBuilder(ContextMenuStore _contextMenuStore, IServiceProvider serviceProvider, MultiSelectTreeView usedForm) : this(_contextMenuStore, serviceProvider)
        {
            this._tree = usedForm;
        }

        #endregion Constructors

        #region Methods (7) 

        /// <summary>
        /// Builds the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="commandStack">The command stack.</param>
        /// <returns></returns>
        public InterviewTreeNode Build(INode node, CommandStack commandStack) 
        {     
            // Builds depth-first. Children are attached in model order, so the tree's child
            // indices match the model's, which the node move handlers rely on.
            InterviewTreeNode treeNode = CreateNode(node, commandStack);                

            // Now create the map.
            _AddMapping(node, treeNode);
            foreach (INode subNode in node.Children)
            {
                InterviewTreeNode subTreeNode = Build(subNode, commandStack);

                // Now create the map.
                _AddMapping(subNode, subTreeNode);
                treeNode.Nodes.Add(subTreeNode);
            }

            return treeNode;
        }

        /// <summary>
        /// Creates the node.
        /// </summary>
        /// <param name="node">The interview node.</param>
        /// <param name="commandStack">The command stack</param>
        /// <returns>The <see cref="InterviewTreeNode"/> object.</returns>
        protected InterviewTreeNode CreateNode(INode node, CommandStack commandStack)
        {
            return new InterviewTreeNode(_contextMenuStore.GetContextMenu(node), node, commandStack, this, serviceProvider);
        }

        /// <summary>
        /// Helper method to add an interview node to a <see cref="Hashtable"/> object.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="treeNode">The tree node</param>
        private void _AddMapping(INode node, TreeNode treeNode)
        {
            _nodeMap[node] = treeNode;
        }

        /// <summary>
        /// Removes the node from the list and map.
        /// </summary>
        /// <param name="node">The interview node.</param>
        public void RemoveNode(INode node)
        {
            // Removing a node that is not in the map does nothing.
            _nodeMap.Remove(node);
        }

        /// <summary>
        /// Attempts to find the <see cref="TreeNode"/> corresponding the specified <see cref="INode"/> object.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The corresponding <see cref="TreeNode"/> object if found, otherwise null.</returns>
        public TreeNode FindNode(INode node)
        {
            // Returns null for a node that was never built or has been removed.
            return (TreeNode)_nodeMap[node];
        }

        internal MultiSelectTreeView GetTreeViewControl()
        {
            return _tree;
        }

        private void AttachDisplayProperties(INode node, CommandStack commandStack)
        {
            IExtenderPropertiesProvider extenderProvider = (IExtenderPropertiesProvider)serviceProvider.GetService(typeof(IExtenderPropertiesProvider));

            // Property objects are attached only when a command stack exists. Without one,
            // node.PropertyObject and layout element extender properties are left as they are.
            if (commandStack != null)
            {
                node.PropertyObject = extenderProvider.GetExtenderProperties(node, commandStack);
            }            
            ILayoutable layout = node as ILayoutable;
            if (layout != null && commandStack!=null)
            {
                foreach (ILayoutElement element in layout.GetLayoutElements())
                {
                    ILayoutExtenderElement layoutExtenderElement = element as ILayoutExtenderElement;
                    
                    if (layoutExtenderElement != null)
                    {
                        layoutExtenderElement.ExtenderProperties = extenderProvider.GetExtenderProperties(layoutExtenderElement, commandStack);                        
                    }
                }
            }  
        }

        #endregion Methods 

    }
}
