using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Controls.TreeView
{
    /// <summary>
    /// Subclassed TreeView to allow multiple Nodes to be selected.
    /// Supports a couple TextArea-type selection styles as well.
    /// </summary>
    public class MultiSelectTreeView : ScrollDragTreeView

    {
        #region Fields (4) 

        /// <summary>
        /// This holds the actual multi-selection. The native SelectedNode only tracks the last
        /// clicked node, and the public SelectedNode returns element 0 of this collection.
        /// </summary>
        private readonly TreeNodeCollection _selectedNodes = new TreeNodeCollection();
        private TreeViewSelectionStyle _selectionStyle;
        private AbstractSelectionStrategy _selector; 

        #endregion Fields 

        #region Constructors 

        /// <summary>
        /// Default constructor
        /// </summary>
        public MultiSelectTreeView()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            

            // The highlight follows the collection through these events, so every add, remove or
            // clear repaints the node without the strategies having to paint.
            SelectedNodes.Inserted += new TreeViewEventHandler(OnNodeInserted);
            SelectedNodes.Removed += new TreeViewEventHandler(OnNodeRemoved);
            SelectedNodes.Clearing += new EventHandler(OnClearing);
            // Setting the style here creates the first strategy, so _selector is non-null for the
            // lifetime of the control.
            SelectionStyle = TreeViewSelectionStyle.Single;
        }

        #endregion Constructors 

        #region Properties (4) 
        
        /// <summary>
        /// General accessor. Returns the first Node in SelectedNodes.
        /// </summary>
        public new TreeNode SelectedNode
        {
            get
            {
                if (SelectedNodes.Count == 0)
                    return null;
                return SelectedNodes[0];
            }
        }

        /// <summary>
        /// Style of selection strategy to used.
        /// </summary>
        public TreeViewSelectionStyle SelectionStyle
        {
            get { return _selectionStyle; }
            set
            {
                _selectionStyle = value;
                // The old strategy is unhooked so that a replaced strategy cannot raise
                // SelectionChanged on this control again.
                if (_selector != null)
                    _selector.SelectionChanged -= OnSelectionChanged;
                switch (_selectionStyle)
                {
                    case TreeViewSelectionStyle.Multi:
                        // Each strategy is built new with no primary node, so changing the style
                        // drops the shift anchor but keeps the current SelectedNodes.
                        _selector = new FullSelectionStrategy(SelectedNodes, null);
                        break;
                    case TreeViewSelectionStyle.SameParentOnly:
                        _selector = new SameParentSelectionStrategy(SelectedNodes, null);
                        break;
                    case TreeViewSelectionStyle.Single:
                        _selector = new SingleSelectSelectionStrategy(SelectedNodes, null);
                        break;
                }
                if (_selector != null)
                    _selector.SelectionChanged += new EventHandler(OnSelectionChanged);
            }
        }

        /// <summary>
        /// Collection of the Nodes currently selected
        /// </summary>
        public TreeNodeCollection SelectedNodes
        {
            get { return _selectedNodes; }
        }

        #endregion Properties 

        #region Events (2) 

        /// <summary>
        /// Event occurs when the Selection is changed.
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion Events 

        #region Delegates (1) 

        /// <summary>
        /// Trap before select and route to selection strategy.
        /// </summary>
        /// <param name="e">TreeViewCancelEventArgs</param>
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            // Selections the native tree raises on its own (Action Unknown, such as a programmatic
            // SelectedNode assignment) are refused, so only mouse and keyboard selections reach
            // the strategy.
            if (e.Action == TreeViewAction.Unknown)
                e.Cancel = true;
            else
                e.Cancel = DoBeforeSelect(e.Node);

            base.OnBeforeSelect(e);
        }
        

        #endregion Delegates 

        #region Helpers (13) 

        private bool DoBeforeSelect(TreeNode node)
        {
            bool bControl = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            bool bShift = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            
            // A true result cancels the native selection, and then OnAfterSelect and DoAfterSelect
            // do not run for this node.
            return _selector.DoBeforeSelect(node, bControl, bShift);
        }

        /// <summary>
        /// bubble SelectionChanged event
        /// </summary>
        protected virtual void OnSelectionChanged(object sender, EventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        /// <summary>
        /// Mouse handling.
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            TreeNode node = GetNodeAt(e.X, e.Y);
            // A click, other than a right click, on a node in SelectedNodes that the native tree
            // also holds as selected clears the native selection and raises SelectionChanged without
            // touching SelectedNodes. GetNodeAt returns null on empty space, so this branch is also
            // taken there when the native tree has nothing selected.
            if (node == base.SelectedNode && e.Button != MouseButtons.Right && (node == null || SelectedNodes.Contains(node)))
            {
                // get out of edit mode when click on the empty area
                base.SelectedNode = null;
                OnSelectionChanged(this, EventArgs.Empty);
                return;
            }
            else
            {
                // A right click on a node not in SelectedNodes selects it before any context menu
                // opens, and so does a left click on one that the native tree still holds as selected
                // (another node was selected by code since), which the native tree does not select
                // again. A right click on a node in SelectedNodes leaves a multi-selection intact.
                if (node != null && (e.Button == MouseButtons.Right || node == base.SelectedNode))
                {
                    if (!SelectedNodes.Contains(node))
                        SelectNode(node);
                }
            } 
        }

        /// <summary>
        /// Trap after select and route to selection strategy.
        /// </summary>
        /// <param name="e">TreeViewEventAargs</param>
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            DoAfterSelect(e.Node);
        }

        private void DoAfterSelect(TreeNode node)
        {
            bool bControl = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            bool bShift = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            
            _selector.DoAfterSelect(node, bControl, bShift);
        }

        /// <summary>
        /// Paint Focused.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Colours depend on Focused, so each selected node is cleared and then painted again
            // in the unfocused or focused colours.
            RePaintNodes(SelectedNodes.ToArray());
        }

        /// <summary>
        /// Paint UnFocused.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            RePaintNodes(SelectedNodes.ToArray());
        }

        private void OnNodeInserted(object sender, TreeViewEventArgs e)
        {
            PaintNodes(new TreeNode[] { e.Node });
        }

        private void OnNodeRemoved(object sender, TreeViewEventArgs e)
        {
            RemovePaint(new TreeNode[] { e.Node });
        }

        private void RemovePaint(TreeNode[] nodes)
        {
            Color backCol = SystemColors.Window;
            Color foreCol = SystemColors.WindowText;

            foreach (TreeNode node in nodes)
            {
                node.BackColor = backCol;
                node.ForeColor = foreCol;
            }
        }

        private void PaintNodes(TreeNode[] nodes)
        {
            foreach (TreeNode node in nodes)
            {
                node.BackColor = Focused ? SystemColors.Highlight : SystemColors.ControlLight;
                node.ForeColor = Focused ? SystemColors.HighlightText : SystemColors.ControlText;
            }
        }

        private void RePaintNodes(TreeNode[] nodes)
        {
            RemovePaint(nodes);
            PaintNodes(nodes);
        }

        private void OnClearing(object sender, System.EventArgs e)
        {
            RemovePaint(SelectedNodes.ToArray());
        }

        #endregion Helpers 

        #region Methods (3) 

        /// <summary>
        /// (Programmatically) select the specified node.
        /// </summary>
        /// <param name="node">TreeNode to select</param>
        public virtual void SelectNode(TreeNode node)
        {
            // This mirrors the native flow: the after-step runs only when the before-step does not
            // cancel. Modifier keys are read from the live keyboard, so holding Ctrl during a call
            // turns it into a toggle.
            if (!DoBeforeSelect(node))
                DoAfterSelect(node);
        }

        /// <summary>
        /// Find a TreeNode based on the associated Tag.
        /// </summary>
        /// <param name="tag">The object to find.</param>
        /// <returns>
        /// The TreeNode associated with the given object, or null if the object was not found.
        /// </returns>
        public TreeNode FindNode(Object tag)
        {
            TreeNode ret = null;
            foreach (TreeNode node in Nodes)
            {
                // Has this node been selected?
                if ((ret = _findNode(node, tag)) != null)
                    break;
            }

            return ret;
        }

        private TreeNode _findNode(TreeNode treeNode, Object tag)
        {
            // Tags are compared by reference, so an equal but distinct object is not found. The
            // search is depth-first, and the first match in tree order wins.
            if (treeNode.Tag == tag)
                return treeNode;

            foreach (TreeNode tn in treeNode.Nodes)
            {
                TreeNode node;
                // Has this node been selected?
                if ((node = _findNode(tn, tag)) != null)
                    return node;
            }
            return null;
        }

        ///<summary>
        /// (Programmatically) select the specified node.
        ///</summary>
        ///<param name="node">TreeNode to select</param>
        ///<param name="bControl">True if Control pressed</param>
        ///<param name="bShift">True if Shift pressed</param>
        public virtual void SelectNode(TreeNode node, bool bControl, bool bShift)
        {
            // This is the same as SelectNode(node), but with explicit modifiers instead of the
            // keyboard state.
            if (!_selector.DoBeforeSelect(node, bControl, bShift))
                _selector.DoAfterSelect(node, bControl, bShift);
        }

        #endregion Methods 
    }

    /// <summary>
    /// Selection Stratgey for Single TreeNode.
    /// </summary>
    internal sealed class SingleSelectSelectionStrategy : AbstractSelectionStrategy
    {
        #region Constructors (1) 

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="selectedNodes">TreeNodeCollection</param>
        /// <param name="primarySelection">TreeNode</param>
        public SingleSelectSelectionStrategy(TreeNodeCollection selectedNodes, TreeNode primarySelection)
            : base(selectedNodes, primarySelection)
        {
        }

        #endregion Constructors 

        #region Delegates (2) 

        /// <summary>
        /// Do not allow select
        /// </summary>
        /// <param name="node">TreeNode to be selected</param>
        /// <param name="bControl">true if Control pressed</param>
        /// <param name="bShift">true if Shift pressed</param>
        /// <returns>false</returns>
        public override bool DoBeforeSelect(TreeNode node, bool bControl, bool bShift)
        {
            // The single strategy never cancels and never records anything, so SelectedNodes stays
            // empty and only the native selection shows.
            return false;
        }

        /// <summary>
        /// Do nothing
        /// </summary>
        /// <param name="node">TreeNode selected</param>
        /// <param name="bControl">true if Control pressed</param>
        /// <param name="bShift">true if Shift presssed</param>
        public override void DoAfterSelect(TreeNode node, bool bControl, bool bShift)
        {
        }

        #endregion Delegates 
    }

    /// <summary>
    /// Selection strategy for unrestricted selection of TreeNodes.
    /// </summary>
    internal sealed class FullSelectionStrategy : AbstractSelectionStrategy
    {
        #region Constructors (1) 

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="selectedNodes">TreeNodeCollectiion</param>
        /// <param name="primarySelection">TreeNode</param>
        public FullSelectionStrategy(TreeNodeCollection selectedNodes, TreeNode primarySelection)
            : base(selectedNodes, primarySelection)
        {
        }

        #endregion Constructors

        #region Delegates (2) 

        /// <summary>
        /// Perform pre-selection validation and processing.
        /// </summary>
        /// <param name="node">TreeNode to be selected</param>
        /// <param name="bControl">true if Control pressed</param>
        /// <param name="bShift">true if Shift pressed</param>
        /// <returns>true if selection occurs</returns>
        public override bool DoBeforeSelect(TreeNode node, bool bControl, bool bShift)
        {
            if (bControl)
            {
                // Ctrl on an already selected node deselects it and cancels the native select, so
                // DoAfterSelect is skipped for this click.
                if (SelectedNodes.Contains(node))
                {
                    SelectedNodes.Remove(node);
                    OnSelectionChanged(EventArgs.Empty);
                    return true;
                }
            }
            // Shift keeps the previous anchor, so the range below runs from the last non-shift
            // click. The anchor is null until a first plain or Ctrl click.
            if (!bShift)
                FirstNode = node;
            return false;
        }

        /// <summary>
        /// Perform post-selection validation and processing.
        /// </summary>
        /// <param name="node">TreeNode selected</param>
        /// <param name="bControl">true if Control pressed</param>
        /// <param name="bShift">true if Shift pressed</param>
        public override void DoAfterSelect(TreeNode node, bool bControl, bool bShift)
        {
            if (bControl)
            {
                if (!SelectedNodes.Contains(node))
                    SelectedNodes.Add(node);
                else
                    SelectedNodes.Remove(node);
                OnSelectionChanged(EventArgs.Empty);
            }
            else if (bShift)
            {
                Queue itemsToAdd = new Queue();

                TreeNode tn1 = FirstNode ?? node;
                TreeNode tn2 = node;
                // When one node is an ancestor of the other, tn1 becomes the ancestor. The walk
                // then climbs from tn2 up to and including tn1, selecting the chain between them
                // rather than a range of siblings.
                bool isParent = IsParent(tn1, node);
                // If the first selected is not the parent, check if the current selected is the parent of the first one.
                // If it is, re-order these two nodes to make the following add-node work properly.
                if (!isParent)
                {
                    isParent = IsParent(tn2, tn1);
                    if (isParent)
                    {
                        TreeNode tmpNode = tn1;
                        tn1 = tn2;
                        tn2 = tmpNode;
                    }
                }

                // if both are in the same branch
                if (isParent)
                {
                    // Loop bottom-up from the last selected node to the first selected node's level.
                    for (TreeNode nd = tn2; nd != tn1.Parent; nd = nd.Parent)
                    {
                        if (!SelectedNodes.Contains(nd))
                            itemsToAdd.Enqueue(nd);
                    }
                }
                else if (tn1.Parent == null && tn2.Parent == null || 
                         tn1.Parent != null && tn1.Parent.Nodes.Contains(tn2))
                // Condition to distinguish whether the node is at root level or not
                // If the second selected is a sibling of the first selected
                {
                    int i1 = tn1.Index;
                    int i2 = tn2.Index;
                    // The nodes are swapped so that the loop always walks forward with NextNode.
                    // For example, with anchor index 5 and click index 2, nodes 2 through 5 are
                    // added.
                    if (i2 < i1)
                    {
                        TreeNode tmpNode = tn1;
                        tn1 = tn2;
                        tn2 = tmpNode;
                        i1 = tn1.Index;
                        i2 = tn2.Index;
                    }

                    // loop from first node to shift-clicked node, adding all siblings
                    for (TreeNode tnode = tn1; i1 <= i2; i1++)
                    {
                        if (!SelectedNodes.Contains(tnode))
                            itemsToAdd.Enqueue(tnode);
                        tnode = tnode.NextNode;
                    }
                }
                else
                {
                    // The 2 nodes are not in the same lineage, only add the 2 nodes.
                    if (!SelectedNodes.Contains(tn1))
                        itemsToAdd.Enqueue(tn1);
                    if (!SelectedNodes.Contains(tn2))
                        itemsToAdd.Enqueue(tn2);
                }
                // Nodes are collected first and added afterwards, so nodes that are already
                // selected are skipped. Only the new nodes fire Inserted and get painted.
                SelectedNodes.AddRange(itemsToAdd);
                // The clicked node becomes the next anchor, so a later Shift-click extends from
                // here.
                FirstNode = node;

                // Fix the problem that we don't change the SelectedNodes indeed.
                if (itemsToAdd.Count > 0)
                    OnSelectionChanged(EventArgs.Empty);
            }
            else
            {
                // plain old vanilla clear out the list and add the node
                if (SelectedNodes != null && SelectedNodes.Count > 0)
                    SelectedNodes.Clear();
                SelectedNodes.Add(node);
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        #endregion Delegates 
    }

    /// <summary>
    /// Selection strategy where TreeNodes with a a common parent can be selected.
    /// </summary>
    internal sealed class SameParentSelectionStrategy : AbstractSelectionStrategy
    {
        #region Constructors (1) 

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="selectedNodes">TreeNodeCollection</param>
        /// <param name="primarySelection">TreeNode</param>
        public SameParentSelectionStrategy(TreeNodeCollection selectedNodes, TreeNode primarySelection)
            : base(selectedNodes, primarySelection)
        {
        }

        #endregion Constructors 

        #region Properties (1) 

        public TreeNode LastNode { get; set; }

        #endregion Properties 

        #region Delegates (2) 

        /// <summary>
        /// Perform pre-selection validation and processing.
        /// Specifically, manages removing of TreeNode when (un-)selection occurs.
        /// </summary>
        /// <param name="node">TreeNode to select</param>
        /// <param name="bControl">true if Control pressed</param>
        /// <param name="bShift">true if Shift pressed</param>
        /// <returns>true if processing complete and do not want to select</returns>
        public override bool DoBeforeSelect(TreeNode node, bool bControl, bool bShift)
        {
            if (bControl)
            {
                if (SelectedNodes.Contains(node))
                {
                    SelectedNodes.Remove(node);
                    OnSelectionChanged(EventArgs.Empty);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Perform post-selection validation and processing.
        /// </summary>
        /// <param name="node">TreetNode selected</param>
        /// <param name="bControl">true if Control pressed</param>
        /// <param name="bShift">true if Shift pressed</param>
        public override void DoAfterSelect(TreeNode node, bool bControl, bool bShift)
        {
            // Modifier clicks only extend the selection within the anchor's sibling list, and root
            // nodes are excluded because their Parent is null. Anything else falls through to a
            // plain single selection.
            if (FirstNode != null && (bShift || bControl) && node.Parent == FirstNode.Parent && node.Parent != null)
            {
                if (bShift && !bControl)
                {
                    // Shift alone replaces the selection with the inclusive sibling range between
                    // the anchor and the click. For example, anchor index 1 and click index 3
                    // select indexes 1, 2 and 3.
                    SelectedNodes.Clear();
                    if (node.Index <= FirstNode.Index)
                    {
                        for (int i = node.Index; i <= FirstNode.Index; i++)
                            SelectedNodes.Add(node.Parent.Nodes[i]);
                    }
                    else
                    {
                        for (int i = FirstNode.Index; i <= node.Index; i++)
                            SelectedNodes.Add(node.Parent.Nodes[i]);
                    }
                }
                else if (bShift && bControl)
                {
                    // Ctrl+Shift adds a range from the previous click, or from the anchor on the
                    // first such click, without clearing. Nodes already in the selection are
                    // skipped.
                    if (LastNode == null)
                        LastNode = FirstNode;
                    if (node.Index <= LastNode.Index)
                    {
                        for (int i = node.Index; i <= LastNode.Index; i++)
                            if (!SelectedNodes.Contains(node.Parent.Nodes[i]))
                                SelectedNodes.Add(node.Parent.Nodes[i]);
                    }
                    else
                    {
                        for (int i = LastNode.Index; i <= node.Index; i++)
                            if (!SelectedNodes.Contains(node.Parent.Nodes[i]))
                                SelectedNodes.Add(node.Parent.Nodes[i]);
                    }
                }
                else if (bControl)
                {
                    // Ctrl alone appends the node. Deselecting an already selected node was
                    // handled in DoBeforeSelect.
                    SelectedNodes.Add(node);
                }
            }
            else
            {
                SelectedNodes.Clear();
                SelectedNodes.Add(node);
                OnSelectionChanged(EventArgs.Empty);
                // Only a plain click moves the anchor. Ctrl and Shift clicks keep it and update
                // LastNode instead.
                FirstNode = node;
                return;
            }
            OnSelectionChanged(EventArgs.Empty);
            LastNode = node;
        }

        #endregion Delegates 
    }

    /// <summary>
    /// Member-for-Member CollectionBase of TreeNodes, useful for manipulating collections of TreeNodes.
    /// </summary>
    [Serializable]
    public class TreeNodeCollection : CollectionBase
    {
        #region Constructors (2) 

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TreeNodeCollection()
        {
        }

        /// <summary>
        /// Standard constructor. Adds all the elements in copyFrom to the collection.
        /// </summary>
        /// <param name="copyFrom">Collection of TreeNodes to add to this collection</param>
        public TreeNodeCollection(ICollection copyFrom)
        {
            foreach (TreeNode node in copyFrom)
                Add(node);
        }

        #endregion Constructors 

        #region Events (4) 

        /// <summary>
        /// The handlers are kept out of serialization, so a deserialized collection carries nodes
        /// but no subscribers.
        /// </summary>
        [NonSerialized]
        private TreeViewEventHandler _insertedEvent;

        public event TreeViewEventHandler Inserted
        {
            add { _insertedEvent += value; }
            remove { _insertedEvent -= value; }
        }

        [NonSerialized]
        private TreeViewEventHandler _removedEvent;

        public event TreeViewEventHandler Removed
        {
            add { _removedEvent += value; }
            remove { _removedEvent -= value; }
        }

        [NonSerialized]
        private EventHandler _clearedEvent;

        public event EventHandler Cleared
        {
            add { _clearedEvent += value; }
            remove { _clearedEvent -= value; }
        }

        [NonSerialized]
        private EventHandler _clearingEvent;

        public event EventHandler Clearing
        {
            add { _clearingEvent += value; }
            remove { _clearingEvent -= value; }
        }

        #endregion Events 

        #region Properties (1) 

        public TreeNode this[int index]
        {
            get { return ((TreeNode) List[index]); }
            set { List[index] = value; }
        }

        #endregion Properties 

        #region Methods (13) 

        public int Add(TreeNode value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Enables you to add collections of TreeNodes to the end of the TreeNodeCollection.
        /// </summary>
        /// <param name="collection">Collection to add</param>
        public void AddRange(ICollection collection)
        {
            foreach (TreeNode node in collection)
                this.Add(node);
        }

        public bool Contains(TreeNode value)
        {
            return (List.Contains(value));
        }

        public int IndexOf(TreeNode value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, TreeNode value)
        {
            List.Insert(index, value);
        }

        public void Remove(TreeNode value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Copies the elements of the System.Collections.CollectionBase.InnerList
        /// into a new System.Windows.Forms.TreeNode array.
        /// </summary>
        /// <returns>
        /// A new System.Windows.Forms.TreeNode array containing copies elements of the
        /// System.Collections.CollectionBase.InnerList.
        /// </returns>
        public TreeNode[] ToArray()
        {
            // This is a snapshot, so callers can repaint or iterate while the collection changes.
            return (TreeNode[]) InnerList.ToArray(typeof (TreeNode));
        }

        /// <summary>
        /// Performs additional custom validation.
        /// </summary>
        /// <param name="value">Object to validate</param>
        /// <exception cref="ArgumentException">Value must be of type TreeNode</exception>
        protected override void OnValidate(Object value)
        {
            // CollectionBase calls this on insert, set and remove, so the list only ever holds
            // TreeNode instances.
            if (!(value is TreeNode))
                throw new ArgumentException("value must be of type TreeNode.", "value");
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            if (_removedEvent != null)
                _removedEvent(this, new TreeViewEventArgs((TreeNode) value));
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            if (_insertedEvent != null)
                _insertedEvent(this, new TreeViewEventArgs((TreeNode) value));
        }

        /// <summary>
        /// Replacing an element reports it as a removal of the old node followed by an insertion of
        /// the new one, so the highlight moves between them.
        /// </summary>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            base.OnSet(index, oldValue, newValue);
            if (_removedEvent != null)
                _removedEvent(this, new TreeViewEventArgs((TreeNode) oldValue));
            if (_insertedEvent != null)
                _insertedEvent(this, new TreeViewEventArgs((TreeNode) newValue));
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            if (_clearedEvent != null)
                _clearedEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clearing fires before the list is emptied, because per-item Removed is not raised on
        /// clear. The listener needs the nodes still present to unpaint them.
        /// </summary>
        protected override void OnClear()
        {
            base.OnClear();
            if (_clearingEvent != null)
                _clearingEvent(this, EventArgs.Empty);
        }

        #endregion Methods 
    }
}
