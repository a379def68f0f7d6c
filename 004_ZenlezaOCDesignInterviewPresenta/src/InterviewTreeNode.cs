using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Layout;
using System.Diagnostics;
using Zenleza.OC.Design.Common;
using System.ComponentModel;
using Zenleza.OC.Design.Common.Icons;
using System.Reflection;
using Zenleza.OC.Design.Common.Controls.TreeView;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Interface.Providers;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Presentation.Services;

namespace Zenleza.OC.Design.Interview.Presentation
{
    /// <summary>
    /// Represents the node that is used in the TreeView control (<see cref="TreeViewBuilder"/>) in the Interview Node viewer.
    /// Displays a <see cref="INode"/> object.
    /// </summary>
    public sealed class InterviewTreeNode : TreeNode
    {
        #region Fields (4)

        /// <summary>
        /// Null when the tree is built for the picker dialog. It is passed unchanged to child nodes
        /// and to the extender properties provider.
        /// </summary>
        private readonly CommandStack commandStack;
        private readonly IServiceProvider serviceProvider;
        private readonly TreeViewBuilder treeViewBuilder;
        /// <summary>
        /// Read once at construction; a later change to the setting does not affect nodes that
        /// already exist.
        /// </summary>
        private readonly bool usePageIds;

        #endregion Fields

        #region Delegates and Events (2)

        // Delegates (2) 

        private delegate void SetIndexDelegate(int number);
        /// <summary>
        /// isAppend adds the text to the current Text instead of replacing it. This lets a page
        /// label be built in two marshalled calls.
        /// </summary>
        private delegate void SetTextdelegate(string inputText,bool isAppend);

        #endregion Delegates and Events

        /// <summary>
        /// Initializes a new instance of the <see cref="InterviewTreeNode"/> class with the specified context menu, interview node, command stack, tree view builder and service provider.
        /// </summary>
        /// <param name="contextMenu">The context menu.</param>
        /// <param name="node">The interview node.</param>
        /// <param name="commandStack">The command stack.</param>
        /// <param name="treeViewBuilder">Tree view builder.</param>
        /// <param name="serviceProvider">The service provider.</param>
        public InterviewTreeNode(ContextMenuStrip contextMenu, INode node, CommandStack commandStack, TreeViewBuilder treeViewBuilder, IServiceProvider serviceProvider)
        {
            ContextMenuStrip = contextMenu;            

            // serviceProvider must not be null here, because GetService is called on it directly.
            ISettingsProviderService settingsService = (ISettingsProviderService)serviceProvider.GetService(typeof(ISettingsProviderService));
            
            // Falls back to false both when the settings service is absent and when the key is
            // missing.
            if (settingsService != null && settingsService.Contains("usePageIds"))
            {
                usePageIds = settingsService.GetBooleanValue("usePageIds");
            }
            else
            {
                usePageIds = false;
            }

            if (Node != null)
            {
                Node.Children.NodeRemoved -= new EventHandler<NodeRemovedEventArgs>(OnInterviewNodeDeleted);
                Node.Changed -= new EventHandler(OnInterviewNodeChanged);
                Node.Children.NodeAdded -= new EventHandler<NodeEventArgs>(OnInterviewNodeAdded);
                Node.Children.NodeMoved -= new NodeMovedEventHandler(OnInterviewNodeMoved);
                Node.Children.RangeMoved -= new NodeRangeMovedEventHandler(OnRangeMoved);
                Node.IconNameChanged -= new EventHandler(OnIconNameChanged);
            }

            // Tag must be set before subscribing and before Update, because Node, Update and
            // GetImageIndex all read the model node from Tag.
            Tag = node;
            this.commandStack = commandStack;
            this.treeViewBuilder = treeViewBuilder;
            this.serviceProvider = serviceProvider;

            // Listen for deletions and attach to the node so I know when to delete myself.
            node.Children.NodeRemoved += OnInterviewNodeDeleted;
            node.Changed += OnInterviewNodeChanged;
            node.Children.NodeAdded += OnInterviewNodeAdded;
            node.Children.NodeMoved += OnInterviewNodeMoved;
            node.Children.RangeMoved += OnRangeMoved;
            node.IconNameChanged += OnIconNameChanged;

            // Sets the initial text and icon. Without this call the node shows nothing until the
            // model raises Changed.
            Update();
        }

        #region Methods

        /// <summary>
        /// Helper method to update the tree node.
        /// </summary>
        private void Update()
        {
            INode node = Node;

            // Null for builders created without a tree control, such as the picker dialog's. The
            // direct assignment branch is then always taken.
            MultiSelectTreeView mTreeView = treeViewBuilder.GetTreeViewControl();
            if(mTreeView!=null&&mTreeView.InvokeRequired)
            {
                // TreeNode properties must be changed on the control's thread. Each step is
                // marshalled separately with Invoke, and every Invoke blocks until it has run.
                String nodeText=node.GetDisplayText(DisplayTypeEnum.Normal);
                SetTextdelegate setTextDelegate = new SetTextdelegate(this.SetText);
                mTreeView.Invoke(setTextDelegate, new object[]{nodeText,false});

                // With page ids on, a page shows its Text and appends its Description in brackets.
                // Text "P1" and Description "Intro" give "P1 (Intro)". A blank Text gives just
                // "Intro". When both are blank or whitespace, the normal display text stays.
                if (node is IPage&&usePageIds)
                {
                    if (node.Text!=null&&node.Text.Trim()!=String.Empty)
                    {
                        setTextDelegate = new SetTextdelegate(this.SetText);
                        mTreeView.Invoke(setTextDelegate, new object[] { node.Text, false });
                        if (node.Description!=null&&node.Description.Trim()!=String.Empty)
                        {
                            mTreeView.Invoke(setTextDelegate, new object[] { " ("+node.Description+")", true });                            
                        }
                    }else if(node.Description!=null&&node.Description.Trim()!=String.Empty)
                    {
                        setTextDelegate = new SetTextdelegate(SetText);
                        mTreeView.Invoke(setTextDelegate, new object[] { node.Description, false });
                    }
                }

                SetIndexDelegate indexDelegate = new SetIndexDelegate(this.SetIndex);
                int number = this.GetImageIndex();
                mTreeView.Invoke(indexDelegate,new object[]{number});
               
            }else{
                Text = node.GetDisplayText(DisplayTypeEnum.Normal);

                if (node is IPage && usePageIds)
                {
                    if (node.Text != null && node.Text.Trim() != String.Empty)
                    {
                        Text = node.Text;
                        if (node.Description != null && node.Description.Trim() != String.Empty)
                        {
                            Text += " (" + node.Description + ")";
                        }
                    }
                    else if (node.Description != null && node.Description.Trim() != String.Empty)
                    {
                        Text = node.Description;
                    }
                }

                ImageIndex = this.GetImageIndex();
                // The selected icon is kept the same as the unselected one, so selecting a node
                // does not change its picture.
                SelectedImageIndex = ImageIndex;
           }
        }

        private void SetText(String textToSet,bool isAppended)
        {
            if (isAppended)
            {
                this.Text += textToSet;
            }
            else
            {
                this.Text = textToSet;
            }
         }
        private void SetIndex(int index)
        {
            this.SelectedImageIndex = ImageIndex = index;
        }
        /// <summary>
        /// Finds the node that belongs to the specified <see cref="INode"/> object.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The corresponding <see cref="InterviewTreeNode"/> object or null if it could not be found.</returns>
        private InterviewTreeNode FindNode(INode node)
        {
            // Searches only direct children and compares model nodes by reference. Deeper
            // descendants are never found here.
            InterviewTreeNode matchingNode = null;
            foreach (InterviewTreeNode child in Nodes)
            {
                if (child.Node == node)
                {
                    matchingNode = child;
                    break;
                }
            }

            return matchingNode;
        }

        private int GetImageIndex()
        {
            IIconService iconService = (IIconService)serviceProvider.GetService(typeof(IIconService));

            if (iconService != null)
            {
                return iconService.GetIconIndex(Node);
            }
            else
            {
                return 0;
            }
        }
        #endregion Methods

        #region Event Handling

        private void OnInterviewNodeAdded(object sender, NodeEventArgs args)
        {
            // Add the new node in the same position as on our model.
            int index = 0;
            // A node without a parent is inserted at position 0. Otherwise it takes the model's
            // index, which matches only while this branch mirrors the model's child order.
            if (args.Node.Parent != null)
            {
                index = args.Node.Parent.Children.IndexOf(args.Node);
            }

            InterviewTreeNode treeNode = treeViewBuilder.Build(args.Node, commandStack);
            Nodes.Insert(index, treeNode);

            // Expands and selects the new node alone so the user sees what was added, also while
            // Ctrl and Shift are still held from an element's shortcut key.
            if (!IsExpanded)
                Expand();

            if (TreeView != null)
                ((MultiSelectTreeView)TreeView).SelectNode(treeNode, false, false);

        }

        private void OnInterviewNodeDeleted(object sender, NodeEventArgs e)
        {
            // If the node being deleted is for a node underneath us then remove
            // it from our node list.
            InterviewTreeNode node = FindNode(e.Node);
            if (node != null)
            {
                node.Remove();

                // The builder's map keeps the last tree node built for each model node. The entry
                // is dropped only if it still points to the node just removed, so a newer mapping
                // survives.
                if (treeViewBuilder.FindNode(e.Node) == node) 
                {
                    treeViewBuilder.RemoveNode(e.Node);
                }
            }
        }

        private void OnInterviewNodeChanged(object sender, EventArgs args)
        {
            Update();
        }

        private void OnInterviewNodeMoved(object sender, NodeMovedEventArgs e)
        {
            // We have to be careful: the event will also be received
            // by items that are derived from the node that was actually
            // moved, so only work on our immediate child indices.
            INode node = Node.Children[e.ToIndex];
            InterviewTreeNode child = FindNode(node);
            if (child != null)
            {
                child.Remove();
                Nodes.Insert(e.ToIndex, child);
            }
        }

        private void OnRangeMoved(object sender, NodeRangeEventArgs e)
        {
            // Walks the model's children in order and moves the matching tree node into any slot
            // that disagrees. The tree must already hold a node for every model child, otherwise
            // the indexer or the assert fails.
            for (int i = 0; i < Node.Children.Count; ++i)
            {
                InterviewTreeNode child = (InterviewTreeNode)Nodes[i];
                INode node = Node.Children[i];
                if (node != child.Node)
                {
                    // Node at this position is wrong, pull out the node and move it here.
                    InterviewTreeNode childToInsert = FindNode(node);
                    Trace.Assert(childToInsert != null);
                    childToInsert.Remove();
                    Nodes.Insert(i, childToInsert);
                }
            }
        }

        private void OnIconNameChanged(object sender, EventArgs e)
        {
            Update();
        }

        #endregion

        #region Properties (3)

        /// <summary>
        /// Gets the interview node
        /// </summary>
        /// <value>The interview node.</value>
        public INode Node
        {
            get { return (INode)Tag; }
        }

        /// <summary>
        /// Gets the properties of the node
        /// </summary>
        /// <value>The properties.</value>
        public Object Properties
        {            
            get {
                // Without an extender provider, the raw model node is returned so that callers
                // still get an object to show.
                IExtenderPropertiesProvider extenderProvider = (IExtenderPropertiesProvider)serviceProvider.GetService(typeof(IExtenderPropertiesProvider)); 
                if (extenderProvider != null)
                {
                    return extenderProvider.GetExtenderProperties(Node, commandStack);
                }
            
                return Tag;
            }
        }

        /// <summary>
        /// Gets the help ID.
        /// </summary>
        /// <value>The help ID.</value>
        public String HelpID
        {
            get
            {
                if (Node != null)
                {
                    Type type = Node.GetType();
                    // Only a HelpIdAttribute declared directly on the node's runtime type counts,
                    // because inherit is false. If there are several, the first is used.
                    object[] objAtts = type.GetCustomAttributes(typeof(HelpIdAttribute), false);
                    if (objAtts.Length == 0)
                        return null;
                    return ((HelpIdAttribute)objAtts[0]).HelpId;
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion Properties
    }
}
