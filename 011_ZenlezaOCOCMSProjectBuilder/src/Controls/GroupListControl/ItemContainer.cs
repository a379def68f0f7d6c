/*
 * Keeps a vertical list of child items inside an inner sub-control, docks each one to the top, and
 * maps public indexes onto the reversed order of that sub-control's collection. Items come in
 * through InsertAt, Add or AddRange, which subscribe this container to the child's events. Remove
 * unsubscribes them and repairs the root's selection. Child expand, collapse, click, key and drag
 * requests are re-raised as this container's own events, so nested containers pass them up toward
 * the root GroupList. Drag and drop works out a drop index and raises add, move or column-drop
 * requests instead of moving items itself.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.EventHandlers;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl
{
    /// <summary>
    /// Derives from Item, so a container is itself an item and can sit inside another container;
    /// GetRoot reaches the GroupList at the top of that chain.
    /// </summary>
    public class ItemContainer : Item, IEnumerable
    {
        #region Candidates for property promotion

        /// <summary>
        /// These constants are both the initial field values and the DefaultValue attributes below,
        /// so the designer only serializes properties that differ from them.
        /// </summary>
        private const bool DefaultAnimationEnabled = true;
        private const int DefaultAnimationIntervall = 10;
        private const double DefaultAnimationStepsize = 5.0D;
        private const bool DefaultCanExpandCollapse = true;
        private const bool DefaultCanResize = true;
        private const int DefaultHeaderHeight = 27;

        #endregion

        private bool _animationEnabled = DefaultAnimationEnabled;
        private int _animatorIntervall = DefaultAnimationIntervall;
        private double _animatorStepSize = DefaultAnimationStepsize;
        private bool _canExpandCollapse = DefaultCanExpandCollapse;
        private bool _canResize = DefaultCanResize;
        private int _headerHeight = DefaultHeaderHeight;
        /// <summary>
        /// No DefaultValue attribute here; the setter keeps this at or above
        /// MinimumExpandedHeightInternal (33 with the default header 27 and a border of 1).
        /// </summary>
        private int _minimumExpandedHeight = 50;
        /// <summary>
        /// Item to scroll into view the next time OnExpanded runs; InsertAt and AddRange set it,
        /// and OnExpanded clears it after one use.
        /// </summary>
        private Item _scrollToControlAfterExpand;
        /// <summary>
        /// Holds the child items; every count, index and enumeration in this class goes through its
        /// Controls collection.
        /// </summary>
        protected readonly ContainerSubControl SubControl;

        #region Constructor

        public ItemContainer() : this(null, false)
        {
        }

        public ItemContainer(bool root) : this(null, root)
        {
        }

        public ItemContainer(ItemContainer parent) : this(parent, false)
        {
        }

        /// <summary>
        /// The root flag only reaches ContainerSubControl; event wiring happens before the settings
        /// copy so the sub-control is live as soon as it is added.
        /// </summary>
        public ItemContainer(ItemContainer parent, bool root) : base(parent)
        {
            SubControl = new ContainerSubControl(root);
            Controls.Add(SubControl);
            SubControl.CommandKeyPress += SubControlCommandKeyPress;
            SubControl.KeyDown += ControlKeyDown;
            SubControl.ScrollStateChanged += SubControlScrollStateChanged;

            // A container with a parent copies the root GroupList's header, minimum height and
            // animation settings once, here; the getters below return these copies.
            if (ParentContainer != null)
            {
                GroupList groupList = GetRoot();
                _headerHeight = groupList.HeaderHeight;
                _minimumExpandedHeight = groupList.MinimumExpandedHeight;
                _animationEnabled = groupList.AnimationEnabled;
                _animatorIntervall = groupList.AnimationIntervall;
                _animatorStepSize = groupList.AnimationStepSize;
            }
        }

        #endregion

        #region Properties

        public override bool IsAnimationRunning
        {
            get { return SubControl.IsAnimationRunning; }
        }

        /// <summary>
        /// BorderWidth also feeds CollapsedHeight and MinimumExpandedHeightInternal, and child
        /// groups recompute their dock padding from it.
        /// </summary>
        public override int BorderWidth
        {
            get { return base.BorderWidth; }
            set
            {
                base.BorderWidth = value;
                AdjustDockPadding();
            }
        }

        /// <summary>
        /// The getter reports true whatever was set; the setter still stores the value on the base
        /// control.
        /// </summary>
        public override bool AllowDrop
        {
            get { return true; }
            set { base.AllowDrop = value; }
        }

        [Description("The height of the header.")]
        [DefaultValue(DefaultHeaderHeight)]
        [Category("Appearance")]
        public virtual int HeaderHeight
        {
            get { return _headerHeight; }
            set
            {
                if (_headerHeight == value)
                {
                    return;
                }

                _headerHeight = value;
                // A taller header can raise the floor: header 60 with border 1 gives 66, above the
                // default 50, so the minimum is lifted to 66 before anyone is notified.
                AutoCorrectMinimumExpandedHeight();

                // Listeners run after the minimum is corrected, so they see consistent values;
                // dock padding is adjusted last.
                OnHeaderHeightChanged(EventArgs.Empty);
                AdjustDockPadding();
            }
        }

        [DefaultValue(DefaultAnimationEnabled)]
        [Description("Defines whether expand/collapse animation is enabled or not.")]
        [Category("Appearance")]
        public virtual bool AnimationEnabled
        {
            get { return _animationEnabled; }
            set
            {
                if (_animationEnabled == value)
                {
                    return;
                }

                _animationEnabled = value;
                OnAnimationEnabledChanged(EventArgs.Empty);
            }
        }

        [DefaultValue(DefaultCanResize)]
        [Description("Defines whether users can resize groups or not.")]
        [Category("Behavior")]
        public virtual bool CanResize
        {
            get { return _canResize; }
            set
            {
                if (_canResize == value)
                {
                    return;
                }

                _canResize = value;
                OnCanResizeChanged(EventArgs.Empty);
            }
        }

        [DefaultValue(DefaultCanExpandCollapse)]
        [Description("Defines whether users can collpase/expand groups or not.")]
        [Category("Behavior")]
        public virtual bool CanExpandCollapse
        {
            get { return _canExpandCollapse; }
            set
            {
                if (_canExpandCollapse == value)
                {
                    return;
                }

                _canExpandCollapse = value;
                OnCanExpandCollapseChanged(EventArgs.Empty);
                // Invalidate(true) repaints the child controls as well as this container.
                Invalidate(true);
            }
        }

        [DefaultValue(DefaultAnimationIntervall)]
        [Description("The update intervall of expand/collapse animations.")]
        [Category("Appearance")]
        public virtual int AnimationIntervall
        {
            get { return _animatorIntervall; }
            set
            {
                if (_animatorIntervall == value)
                {
                    return;
                }

                _animatorIntervall = value;
                OnAnimationIntervallChanged(EventArgs.Empty);
            }
        }

        [DefaultValue(DefaultAnimationStepsize)]
        [Description("The step size of expand/collapse animations.")]
        [Category("Appearance")]
        public virtual double AnimationStepSize
        {
            get { return _animatorStepSize; }
            set
            {
                if (_animatorStepSize == value)
                {
                    return;
                }

                // Stored as a double, but ScaleCore truncates the scaled value to a whole number.
                _animatorStepSize = value;
                OnAnimationStepSizeChanged(EventArgs.Empty);
            }
        }

        [Browsable(false)]
        public virtual int CollapsedHeight
        {
            // Header plus three borders: 27 + 3 * 1 = 30 with the defaults.
            get { return _headerHeight + (3 * BorderWidth); }
        }

        internal int MinimumExpandedHeightInternal
        {
            // Header plus six borders: 27 + 6 * 1 = 33, the lowest value MinimumExpandedHeight
            // accepts.
            get { return HeaderHeight + (6 * BorderWidth); }
        }

        [Browsable(false)]
        public virtual int Count
        {
            // Counts every control in the sub-control, and the indexers below rely on this being
            // the collection size.
            get { return SubControl.Controls.Count; }
        }

        [Description("The minimum height the groups should have when they are expanded.")]
        [Category("Appearance")]
        public int MinimumExpandedHeight
        {
            get { return _minimumExpandedHeight; }
            set
            {
                // The range check runs before the equality check, so even an unchanged value below
                // the floor throws.
                if (value < MinimumExpandedHeightInternal)
                {
                    throw new ArgumentOutOfRangeException("value", value,
                                                          "Value must not be smaller than " +
                                                          MinimumExpandedHeightInternal);
                }

                if (_minimumExpandedHeight == value)
                {
                    return;
                }

                _minimumExpandedHeight = value;
                // The enumerator yields every control and each is cast to Item; expanded heights
                // below the new minimum are raised to it.
                foreach (Item item in this)
                {
                    if (item.ExpandedHeight < _minimumExpandedHeight)
                    {
                        item.ExpandedHeight = _minimumExpandedHeight;
                    }

                    // Collapsed children are set to the current CollapsedHeight, so this setter
                    // also resizes them.
                    if (!item.IsExpanded)
                    {
                        item.Height = CollapsedHeight;
                    }
                }

                OnMinimumExpandedHeightChanged(EventArgs.Empty);
            }
        }

        public virtual Item this[int index]
        {
            // Public index 0 is the last control: with 4 children, index 0 reads control 3 and
            // index 3 reads control 0. WinForms docks from the end of the collection, so the last
            // control sits at the top.
            get { return (Item) SubControl.Controls[Count - index - 1]; }
        }

        public virtual Item this[object tag]
        {
            get
            {
                if (tag == null)
                {
                    throw new ArgumentNullException("tag", "Cannot find a null Tag.");
                }
                // Tag is compared with == on object, which is reference identity rather than
                // Equals; the first match in control order wins and null means no match.
                foreach (Control control in SubControl.Controls)
                {
                    if (control.Tag == tag)
                    {
                        return (Item) control;
                    }
                }

                return null;
            }
        }

        #endregion

        #region Events

        public event EventHandler HeaderHeightChanged;
        public event EventHandler CanResizeChanged;
        public event EventHandler CanExpandCollapseChanged;
        public event EventHandler ShowExpandCollapseButtonChanged;
        public event EventHandler ImagesEnabledChanged;
        public event EventHandler AnimationEnabledChanged;
        public event EventHandler AnimationIntervallChanged;
        public event EventHandler AnimationStepSizeChanged;
        public event EventHandler MinimumExpandedHeightChanged;
        public event EventHandler BorderStyleChanged;
        public event EventHandler<ItemEventArgs> ItemAdded;
        public event EventHandler<ItemEventArgs> ItemRemoved;
        public event EventHandler ScrollStateChanged;

        #endregion

        #region public methods

        /// <summary>
        /// Appending means index Count, which InsertAt turns into control index 0, the bottom-most
        /// docked slot.
        /// </summary>
        public virtual void Add(Item item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            InsertAt(Count, item);
        }

        public void AddRange(ICollection items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // Each Controls.Add puts the item at the end of the collection, which is public index
            // 0. For input A, B, C, C ends up at index 0 and A at index 2.
            if (items.Count > 0)
            {
                Item lastItem = null;
                IEnumerator enumerator = items.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    // Each element is cast straight to Item, so any other element type throws
                    // InvalidCastException. Unlike InsertAt, no parent check is made here.
                    lastItem = (Item)enumerator.Current;
                    lastItem.Dock = DockStyle.Top;
                    SubControl.Controls.Add(lastItem);
                    lastItem.Collapsing += Item_Collapsing;
                    lastItem.Collapsed += Item_Collapsed;
                    lastItem.Expanding += Item_Expanding;
                    lastItem.Expanded += Item_Expanded;
                    lastItem.ColumnClick += ItemColumnClick;
                    lastItem.AddItemClick += ItemAddItemClick;
                    lastItem.ItemDoubleClick += ItemItemDoubleClick;
                    lastItem.AttachmentClick += ItemAttachmentClick;
                    lastItem.KeyDown += ControlKeyDown;
                    lastItem.RequestAdd += ItemRequestAdd;
                    lastItem.RequestMove += ItemRequestMove;
                    lastItem.ColumnDrop += ItemColumnDrop;

                    OnAdded(new ItemEventArgs(lastItem));
                }
                // Only the last item of the batch becomes selected and active, and only it is
                // queued to scroll into view after the next expand.
                GroupList root = GetRoot();
                root.ActiveSelection = lastItem;
                root.SetSelectedItems(lastItem);
                _scrollToControlAfterExpand = lastItem;
            }
        }

        public virtual void Remove(Item item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // The index is captured before removal because the fallback selection below is chosen
            // by position.
            int indexOf = IndexOf(item);
            SubControl.Controls.Remove(item);
            item.Collapsing -= Item_Collapsing;
            item.Collapsed -= Item_Collapsed;
            item.Expanding -= Item_Expanding;
            item.Expanded -= Item_Expanded;
            item.ColumnClick -= ItemColumnClick;
            item.AddItemClick -= ItemAddItemClick;
            item.ItemDoubleClick -= ItemItemDoubleClick;
            item.AttachmentClick -= ItemAttachmentClick;
            item.KeyDown -= ControlKeyDown;
            item.RequestAdd -= ItemRequestAdd;
            item.RequestMove -= ItemRequestMove;
            item.ColumnDrop -= ItemColumnDrop;

            GroupList root = GetRoot();
            if (root.IsSelected(item))
            {
                root.RemoveSelection(item);
                if (root.GetSelectedItems().Length == 0)
                {
                    // With 5 items, removing index 2 activates index 1. Removing index 0 activates
                    // the item that moved up into index 0. Removing the only item activates
                    // nothing.
                    if (indexOf > 0)
                    {
                        root.ActiveSelection = this[indexOf - 1];
                    }
                    else if (Count >= indexOf + 1)
                    {
                        root.ActiveSelection = this[indexOf];
                    }
                }
            }
            OnItemRemoved(new ItemEventArgs(item));
        }

        public void MoveItem(Item item, int newIndex)
        {
            // The target uses the current Count, so the item must already be a child: with 4
            // children, newIndex 0 becomes control index 3.
            SubControl.Controls.SetChildIndex(item, (SubControl.Controls.Count - newIndex - 1));
        }

        public virtual void Clear()
        {
            // Each RemoveAt(0) goes through Remove, so every item raises ItemRemoved and may shift
            // the root's selection.
            while (Count > 0)
            {
                RemoveAt(0);
            }
        }

        public virtual void InsertAt(int index, Item item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // An item with any parent is refused, so it has to be removed from its old container
            // first.
            if (item.Parent != null)
            {
                throw new ArgumentException("Item already belongs to another container.", "item");
            }
            GroupList root = GetRoot();

            // This uses the old Count, because the item is not added yet. With 3 children, index 0
            // becomes control index 3, which after the Add is public index 4 - 3 - 1 = 0; index 3
            // becomes control index 0, the end of the list.
            index = Count - index;
            item.Dock = DockStyle.Top;
            SubControl.Controls.Add(item);
            SubControl.Controls.SetChildIndex(item, index);

            item.Collapsing += Item_Collapsing;
            item.Collapsed += Item_Collapsed;
            item.Expanding += Item_Expanding;
            item.Expanded += Item_Expanded;
            item.ColumnClick += ItemColumnClick;
            item.AddItemClick += ItemAddItemClick;
            item.ItemDoubleClick += ItemItemDoubleClick;
            item.AttachmentClick += ItemAttachmentClick;
            item.KeyDown += ControlKeyDown;
            item.RequestAdd += ItemRequestAdd;
            item.RequestMove += ItemRequestMove;
            item.ColumnDrop += ItemColumnDrop;

            // The inserted item replaces the whole selection and becomes the active item.
            root.ActiveSelection = item;
            root.SetSelectedItems(item);

            _scrollToControlAfterExpand = item;
            OnAdded(new ItemEventArgs(item));
        }

        public virtual void RemoveAt(int index)
        {
            Item listItem = this[index];
            Remove(listItem);
        }

        public virtual void CollapseAll()
        {
            CollapseAll(true);
        }

        public virtual void CollapseAll(bool animate)
        {
            // Walks the top-level items of the root GroupList, not this container's own children,
            // whichever container it is called on.
            foreach (Item item in GetRoot())
            {
                item.Collapse(animate);
            }
        }

        public virtual void ExpandAll()
        {
            ExpandAll(true);
        }

        public virtual void ExpandAll(bool animate)
        {
            foreach (Item item in GetRoot())
            {
                item.Expand(animate);
            }
        }

        public virtual int IndexOf(Item listItem)
        {
            int controlIndex = SubControl.Controls.IndexOf(listItem);
            // A missing item keeps the -1 from Controls.IndexOf; any found index is flipped the
            // same way as the indexer.
            return (controlIndex >= 0 ? Count - controlIndex - 1 : controlIndex);
        }

        #endregion public methods

        #region protected methods

        protected override void OnExpanded(ItemEventArgs eventArgs)
        {
            base.OnExpanded(eventArgs);
            
            GroupList groupList = GetRoot();
            // Layout runs on the root's sub-control first, so the scroll below uses current
            // positions.
            groupList.SubControl.PerformLayout(null, String.Empty);
       
            if (_scrollToControlAfterExpand != null)
            {
                // The pending item is scrolled into view once and then forgotten, so later expands
                // leave the scroll position alone.
                groupList.SubControl.ScrollControlIntoView(_scrollToControlAfterExpand);
                _scrollToControlAfterExpand = null;
            }
        }

        protected override void OnCollapsed(ItemEventArgs eventArgs)
        {
            base.OnCollapsed(eventArgs);
            GroupList groupList = GetRoot();
            groupList.SubControl.PerformLayout(null, String.Empty);
        }

        protected override void ScaleCore(float dx, float dy)
        {
            // Writes the fields directly, skipping the setters' checks and events. For dy 1.25:
            // header 27 becomes 33, step 5 becomes 6, minimum 50 becomes 62.
            _headerHeight = (int) (HeaderHeight*dy);
            _animatorStepSize = (int) (_animatorStepSize*dy);
            _minimumExpandedHeight = (int) (_minimumExpandedHeight*dy);
            base.ScaleCore(dx, dy);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (drgevent.Data.GetDataPresent(ContainsType.Name))
            {
                // KeyState bit 8 is the Ctrl key and bit 2 the right mouse button; either one
                // turns the drag into a copy, otherwise it is a move.
                if ((drgevent.KeyState & 8) == 8 || (drgevent.KeyState & 2) == 2)
                {
                    if (drgevent.Effect != DragDropEffects.Copy)
                    {
                        drgevent.Effect = DragDropEffects.Copy;
                    }
                }
                else
                {
                    if (drgevent.Effect != DragDropEffects.Move)
                    {
                        drgevent.Effect = DragDropEffects.Move;
                    }
                }
            }
            else if (drgevent.Data.GetDataPresent(ColumnHeader.ColumnObjectFormat.Name))
            {
                // Dragged column headers are shown as a link effect.
                if (drgevent.Effect != DragDropEffects.Link)
                {
                    drgevent.Effect = DragDropEffects.Link;
                }
            }
            else
            {
                // Data this container does not accept is handed to the parent container, so an
                // outer container can accept it.
                if (ParentContainer != null)
                {
                    ParentContainer.OnDragOver(drgevent);
                }
            }

            // The base handler runs in every branch, after the effect has been set.
            base.OnDragOver(drgevent);
        }

        /// <summary>
        /// Returns null here, but OnDragOver and OnDragDrop read ContainsType.Name, so a container
        /// that accepts drops needs a type that is not null.
        /// </summary>
        public virtual Type ContainsType
        {
            get { return null; }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // With || the column format is tested first, so a column drag never evaluates
            // ContainsType.
            if (drgevent.Data.GetDataPresent(ColumnHeader.ColumnObjectFormat.Name) ||
                drgevent.Data.GetDataPresent(ContainsType.Name))
            {
                int tagIndex = Count;
                // Drag coordinates are in screen space and are converted to the sub-control's
                // client space before hit-testing.
                Point point = SubControl.PointToClient(new Point(drgevent.X, drgevent.Y));
                Control child = SubControl.GetChildAtPoint(point);

                // A drop over empty space or a gap finds no child and keeps the default index
                // Count, the end of the list.
                if (child != null)
                {
                    // The upper half of a child inserts before it and the lower half after it: for
                    // Top 100 and Height 40, Y 110 gives the child's index and Y 130 gives that
                    // index + 1.
                    if (point.Y < (child.Top + (child.Height/2)))
                    {
                        tagIndex = IndexOf((Item) child);
                    }
                    else
                    {
                        tagIndex = IndexOf((Item) child) + 1;
                    }
                }

                if (drgevent.Data.GetDataPresent(ColumnHeader.ColumnObjectFormat.Name))
                {
                    // The single dragged column object is wrapped in a one-element list together
                    // with the computed index.
                    OnColumnDrop(new TagEventArgs(tagIndex, new ArrayList { drgevent.Data.GetData(ColumnHeader.ColumnObjectFormat.Name) }, this));
                }
                else if (drgevent.Effect == DragDropEffects.Copy)
                {
                    // Copy versus move comes from the Effect chosen in OnDragOver from the key
                    // state; the drop itself only raises a request.
                    OnRequestAdd(new TagEventArgs(tagIndex, (IList) drgevent.Data.GetData(ContainsType.Name), this));
                }
                else
                {
                    OnRequestMove(new TagEventArgs(tagIndex, (IList) drgevent.Data.GetData(ContainsType.Name), this));
                }
            }
            else
            {
                if (ParentContainer != null)
                {
                    ParentContainer.OnDragDrop(drgevent);
                }
            }

            base.OnDragDrop(drgevent);
        }

        /// <summary>
        /// Goes through the property setter, so the children are updated and
        /// MinimumExpandedHeightChanged is raised as well.
        /// </summary>
        protected void AutoCorrectMinimumExpandedHeight()
        {
            if (MinimumExpandedHeight < MinimumExpandedHeightInternal)
            {
                MinimumExpandedHeight = MinimumExpandedHeightInternal;
            }
        }

        /// <summary>
        /// Each On* method in this region raises its event only when a handler is attached, with
        /// this container as sender.
        /// </summary>
        protected virtual void OnCanResizeChanged(EventArgs eventArgs)
        {
            if (CanResizeChanged != null)
            {
                CanResizeChanged(this, eventArgs);
            }
        }

        protected virtual void OnCanExpandCollapseChanged(EventArgs eventArgs)
        {
            if (CanExpandCollapseChanged != null)
            {
                CanExpandCollapseChanged(this, eventArgs);
            }
        }

        protected virtual void OnShowExpandCollapseButtonChanged(EventArgs eventArgs)
        {
            if (ShowExpandCollapseButtonChanged != null)
            {
                ShowExpandCollapseButtonChanged(this, eventArgs);
            }
        }

        protected virtual void OnImagesEnabledChanged(EventArgs eventArgs)
        {
            if (ImagesEnabledChanged != null)
            {
                ImagesEnabledChanged(this, eventArgs);
            }
        }

        protected virtual void OnAnimationEnabledChanged(EventArgs eventArgs)
        {
            if (AnimationEnabledChanged != null)
            {
                AnimationEnabledChanged(this, eventArgs);
            }
        }

        protected virtual void OnAnimationIntervallChanged(EventArgs eventArgs)
        {
            if (AnimationIntervallChanged != null)
            {
                AnimationIntervallChanged(this, eventArgs);
            }
        }

        protected virtual void OnAnimationStepSizeChanged(EventArgs eventArgs)
        {
            if (AnimationStepSizeChanged != null)
            {
                AnimationStepSizeChanged(this, eventArgs);
            }
        }

        protected virtual void OnHeaderHeightChanged(EventArgs eventArgs)
        {
            if (HeaderHeightChanged != null)
            {
                HeaderHeightChanged(this, eventArgs);
            }
        }

        protected virtual void OnScrollStateChanged(EventArgs e)
        {
            if (ScrollStateChanged != null)
            {
                ScrollStateChanged(this, e);
            }
        }

        protected virtual void OnMinimumExpandedHeightChanged(EventArgs eventArgs)
        {
            if (MinimumExpandedHeightChanged != null)
            {
                MinimumExpandedHeightChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// Returns false, so the sub-control's command keys are left unhandled unless a subclass
        /// overrides this.
        /// </summary>
        protected virtual bool ProccessCommandKey(Keys keyData)
        {
            return false;
        }

        protected virtual void OnBorderStyleChanged(EventArgs eventArgs)
        {
            if (BorderStyleChanged != null)
            {
                BorderStyleChanged(this, eventArgs);
            }
        }

        protected virtual void OnAdded(ItemEventArgs eventArgs)
        {
            if (ItemAdded != null)
            {
                ItemAdded(this, eventArgs);
            }
        }

        protected virtual void OnItemRemoved(ItemEventArgs eventArgs)
        {
            if (ItemRemoved != null)
            {
                ItemRemoved(this, eventArgs);
            }
        }

        #endregion protected methods

        #region private methods

        /// <summary>
        /// Only children that are Group instances have their padding adjusted; other items are
        /// skipped.
        /// </summary>
        private void AdjustDockPadding()
        {
            foreach (Control control in SubControl.Controls)
            {
                Group group = control as Group;
                if (group != null)
                {
                    group.AdjustDockPadding();
                }
            }
        }

        /// <summary>
        /// These private handlers re-raise child events through this container's own On* methods,
        /// so each nesting level forwards them upward.
        /// </summary>
        private void ItemColumnClick(object sender, ColumnEventArgs columnEventArgs)
        {
            OnColumnClick(columnEventArgs);
        }

        private void ItemAddItemClick(object sender, ItemEventArgs itemEventArgs)
        {
            OnAddItemClick(itemEventArgs);
        }

        private void ControlKeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        private void SubControlCommandKeyPress(object sender, KeyEventArgs e)
        {
            // The return value of ProccessCommandKey decides whether the key press counts as
            // handled.
            e.Handled = ProccessCommandKey(e.KeyData);
        }

        private void SubControlScrollStateChanged(object sender, EventArgs e)
        {
            OnScrollStateChanged(e);
        }

        private void Item_Collapsing(object sender, ItemCancelEventArgs itemCancelEventArgs)
        {
            OnCollapsing(itemCancelEventArgs);
        }

        private void Item_Collapsed(object sender, ItemEventArgs itemEventArgs)
        {
            OnCollapsed(itemEventArgs);
        }

        private void Item_Expanding(object sender, ItemCancelEventArgs itemCancelEventArgs)
        {
            OnExpanding(itemCancelEventArgs);
        }

        private void Item_Expanded(object sender, ItemEventArgs itemEventArgs)
        {
            // Goes to the OnExpanded override above, so a child expanding also lays out the root
            // and scrolls to any pending item.
            OnExpanded(itemEventArgs);
        }

        private void ItemRequestAdd(object sender, TagEventArgs tagEventArgs)
        {
            OnRequestAdd(tagEventArgs);
        }

        private void ItemRequestMove(object sender, TagEventArgs tagEventArgs)
        {
            OnRequestMove(tagEventArgs);
        }

        private void ItemColumnDrop(object sender, TagEventArgs tagEventArgs)
        {
            OnColumnDrop(tagEventArgs);
        }

        private void ItemItemDoubleClick(object sender, ItemEventArgs e)
        {
            OnItemDoubleClick(e);
        }

        private void ItemAttachmentClick(object sender, ItemEventArgs e)
        {
            OnAttachmentClick(e);
        }

        /// <summary>
        /// Hands out the sub-control's own enumerator, so foreach visits children from public index
        /// Count - 1 down to 0.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return SubControl.Controls.GetEnumerator();
        }

        #endregion private methods
    }
}
