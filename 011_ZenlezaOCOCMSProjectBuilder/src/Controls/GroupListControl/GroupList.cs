/*
 * Implements a Windows Forms list control that shows groups of rows beneath a column header, with
 * a horizontal scrollbar that appears when the main text column would be too narrow. Items form a
 * tree of ItemContainer children. The selection list is kept to siblings of its first entry, which
 * acts as the anchor for toggle and range selection. ActiveSelection is a separate keyboard cursor
 * that Ctrl/Shift plus the arrow keys and space move and toggle. Adding or removing items or
 * columns, resizing, scrolling or scaling reruns InvalidateRolesEdge, which recomputes the column
 * edge points and the scrollbar range. Enter and leave notifications from the header and the list
 * body are raised again as events of this control.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.EventHandlers;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl
{
    public class GroupList : ItemContainer, ISupportInitialize
    {
        /// <summary>
        /// Both formats are looked up by name through DataFormats.GetFormat, which registers the
        /// name as a clipboard format the first time it is used.
        /// </summary>
        public static readonly DataFormats.Format ContainerObjectFormat =
            DataFormats.GetFormat("WorkflowNodesContainer");

        public static readonly DataFormats.Format ItemObjectFormat =
            DataFormats.GetFormat("WorkflowNodes");

        /// <summary>
        /// These defaults seed the matching fields below and feed the [DefaultValue] attributes, so
        /// the designer only serializes values that differ from them.
        /// </summary>
        private const int DefaultItemHeight = 34;
        private const int DefaultMinimumColumnWidth = 75;
        private const int DefaultMinimumMainColumnWidth = 150;
        /// <summary>
        /// Fixed right-hand gap used by the edge layout in InvalidateRolesEdge: it is subtracted
        /// from the fallback roles edge and from the right column edge, and it is counted once in
        /// the main column width sum.
        /// </summary>
        private const int ItemMarginRight = 15;
        private Item _activeSelection;
        /// <summary>
        /// Palette that GetNextColumnColor draws from when a column is added without its own
        /// colour. SetColumnColors replaces it with the caller's array itself, so later edits to
        /// that array change which colours are picked.
        /// </summary>
        private Color[] _columnColors = new[]
         {
             Color.SteelBlue,
             Color.BurlyWood,
             Color.OliveDrab,
             Color.IndianRed,
             Color.Turquoise,
             Color.SeaGreen,
             Color.RosyBrown
         };

        private readonly System.Collections.Generic.List<GroupListColumn> _columns =
            new System.Collections.Generic.List<GroupListColumn>();

        private Point _columnEdgeLeft;
        private Point _columnEdgeRight;
        private ColumnHeader _header;
        private HScrollBar _hScrollBar;
        private Color _headerColor = SystemColors.ControlDark;
        private Color _headerTextColor = SystemColors.ControlLightLight;
        private int _itemHeight = DefaultItemHeight;
        private int _itemMarginLeft = 10;
        private int _minimumColumnWidth = DefaultMinimumColumnWidth;
        private int _minimumMainColumnWidth = DefaultMinimumMainColumnWidth;
        private readonly bool _multiselect = true;
        private int _roleDividerWidth = 10;
        /// <summary>
        /// Holds the selected items in the order they were added. Index 0 is the anchor: toggling,
        /// range selection and Shift-arrow moves only act on items that share its parent container.
        /// </summary>
        private readonly ArrayList _selectedItems = new ArrayList();
        private GroupListColumn _selectedColumn;

        /// <summary>
        /// InitializeComponent creates _header and the body's child controls, so the Enter and
        /// Leave handlers can only be attached after it has run.
        /// </summary>
        public GroupList() : base(true)
        {
            SetStyle(ControlStyles.ContainerControl, true);
            SetStyle(ControlStyles.Selectable, true);

            InitializeComponent();
            SubControl.Enter += SubControl_Enter;
            SubControl.Leave += SubControl_Leave;

            _header.Enter += _header_Enter;
            _header.Leave += _header_Leave;
        }


        /// <summary>
        /// Setting Text also invalidates the header so it repaints after the change.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                _header.Invalidate();
            }
        }

        public GroupListColumn SelectedColumn
        {
            get { return _selectedColumn; }
            // The setter only acts when the value really changes. When it does, it repaints the
            // header, moves focus to the header and raises ColumnSelectionChanged. Setting the
            // same column again does not move focus.
            set
            {
                if (_selectedColumn != value)
                {
                    _selectedColumn = value;
                    _header.Invalidate();
                    _header.Focus();
                    OnColumnSelectionChanged(EventArgs.Empty);
                }
            }
        }

        public bool HeaderHasFocus
        {
            get { return _header.ContainsFocus; }
        }


        public Item ActiveSelection
        {
            get { return _activeSelection; }
            // Both the previous and the new cursor item are invalidated so their highlight
            // repaints, and the new item is scrolled into view in the body. Assigning null only
            // repaints the old item.
            set
            {
                if (_activeSelection != null)
                {
                    _activeSelection.Invalidate();
                }
                _activeSelection = value;
                if (_activeSelection != null)
                {
                    _activeSelection.Invalidate();
                    SubControl.ScrollControlIntoView(_activeSelection);
                }
            }
        }

        [Description("The minimum width of the main or text column.")]
        [DefaultValue(DefaultMinimumMainColumnWidth)]
        [Category("Layout")]
        public int MinimumMainColumnWidth
        {
            get { return _minimumMainColumnWidth; }
            set { _minimumMainColumnWidth = value; }
        }

        [Category("Layout")]
        [Description("The minimum width for a column.")]
        [DefaultValue(DefaultMinimumColumnWidth)]
        public int MinimumColumnWidth
        {
            get { return _minimumColumnWidth; }
            set { _minimumColumnWidth = value; }
        }

        [Category("Appearance")]
        public Color HeaderColor
        {
            get { return _headerColor; }
            set
            {
                _headerColor = value;
                OnHeaderColorChanged(EventArgs.Empty);
            }
        }

        [Category("Appearance")]
        public Color HeaderTextColor
        {
            get { return _headerTextColor; }
            set
            {
                _headerTextColor = value;
                OnHeaderTextColorChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the internal list itself. Callers that add or remove through it bypass AddColumn
        /// and RemoveColumn, so no colour, width or TextChanged hook is set and the edges are not
        /// recomputed.
        /// </summary>
        [Browsable(false)]
        public System.Collections.Generic.IList<GroupListColumn> Columns
        {
            get { return _columns; }
        }

        [Category("Layout")]
        [Description("The height of the selectable row within a the group.")]
        [DefaultValue(DefaultItemHeight)]
        public int ItemHeight
        {
            get { return _itemHeight; }
            set { _itemHeight = value; }
        }

        public event EventHandler AddColumnClick;
        public event EventHandler<MoveColumnEventArgs> MoveColumn;
        public event EventHandler HeaderColorChanged;
        public event EventHandler HeaderTextColorChanged;
        public event EventHandler SelectionChanged;
        public event EventHandler ColumnSelectionChanged;
        public event EventHandler ListEnter;
        public event EventHandler ListLeave;
        public event EventHandler HeaderEnter;
        public event EventHandler HeaderLeave;

        /// <summary>
        /// Every change to the item set reruns InvalidateRolesEdge, because the deepest leaf row
        /// decides where the roles edge sits.
        /// </summary>
        public override void InsertAt(int index, Item item)
        {
            base.InsertAt(index, item);
            InvalidateRolesEdge();
        }

        public override void Remove(Item item)
        {
            base.Remove(item);
            InvalidateRolesEdge();
        }

        public void SetColumnColors(Color[] colors)
        {
            _columnColors = colors;
        }

        public Color[] GetColumnColors()
        {
            return _columnColors;
        }

        public void AddColumn(GroupListColumn column)
        {
            AddColumn(column, null);
        }

        /// <summary>
        /// Prepares the column before it is stored. A missing colour is replaced with the
        /// least-used palette colour, the width is measured by the header, and a TextChanged hook
        /// keeps the width current. Then the column is inserted or appended and made the selected
        /// column.
        /// </summary>
        public void AddColumn(GroupListColumn column, int? index)
        {
            if (column == null)
                throw new ArgumentNullException("column");
            // Color.Empty marks a column with no colour of its own. Any other colour is kept, even
            // if it already appears in the palette.
            if (column.Color == Color.Empty)
                column.Color = GetNextColumnColor();
            column.Width = _header.CalculateColumnWidth(column);
            column.TextChanged += GroupListColumnTextChanged;

            // A non-null index must lie between 0 and Columns.Count, otherwise List.Insert throws.
            // By then the colour, the width and the TextChanged hook have already been set on the
            // column.
            if (index != null)
                _columns.Insert(index.Value, column);
            else
                _columns.Add(column);
            // Going through the SelectedColumn setter focuses the header and raises
            // ColumnSelectionChanged for the new column.
            SelectedColumn = column;


            InvalidateRolesEdge();
        }

        /// <summary>
        /// Removing a column that is not in the list leaves the list unchanged, but the column
        /// selection is still cleared and the edges are recomputed.
        /// </summary>
        public void RemoveColumn(GroupListColumn column)
        {
            if (column == null)
                throw new ArgumentNullException("column");
            column.TextChanged -= GroupListColumnTextChanged;
            _columns.Remove(column);
            SelectedColumn = null;

            InvalidateRolesEdge();
        }


        public void SetSelectedItems(Item item)
        {
            SetSelectedItems(new[] {item});
        }

        public void TongleSelectedItems(Item item)
        {
            TongleSelectedItems(new[] {item});
        }

        /// <summary>
        /// Returns a new array in selection order, so the first element is the anchor.
        /// </summary>
        public Item[] GetSelectedItems()
        {
            return (Item[]) _selectedItems.ToArray(typeof (Item));
        }

        public bool IsSelected(Item item)
        {
            return _selectedItems.IndexOf(item) >= 0;
        }

        /// <summary>
        /// If the item itself is selected, only that entry is removed. Otherwise, for a container,
        /// the call recurses into each child, so deselecting a group deselects its descendants.
        /// SelectionChanged is raised on every call, recursive ones included: a group with three
        /// unselected leaf children raises it four times.
        /// </summary>
        public void RemoveSelection(Item item)
        {
            if (IsSelected(item))
                _selectedItems.Remove(item);
            else
            {
                var ic = item as ItemContainer;
                if (ic != null && ic.Count > 0)
                {
                    foreach (Item itm in ic)
                    {
                        RemoveSelection(itm);
                    }
                }
            }
            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// If something is already selected, each item that shares the anchor's parent flips in or
        /// out of the selection and the others are ignored. If nothing is selected, all given items
        /// are added without a parent check. SuspendLayout and ResumeLayout batch the scrolling
        /// done by EnsureVisible.
        /// </summary>
        public void TongleSelectedItems(Item[] items)
        {
            SuspendLayout();
            if (!_multiselect)
            {
                ClearSelected();
                _selectedItems.Add(items[0]);
                InvalidateContainers(items[0]);
            }
            else if (_selectedItems.Count > 0)
            {
                foreach (Item item in items)
                {
                    // The check compares against the current index 0. If the anchor itself is
                    // toggled out, the next entry becomes the anchor for the remaining items.
                    if (item.ParentContainer ==
                        ((Item) _selectedItems[0])
                            .ParentContainer)
                    {
                        if (_selectedItems.IndexOf(item) < 0)
                        {
                            _selectedItems.Add(item);
                            item.Invalidate();
                            item.EnsureVisible();
                        }
                        else
                        {
                            _selectedItems.Remove(item);
                            item.Invalidate();
                        }
                    }
                }
            }
            else
            {
                // With an empty selection the first given item becomes the anchor.
                _selectedItems.AddRange(items);
                foreach (Item item in items)
                {
                    item.EnsureVisible();
                    item.Invalidate();
                }
            }
            ResumeLayout(true);

            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Replaces the whole selection. The array must hold at least one item, because items[0]
        /// picks the container the selection is limited to.
        /// </summary>
        public void SetSelectedItems(Item[] items)
        {
            ClearSelected();
            if (!_multiselect)
            {
                _selectedItems.Add(items[0]);
                InvalidateContainers(items[0]);
            }
            else
            {
                // Items whose parent differs from items[0]'s are dropped. For example, [a in P, b
                // in Q, c in P] selects only a and c.
                ItemContainer container = items[0].ParentContainer;
                foreach (Item item in items)
                {
                    if (item.ParentContainer == container)
                    {
                        _selectedItems.Add(item);
                        item.Invalidate();
                        item.EnsureVisible();
                    }
                }
                // Repaints the chain of containers above the first item so group-level
                // highlighting updates.
                InvalidateContainers(items[0]);
            }
            OnSelectionChanged(EventArgs.Empty);
            
        }

        /// <summary>
        /// Returns one tag per selected item in selection order, null tags included, in a new list
        /// that can be changed without touching the selection.
        /// </summary>
        public virtual IList GetSelectedTags()
        {
            var tagList =
                new ArrayList(_selectedItems.Count);

            foreach (Item item in _selectedItems)
            {
                tagList.Add(item.Tag);
            }

            return tagList;
        }

        protected internal ArrayList SelectedItems
        {
            get { return _selectedItems; }
        }

        /// <summary>
        /// Detaches the column-click and add-item handlers from each top-level item before the
        /// header and scrollbar are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                foreach (Item item in this)
                {
                    item.ColumnClick -= ItemColumnClick;
                    item.AddItemClick -= item_AddItemClick;
                }
                _header.Dispose();
                _hScrollBar.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A new width changes the space left for the main column, so the edges and the scrollbar
        /// are recomputed.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            InvalidateRolesEdge();
        }

        protected override bool ProccessCommandKey(Keys keyData)
        {
            // Or-ing Control and Shift into both sides ignores whether those two modifiers are
            // held, but any other modifier still breaks the match. Down, Ctrl+Down, Shift+Down and
            // Ctrl+Shift+Down all match; Alt+Down does not.
            if ((keyData | Keys.Control | Keys.Shift) ==
                (Keys.Control | Keys.Shift | Keys.Down))
            {
                SelectNext();
                return true;
            }
            if ((keyData | Keys.Control | Keys.Shift) ==
                (Keys.Control | Keys.Shift | Keys.Up))
            {
                SelectPrevious();
                return true;
            }
            return false;
        }


        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Space with any mix of Ctrl and Shift toggles the cursor item. The event is marked
            // handled but is still passed to the base handler.
            if ((e.KeyData | Keys.Control | Keys.Shift) ==
                 (Keys.Control | Keys.Shift | Keys.Space))
            {
                if (ActiveSelection != null)
                    TongleSelectedItems(ActiveSelection);
                e.Handled = true;
            }


            base.OnKeyDown(e);
        }


        protected override void OnScrollStateChanged(EventArgs e)
        {
            InvalidateRolesEdge();
            base.OnScrollStateChanged(e);
        }

        /// <summary>
        /// Scales the minimum widths by dx and the item height by dy, truncating toward zero;
        /// checked throws OverflowException if a result leaves the int range. For example, dx =
        /// 1.25 turns 150 into 187 and 75 into 93. Column widths are measured again before the base
        /// scaling, and the edges are recomputed after it.
        /// </summary>
        protected override void ScaleCore(float dx, float dy)
        {
            _minimumColumnWidth = checked ((int) (_minimumColumnWidth*dx));
            _minimumMainColumnWidth = checked((int) (_minimumMainColumnWidth * dx));
            _itemHeight = checked((int) (_itemHeight*dy));
            foreach (GroupListColumn column in _columns)
            {
                column.Width = _header.CalculateColumnWidth(column);
            }
            base.ScaleCore(dx, dy);
            InvalidateRolesEdge();
        }

        protected virtual void OnMoveColumn(MoveColumnEventArgs e)
        {
            if (MoveColumn != null)
            {
                MoveColumn(this, e);
            }
        }

        protected virtual void OnHeaderColorChanged(EventArgs e)
        {
            if (HeaderColorChanged != null)
            {
                HeaderColorChanged(this, e);
            }
        }

        protected virtual void OnHeaderTextColorChanged(EventArgs e)
        {
            if (HeaderTextColorChanged != null)
            {
                HeaderTextColorChanged(this, e);
            }
        }

        protected void OnAddColumnClick(EventArgs e)
        {
            if (AddColumnClick != null)
            {
                AddColumnClick(this, e);
            }
        }

        /// <summary>
        /// Focus moves to the list body before the event is raised. SelectRoot depends on this
        /// order when it hands focus back to the header.
        /// </summary>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            SubControl.Focus();
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        protected virtual void OnColumnSelectionChanged(EventArgs e)
        {
            if (ColumnSelectionChanged != null)
            {
                ColumnSelectionChanged(this, e);
            }
        }

        protected virtual void OnListEnter(EventArgs e)
        {
            if (ListEnter != null)
            {
                ListEnter(this, e);
            }
        }

        protected virtual void OnListLeave(EventArgs e)
        {
            if (ListLeave != null)
            {
                ListLeave(this, e);
            }
        }

        protected virtual void OnHeaderEnter(EventArgs e)
        {
            if (HeaderEnter != null)
            {
                HeaderEnter(this, e);
            }
        }

        protected virtual void OnHeaderLeave(EventArgs e)
        {
            if (HeaderLeave != null)
            {
                HeaderLeave(this, e);
            }
        }


        /// <summary>
        /// When the scrollbar is hidden this is 0, because InvalidateRolesEdge resets Value when it
        /// hides the bar.
        /// </summary>
        internal int ColumnScrollModifier
        {
            get { return _hScrollBar.Value; }
        }

        internal int ItemMarginLeft
        {
            get { return _itemMarginLeft; }
            set { _itemMarginLeft = value; }
        }


        internal bool ContainerHasFocus
        {
            get { return SubControl.ContainsFocus; }
        }

        internal int RoleDividerWidth
        {
            get { return _roleDividerWidth; }
            set { _roleDividerWidth = value; }
        }

        internal void PerformAddColumnClick()
        {
            OnAddColumnClick(EventArgs.Empty);
        }

        internal void PerformMoveColumn(object column, int index)
        {
            OnMoveColumn(new MoveColumnEventArgs(column, index));
        }

        /// <summary>
        /// Both edge points are kept in client coordinates with Y = 0, so the result is the screen
        /// position of the top of the control at that X. They are only refreshed by
        /// InvalidateRolesEdge.
        /// </summary>
        internal Point GetColumnEdgeLeft()
        {
            return PointToScreen(_columnEdgeLeft);
        }

        internal Point GetColumnEdgeRight()
        {
            return PointToScreen(_columnEdgeRight);
        }

        internal void SelectRoot()
        {
            SelectedColumn = null;

            // SetSelectedItems raises SelectionChanged, whose handlers read the active row set
            // before it, and focuses the list body, so focus is handed back to the header at the
            // end. Keep this order.
            ActiveSelection = this;
            SetSelectedItems(this);
            _header.Focus();
        }

        /// <summary>
        /// Selects the range from the anchor to item, inclusive, when both share a parent. With no
        /// selection nothing happens and no event is raised. If the parents differ, the selection
        /// stays as it was but SelectionChanged is still raised.
        /// </summary>
        internal void SelectTo(Item item)
        {
            if (_selectedItems.Count > 0)
            {
                var first = (Item) _selectedItems[0];
                ItemContainer parent = first.ParentContainer;
                if (parent == item.ParentContainer)
                {
                    SuspendLayout();
                    ClearSelected();
                    int st = parent.IndexOf(first);
                    int fin = parent.IndexOf(item);


                    // The step is the sign of fin - st, so the loop walks toward fin in either
                    // direction and stops just before it. For st = 2 and fin = 5 it adds 2, 3 and
                    // 4; for st = 5 and fin = 2 it adds 5, 4 and 3; for equal indexes it adds
                    // nothing.
                    for (int i = st;
                         i != fin;
                         i = checked (i + ((fin - st)/Math.Abs(fin - st))))
                    {
                        _selectedItems.Add(parent[i]);
                        parent[i].Invalidate();
                    }

                    // Adding the target after the loop completes the inclusive range. Because the
                    // loop begins at st, the old anchor stays at index 0 for the next range
                    // selection.
                    _selectedItems.Add(item);
                    InvalidateContainers(item);
                    ResumeLayout();
                }
                OnSelectionChanged(EventArgs.Empty);
                
            }
        }

        /// <summary>
        /// Lays out the columns and the scrollbar from the deepest leaf row. The roles edge is the
        /// X of that row's edge; the main column gets whatever width the columns, the margins and
        /// twice the gap right of the roles edge leave over. If that is under the minimum, the
        /// scrollbar covers the shortfall.
        /// </summary>
        private void InvalidateRolesEdge()
        {
            int foundLevel = 0;
            var foundItem = (Item) null;
            // Each top-level item starts at level 0 and is counted as level 1 inside
            // FindRolesEdge.
            foreach (Item item in this)
                FindRolesEdge(item, 0, ref foundLevel, ref foundItem);
            int rolesEdge;
            if (foundItem != null)
            {
                // The deepest leaf's edge comes back in screen coordinates and is converted to the
                // client X of this control.
                rolesEdge = PointToClient(((GroupRow) foundItem).GetEdge()).X;
            }
            else
            {
                // With no leaf rows at all, the roles edge falls back to 15 pixels inside the
                // right side of the body.
                rolesEdge = checked(SubControl.Right - ItemMarginRight);
            }
            int columnLength = CalculateColumnLength();
            // Example: Width 696, roles edge 680, and two 75-wide columns, giving a column length
            // of 160. Then 696 - ((16 * 2) + 10 + 15 + 160) = 479.
            int mainColWidth = checked(Width - ((Width - rolesEdge)*2 + _itemMarginLeft + ItemMarginRight + columnLength));
            if (mainColWidth < _minimumMainColumnWidth)
            {
                // Windows Forms scrollbars reach at most Maximum - LargeChange + 1, so adding
                // LargeChange - 1 makes the shortfall the largest value. With a main width of 100
                // and LargeChange 500, Maximum is 549 and Value runs from 0 to 50.
                _hScrollBar.Maximum = checked(_minimumMainColumnWidth - mainColWidth +
                                      _hScrollBar.LargeChange - 1);
                _hScrollBar.Visible = true;
                mainColWidth = _minimumMainColumnWidth;
            }
            else
            {
                // Value is reset before the bar is hidden so no horizontal offset remains while
                // the bar cannot be seen.
                _hScrollBar.Value = 0;
                _hScrollBar.Visible = false;
            }
            // Continuing the example: 479 + 16 + 10 = 505 for the left column edge, and 680 - 15 =
            // 665 for the right.
            int columnedge_X = checked(((mainColWidth + (Width - rolesEdge)) + _itemMarginLeft));
            _columnEdgeLeft = new Point(columnedge_X, 0);
            _columnEdgeRight = new Point(checked (rolesEdge - ItemMarginRight), 0);
            Invalidate(true);
        }

        /// <summary>
        /// Walks up the ParentContainer chain and repaints each container without its children,
        /// stopping at this list, which is never invalidated here. Passing the list itself does
        /// nothing.
        /// </summary>
        private void InvalidateContainers(Item listItem)
        {
            while (listItem != this)
            {
                listItem.Invalidate(false);
                listItem = listItem.ParentContainer;
            }
        }

        /// <summary>
        /// Moves the cursor forward. With no cursor, the first top-level item is toggled and
        /// becomes the cursor.
        /// </summary>
        private void SelectNext()
        {
            if (ActiveSelection == null && Count > 0)
            {
                TongleSelectedItems(this[0]);
                ActiveSelection = this[0];
                return;
            }

            if (Count > 0)
            {
                bool Control = (ModifierKeys & Keys.Control) == Keys.Control;
                bool Shift = (ModifierKeys & Keys.Shift) == Keys.Shift;
                // True when Ctrl or Shift is held; the move then stays among the current item's
                // siblings instead of walking the tree.
                bool SameContainer = _multiselect && (Control ? true : Shift);

                var nodeItem = ActiveSelection as ItemContainer;


                #region Same Container <

                if (SameContainer)
                {
                    Item selection = ActiveSelection;
                    ItemContainer container = selection.ParentContainer;
                    int index = container.IndexOf(selection);
                    if ((index + 1) < container.Count)
                    {
                        ActiveSelection = container[index + 1];
                        // Ctrl alone only moves the cursor, and space toggles later. With Shift,
                        // the selection grows or shrinks toward the anchor.
                        if (!Control)
                        {
                            // If the anchor lies after the old cursor position, the move heads
                            // back toward it, so the old item is deselected. Otherwise the new
                            // item is added. For example, with the anchor at 5 and the cursor at
                            // 3, Shift+Down moves to 4 and deselects 3. Stepping past the last
                            // sibling does nothing.
                            if (_selectedItems.Count > 0 &&
                                ((Item) _selectedItems[0]).ParentContainer.IndexOf((Item) _selectedItems[0])
                                > index)
                            {
                                TongleSelectedItems(selection);
                            }
                            else
                            {
                                TongleSelectedItems(ActiveSelection);
                            }
                        }
                    }
                }

                #endregion

                else
                {
                    // Plain Down is depth-first: a container with children steps into its first
                    // child.
                    if (nodeItem != null && nodeItem.Count > 0)
                    {
                        ActiveSelection = nodeItem[0];
                        SetSelectedItems(nodeItem[0]);
                    }
                    else
                    {
                        // Otherwise the walk climbs until some ancestor has a next sibling and
                        // selects it. From the last item in the tree the loop reaches the list and
                        // nothing changes.
                        Item item = ActiveSelection;
                        while (item != this)
                        {
                            ItemContainer parentItem = item.ParentContainer;
                            int index = parentItem.IndexOf(item);
                            if (index < parentItem.Count - 1)
                            {
                                ActiveSelection = parentItem[index + 1];
                                SetSelectedItems(parentItem[index + 1]);
                                break;
                            }
                            item = parentItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of SelectNext that moves the cursor backward, including its start-up case when
        /// there is no cursor.
        /// </summary>
        private void SelectPrevious()
        {
            if (ActiveSelection == null && Count > 0)
            {
                TongleSelectedItems(this[0]);
                ActiveSelection = this[0];
                return;
            }

            if (Count > 0)
            {
                bool Control = (ModifierKeys & Keys.Control) == Keys.Control;
                bool Shift = (ModifierKeys & Keys.Shift) == Keys.Shift;
                bool SameContainer = _multiselect && (Control ? true : Shift);

                Item selection = ActiveSelection;
                ItemContainer container = selection.ParentContainer;
                int index = container.IndexOf(selection);

                if (SameContainer)
                {
                    if (index > 0)
                    {
                        ActiveSelection = container[index - 1];
                        if (!Control)
                        {
                            // Mirror of the SelectNext test: an anchor before the old cursor means
                            // the move shrinks the range, so the old item is deselected.
                            if (_selectedItems.Count > 0 &&
                                ((Item) _selectedItems[0]).ParentContainer.IndexOf((Item) _selectedItems[0])
                                < index)
                            {
                                TongleSelectedItems(selection);
                            }
                            else
                            {
                                TongleSelectedItems(ActiveSelection);
                            }
                        }
                    }
                }
                else
                {
                    // Plain Up from a first child selects its parent container. A first item at
                    // the top level stays put.
                    if (index > 0 || container != this)
                    {
                        if (index == 0)
                        {
                            ActiveSelection = container;
                            SetSelectedItems(container);
                        }
                        else
                        {
                            // The previous sibling is entered at its last, deepest descendant, the
                            // reverse of SelectNext's depth-first order.
                            Item itm = container[index - 1];
                            var cnt = itm as ItemContainer;
                            while (cnt != null && cnt.Count > 0)
                            {
                                itm = cnt[cnt.Count - 1];
                                cnt = itm as ItemContainer;
                            }
                            ActiveSelection = itm;
                            SetSelectedItems(itm);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Depth-first search for the deepest leaf item. Containers only recurse and are never
        /// chosen themselves, even when empty. The strict &gt; keeps the first leaf met at the
        /// deepest level, so later leaves at the same depth do not replace it.
        /// </summary>
        private static void FindRolesEdge(Item listItem, int currentlevel, ref int foundlevel, ref Item foundItem)
        {
            currentlevel = checked (currentlevel + 1);
            var container = listItem as ItemContainer;
            if (container != null)
            {
                foreach (Item child in container)
                {
                    FindRolesEdge(child, currentlevel,
                                  ref foundlevel,
                                  ref foundItem);
                }
            }

            else if (currentlevel > foundlevel)
            {
                foundlevel = currentlevel;
                foundItem = listItem;
            }
        }

        /// <summary>
        /// Picks the palette colour used by the fewest columns; the strict &lt; makes ties go to
        /// the earlier entry. With SteelBlue and BurlyWood in use once each, it returns OliveDrab.
        /// An empty palette throws at _columnColors[0].
        /// </summary>
        private Color GetNextColumnColor()
        {
            int foundcount = int.MaxValue;
            Color foundColor = _columnColors[0];
            foreach (Color color in _columnColors)
            {
                int currentcount = 0;
                foreach (GroupListColumn column in _columns)
                {
                    if (column.Color == color)
                        currentcount = checked (currentcount + 1);
                }
                if (currentcount < foundcount)
                {
                    foundcount = currentcount;
                    foundColor = color;
                }
            }
            return foundColor;
        }

        private void SubControl_Leave(object sender, EventArgs e)
        {
            OnListLeave(e);
        }


        private void item_AddItemClick(object sender, ItemEventArgs itemEventArgs)
        {
            OnAddItemClick(itemEventArgs);
        }


        private void _header_Enter(object sender, EventArgs e)
        {
            OnHeaderEnter(e);
        }

        private void _header_Leave(object sender, EventArgs e)
        {
            OnHeaderLeave(e);
        }

        private void SubControl_Enter(object sender, EventArgs e)
        {
            OnListEnter(e);
        }

        /// <summary>
        /// Sums the column widths plus one _itemMarginLeft gap between each neighbouring pair. Two
        /// 75-wide columns give 10 + 150 = 160; no columns give 0.
        /// </summary>
        private int CalculateColumnLength()
        {
            if (_columns.Count == 0)
                return 0;
            int length = checked (_itemMarginLeft*(_columns.Count - 1));
            foreach (GroupListColumn column in _columns)
            {
                length = checked (length + column.Width);
            }
            return length;
        }


        private void _hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        private void ItemColumnClick(object sender, ColumnEventArgs eventArgs)
        {
            OnColumnClick(eventArgs);
        }

        /// <summary>
        /// Renaming a column can change its measured width, so the width is measured again and the
        /// edges are recomputed.
        /// </summary>
        private void GroupListColumnTextChanged(object sender, EventArgs e)
        {
            var column = (GroupListColumn) sender;
            column.Width = _header.CalculateColumnWidth(column);
            InvalidateRolesEdge();
        }


        /// <summary>
        /// The containers above the first selected item and every selected item are repainted
        /// before the list is cleared, since clearing first would leave nothing to repaint.
        /// </summary>
        private void ClearSelected()
        {
            if (_selectedItems.Count > 0)
            {
                InvalidateContainers(_selectedItems[0] as Item);
            }
            foreach (Item item in _selectedItems)
            {
                item.Invalidate();
            }
            _selectedItems.Clear();
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private readonly Container components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._header = new ColumnHeader();
            this._hScrollBar = new HScrollBar();
            SuspendLayout();
            // 
            // SubControl
            // 
            this.SubControl.AutoScroll = true;
            this.SubControl.Dock = DockStyle.Fill;
            this.SubControl.DockPadding.All = 1;
            this.SubControl.Location = new Point(1, 32);
            this.SubControl.Name = "SubControl";
            this.SubControl.Size = new Size(694, 474);
            // 
            // _header
            // 
            this._header.BackColor = SystemColors.Control;
            this._header.Dock = DockStyle.Top;
            this._header.ForeColor = SystemColors.ControlText;
            this._header.Location = new Point(1, 1);
            this._header.Name = "_header";
            this._header.Size = new Size(694, 31);
            this._header.TabIndex = 20;
            // 
            // _hScrollBar
            // 
            this._hScrollBar.Dock = DockStyle.Bottom;
            this._hScrollBar.LargeChange = 500;
            this._hScrollBar.Location = new Point(1, 506);
            this._hScrollBar.Maximum = 1000;
            this._hScrollBar.Name = "_hScrollBar";
            this._hScrollBar.Size = new Size(694, 21);
            this._hScrollBar.SmallChange = 400;
            this._hScrollBar.TabIndex = 30;
            this._hScrollBar.Visible = false;
            this._hScrollBar.ValueChanged +=
                new EventHandler(this._hScrollBar_ValueChanged);
            // 
            // Control
            // 
            this.Controls.Add(this._hScrollBar);
            this.Controls.Add(this._header);
            this.DockPadding.All = 1;
            this.ExpandedHeight = 528;
            this.Location = new Point(100, 100);
            this.Name = "GroupList";
            this.Size = new Size(696, 528);
            this.Controls.SetChildIndex(this._header, 0);
            this.Controls.SetChildIndex(this._hScrollBar, 0);
            this.Controls.SetChildIndex(SubControl, 0);
            ResumeLayout(false);
        }

        #endregion

        #region ISupportInitialize Members


        /// <summary>
        /// In the designer only, an empty list is filled with sample content so the control has
        /// something to show: two columns, then two groups named Group 0 and Group 1 with three
        /// rows each. The columns are added before the groups.
        /// </summary>
        public void BeginInit()
        {
            if (DesignMode && Count == 0)
            {
                Text = "Group Item Control";
                AddColumn(new GroupListColumn(null, "Column 1"));
                AddColumn(new GroupListColumn(null, "Column 2"));

                for (int i = 0; i < 2; i = checked (i + 1))
                {
                    var grp = new Group(this);

                    var row1 = new GroupRow(grp) {Text = "Item 1"};

                    grp.Add(row1);

                    var row2 = new GroupRow(grp) {Text = "Item 2"};

                    grp.Add(row2);

                    var row3 = new GroupRow(grp) {Text = "Item 3"};

                    grp.Add(row3);

                    grp.Text = "Group " + i;

                    Add(grp);
                }
            }
        }

        public void EndInit()
        {
        }

        #endregion
    }
}
