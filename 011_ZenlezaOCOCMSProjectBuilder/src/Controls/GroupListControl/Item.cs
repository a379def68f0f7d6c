/*
 * Provides the base clickable, draggable row for a grouped list: it holds caption and border
 * appearance, hosts one child control, and turns mouse input into selection changes and
 * drag-and-drop. Each item keeps a reference to its containing ItemContainer, copies that
 * container's caption colors at construction and follows later color changes through subscribed
 * handlers. Selection is delegated to the GroupList found by walking up the ParentContainer chain.
 * A mouse-down either changes the selection at once or, for an item that is already selected,
 * defers it to mouse-up, so that a drag started by OnMouseMove can carry the whole current
 * selection. Expand and Collapse do nothing here and are meant for subclasses, which also raise
 * the expansion events through the protected On methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.EventHandlers;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl
{
    public class Item : UserControl
    {
        /// <summary>
        /// Lower bound for BorderWidth; the setter rejects anything below this or above 10.
        /// </summary>
        private const int DEFAULT_BORDER_WIDTH = 1;
        /// <summary>
        /// Pixels the pointer must travel on either axis after a mouse-down before a drag begins.
        /// </summary>
        private const int DRAG_BUFFER = 3;
        /// <summary>
        /// True from a mouse-down until the next mouse-up or until a drag starts, so a single press
        /// starts at most one drag.
        /// </summary>
        private bool _canStartDragging;
        private Color _activeCaptionColor = SystemColors.ActiveCaption;
        private Color _activeCaptionTextColor = SystemColors.ActiveCaptionText;
        private Color _borderColor = SystemColors.WindowFrame;
        private int _borderWidth = DEFAULT_BORDER_WIDTH;
        private Control _control;
        private Color _inactiveCaptionColor = SystemColors.InactiveCaption;
        private Color _inactiveCaptionTextColor = SystemColors.InactiveCaptionText;
        private bool _isExpanded = true;
        /// <summary>
        /// Press position in this item's client coordinates, used as the origin for the drag
        /// threshold.
        /// </summary>
        private Point _dragStart;
        /// <summary>
        /// Containing item. It is null when the parameterless constructor is used, and then no
        /// parent color changes are followed.
        /// </summary>
        private readonly ItemContainer _parent;
        private string _preText = string.Empty;
        /// <summary>
        /// Set when the press lands on an already selected item, so the selection change waits
        /// until mouse-up and a drag can still take the whole selection.
        /// </summary>
        private bool _selectOnMouseUp;

        public Item() : this(null) {}

        /// <summary>
        /// Clears ContainerControl and Selectable and turns on double-buffered user painting that
        /// also repaints on resize. With a parent, the four caption colors start from the parent's
        /// values, and handlers are subscribed so later parent changes reach this item.
        /// </summary>
        public Item(ItemContainer parent)
        {
            SetStyle(ControlStyles.ContainerControl | ControlStyles.Selectable, false);
            SetStyle(
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);

            _parent = parent;

            if (_parent != null)
            {
                _activeCaptionColor = _parent.ActiveCaptionColor;
                _activeCaptionTextColor = _parent.ActiveCaptionTextColor;
                _inactiveCaptionColor = _parent.InactiveCaptionColor;
                _inactiveCaptionTextColor = _parent.InactiveCaptionTextColor;
                _parent.BorderWidthChanged += _parent_BorderWidthChanged;
                _parent.BorderColorChanged += _parent_BorderColorChanged;
                _parent.ActiveCaptionColorChanged += _parent_ActiveCaptionColorChanged;
                _parent.ActiveCaptionTextColorChanged += _parent_ActiveCaptionTextColorChanged;
                _parent.InactiveCaptionColorChanged += _parent_InactiveCaptionColorChanged;
                _parent.InactiveCaptionTextColorChanged += _parent_InactiveCaptionTextColorChanged;
            }
        }

        /// <summary>
        /// Invalidates after storing the text so the painted caption shows the new value.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        [Description("The width of the borders.")]
        [Category("Appearance")]
        [DefaultValue(DEFAULT_BORDER_WIDTH)]
        public virtual int BorderWidth
        {
            get { return _borderWidth; }
            // Values outside 1 to 10 throw ArgumentOutOfRangeException, for example 0 or 11.
            // Setting the current value returns early without raising BorderWidthChanged, and this
            // setter does not repaint.
            set
            {
                if (value < DEFAULT_BORDER_WIDTH || value > 10)
                {
                    throw new ArgumentOutOfRangeException("value", value, "Value must be between 1 and 10.");
                }
                if (_borderWidth == value)
                {
                    return;
                }
                _borderWidth = value;
                OnBorderWidthChanged(EventArgs.Empty);
            }
        }

        [Category("Appearance")]
        [Description("The color of the borders.")]
        public virtual Color BorderColor
        {
            get { return _borderColor; }
            // An unchanged color raises nothing. Otherwise it raises BorderColorChanged and
            // invalidates this item together with its child controls.
            set
            {
                if (_borderColor == value)
                {
                    return;
                }
                _borderColor = value;
                OnBorderColorChanged(EventArgs.Empty);
                Invalidate(true);
            }
        }

        [Category("Appearance")]
        public virtual Color ActiveCaptionColor
        {
            get { return _activeCaptionColor; }
            // There is no equality check, so every assignment raises ActiveCaptionColorChanged and
            // repaints, including one made from the parent's change handler.
            set
            {
                _activeCaptionColor = value;
                OnActiveCaptionColorChanged(EventArgs.Empty);
                Invalidate();
            }
        }

        [Category("Appearance")]
        public virtual Color ActiveCaptionTextColor
        {
            get { return _activeCaptionTextColor; }
            set
            {
                _activeCaptionTextColor = value;
                OnActiveCaptionTextColorChanged(EventArgs.Empty);
                Invalidate();
            }
        }

        [Category("Appearance")]
        public virtual Color InactiveCaptionColor
        {
            get { return _inactiveCaptionColor; }
            set
            {
                _inactiveCaptionColor = value;
                OnInactiveCaptionColorChanged(EventArgs.Empty);
                Invalidate();
            }
        }

        [Category("Appearance")]
        public virtual Color InactiveCaptionTextColor
        {
            get { return _inactiveCaptionTextColor; }
            set
            {
                _inactiveCaptionTextColor = value;
                OnInactiveCaptionTextColorChanged(EventArgs.Empty);
                Invalidate();
            }
        }

        public virtual Image Icon { get; set; }

        [Browsable(false)]
        public ItemContainer ParentContainer
        {
            get { return _parent; }
        }

        [Browsable(false)]
        public Control Control
        {
            // Assigning the same instance does nothing. Otherwise every existing child control is
            // removed, and a non-null control is added with Dock set to Fill. Null leaves the item
            // with no children.
            get { return _control; }
            set
            {
                if (_control == value)
                {
                    return;
                }
                _control = value;
                Controls.Clear();

                if (_control != null)
                {
                    _control.Dock = DockStyle.Fill;
                    Controls.Add(_control);
                }
            }
        }

        [Browsable(false)]
        public virtual bool IsAnimationRunning
        {
            // The base item never animates, so this is always false unless a subclass overrides
            // it.
            get { return false; }
        }

        [Browsable(false)]
        public virtual int ExpandedHeight
        {
            // Here the expanded height is just the current Height, and setting it resizes the item
            // and then raises ExpandedHeightChanged.
            get { return Height; }
            set
            {
                Height = value;
                OnExpandedHeightChanged(EventArgs.Empty);
            }
        }

        [Browsable(false)]
        public virtual bool IsExpanded
        {
            // A plain flag. Setting it neither resizes the item nor raises Expanding or Expanded.
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }

        /// <summary>
        /// Collapsing and Expanding carry cancellable arguments and are raised only through
        /// OnCollapsing and OnExpanding, which the base class never calls itself.
        /// </summary>
        public event EventHandler<ItemCancelEventArgs> Collapsing;
        public event EventHandler<ItemEventArgs> Collapsed;
        public event EventHandler<ItemCancelEventArgs> Expanding;
        public event EventHandler<ItemEventArgs> Expanded;
        public event EventHandler BorderColorChanged;
        public event EventHandler BorderWidthChanged;
        public event EventHandler ControlChanged;
        public event EventHandler ExpandedHeightChanged;
        public event EventHandler ActiveCaptionColorChanged;
        public event EventHandler ActiveCaptionTextColorChanged;
        public event EventHandler InactiveCaptionColorChanged;
        public event EventHandler InactiveCaptionTextColorChanged;
        public event EventHandler<ColumnEventArgs> ColumnClick;
        public event EventHandler<ItemEventArgs> ItemDoubleClick;
        public event EventHandler<ItemEventArgs> AddItemClick;
        public event EventHandler<ItemEventArgs> AttachmentClick;
        public event EventHandler<TagEventArgs> RequestAdd;
        public event EventHandler<TagEventArgs> RequestMove;
        public event EventHandler<TagEventArgs> ColumnDrop;

        /// <summary>
        /// Does nothing here, so the expansion state changes only where a subclass overrides this.
        /// </summary>
        public virtual void Expand(bool animate) {}

        public virtual void Collapse(bool animate) {}

        /// <summary>
        /// Walks up ParentContainer links and expands each collapsed Group, stopping at the first
        /// ancestor that is not a Group.
        /// </summary>
        public void EnsureVisible()
        {
            for (Group parent = ParentContainer as Group; parent != null; parent = parent.ParentContainer as Group)
            {
                if (!(parent.IsExpanded))
                {
                    parent.Expand();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected virtual string DragLabel
        {
            get
            {
                // Drag data format name: the runtime type name of Tag, or an empty string when Tag
                // is null.
                return (Tag != null) ? Tag.GetType().Name : string.Empty;
            }
        }

        /// <summary>
        /// ActiveSelection is set before any branch runs. For an unselected item, Ctrl with the
        /// left button toggles it, Shift with the left button extends the selection to it, and
        /// otherwise the selection is replaced by this item. Because an already selected item is
        /// handled by the first branch, a right click on an unselected item also replaces the
        /// selection. The press position is recorded after the base handler so OnMouseMove can
        /// measure the drag distance.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            GroupList root = GetRoot();
            root.ActiveSelection = this;
            if (root.IsSelected(this))
            {
                _selectOnMouseUp = true;
            }
            else if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                if (e.Button == MouseButtons.Left)
                {
                    root.TongleSelectedItems(this);
                }
            }
            else if ((ModifierKeys & Keys.Shift) == Keys.Shift && e.Button == MouseButtons.Left)
            {
                root.SelectTo(this);
            }
            else if (e.Button == MouseButtons.Left || !root.IsSelected(this))
            {
                root.SetSelectedItems(this);
            }

            base.OnMouseDown(e);
            _canStartDragging = true;
            _dragStart = e.Location;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Releasing the button ends any pending drag, even one that never passed the
            // threshold.
            _canStartDragging = false;

            // This branch runs only for a press on an item that was already selected, and it
            // applies the same modifier rules as OnMouseDown. For example, clicking one item of a
            // three-item selection without modifiers narrows the selection to that item here,
            // unless a drag cleared the flag first.
            if (_selectOnMouseUp)
            {
                GroupList root = GetRoot();
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        root.TongleSelectedItems(this);
                    }
                }
                else if ((ModifierKeys & Keys.Shift) == Keys.Shift && e.Button == MouseButtons.Left)
                {
                    root.SelectTo(this);
                }
                else if (e.Button == MouseButtons.Left || !root.IsSelected(this))
                {
                    root.SetSelectedItems(this);
                }
                _selectOnMouseUp = false;
            }

            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!_canStartDragging)
            {
                return;
            }

            // A drag starts once either axis moves DRAG_BUFFER pixels or more. From a start of
            // (10,10), a move to (12,11) stays below the threshold on both axes and is ignored,
            // while (13,10) reaches 3 on X and starts the drag.
            if (Math.Abs(_dragStart.X - e.X) < DRAG_BUFFER && Math.Abs(_dragStart.Y - e.Y) < DRAG_BUFFER)
            {
                return;
            }

            // Both flags are cleared before dragging, so this press neither starts a second drag
            // nor changes the selection on mouse-up.
            _canStartDragging = false;
            _selectOnMouseUp = false;

            GroupList root = GetRoot();
            if (root.SelectedItems.Count <= 0)
            {
                return;
            }

            // No drag starts when the first selected item has no containing item.
            ItemContainer parent = ((Item)root.SelectedItems[0]).ParentContainer;
            if (parent == null)
            {
                return;
            }

            // The payload is the tags of all selected items, not only this one, stored under the
            // format named by DragLabel. DoDragDrop blocks until the drop completes or is
            // cancelled.
            var data = new DataObject(DragLabel, root.GetSelectedTags());
            DoDragDrop(data, DragDropEffects.All);
        }

        /// <summary>
        /// Extra caption text for subclasses. Setting it repaints the item.
        /// </summary>
        protected virtual string PreText
        {
            get { return _preText; }
            set
            {
                _preText = value;
                Invalidate();
            }
        }

        protected void OnBorderColorChanged(EventArgs eventArgs)
        {
            if (BorderColorChanged != null)
            {
                BorderColorChanged(this, eventArgs);
            }
        }

        protected void OnBorderWidthChanged(EventArgs eventArgs)
        {
            if (BorderWidthChanged != null)
            {
                BorderWidthChanged(this, eventArgs);
            }
        }

        protected virtual void OnCollapsing(ItemCancelEventArgs eventArgs)
        {
            if (Collapsing != null)
            {
                Collapsing(this, eventArgs);
            }
        }

        protected virtual void OnCollapsed(ItemEventArgs eventArgs)
        {
            if (Collapsed != null)
            {
                Collapsed(this, eventArgs);
            }
        }

        protected virtual void OnExpanding(ItemCancelEventArgs eventArgs)
        {
            if (Expanding != null)
            {
                Expanding(this, eventArgs);
            }
        }

        protected virtual void OnExpanded(ItemEventArgs eventArgs)
        {
            if (Expanded != null)
            {
                Expanded(this, eventArgs);
            }
        }

        protected void OnExpandedHeightChanged(EventArgs eventArgs)
        {
            if (ExpandedHeightChanged != null)
            {
                ExpandedHeightChanged(this, eventArgs);
            }
        }

        protected void OnControlChanged(EventArgs eventArgs)
        {
            if (ControlChanged != null)
            {
                ControlChanged(this, eventArgs);
            }
        }

        protected virtual void OnActiveCaptionColorChanged(EventArgs e)
        {
            if (ActiveCaptionColorChanged != null)
            {
                ActiveCaptionColorChanged(this, e);
            }
        }

        protected virtual void OnActiveCaptionTextColorChanged(EventArgs e)
        {
            if (ActiveCaptionTextColorChanged != null)
            {
                ActiveCaptionTextColorChanged(this, e);
            }
        }

        protected virtual void OnInactiveCaptionColorChanged(EventArgs e)
        {
            if (InactiveCaptionColorChanged != null)
            {
                InactiveCaptionColorChanged(this, e);
            }
        }

        protected virtual void OnInactiveCaptionTextColorChanged(EventArgs e)
        {
            if (InactiveCaptionTextColorChanged != null)
            {
                InactiveCaptionTextColorChanged(this, e);
            }
        }

        /// <summary>
        /// Climbs ParentContainer links from this item until it reaches a GroupList, and returns
        /// null if the chain ends without one. This item counts too, so a GroupList returns itself.
        /// </summary>
        protected virtual GroupList GetRoot()
        {
            Item root = this;
            while (!(root is GroupList))
            {
                if (root == null)
                {
                    return null;
                }
                root = root.ParentContainer;
            }
            return ((GroupList)root);
        }

        protected virtual void OnAddItemClick(ItemEventArgs ie)
        {
            if (AddItemClick != null)
            {
                AddItemClick(this, ie);
            }
        }

        protected virtual void OnAttachmentClick(ItemEventArgs ie)
        {
            if (AttachmentClick != null)
            {
                AttachmentClick(this, ie);
            }
        }

        protected virtual void OnItemDoubleClick(ItemEventArgs ie)
        {
            if (ItemDoubleClick != null)
            {
                ItemDoubleClick(this, ie);
            }
        }

        protected virtual void OnColumnClick(ColumnEventArgs ce)
        {
            if (ColumnClick != null)
            {
                ColumnClick(this, ce);
            }
        }

        protected virtual void OnRequestAdd(TagEventArgs tagEventArgs)
        {
            if (RequestAdd != null)
            {
                RequestAdd(this, tagEventArgs);
            }
        }

        protected virtual void OnRequestMove(TagEventArgs tagEventArgs)
        {
            if (RequestMove != null)
            {
                RequestMove(this, tagEventArgs);
            }
        }

        protected virtual void OnColumnDrop(TagEventArgs tagEventArgs)
        {
            if (ColumnDrop != null)
            {
                ColumnDrop(this, tagEventArgs);
            }
        }

        /// <summary>
        /// ItemDoubleClick is raised with this item before the standard DoubleClick event.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            OnItemDoubleClick(new ItemEventArgs(this));
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Pushing the parent's new value through this item's own property also raises this item's
        /// change event and repaints it, so anything subscribed to this item is notified in turn.
        /// </summary>
        private void _parent_ActiveCaptionColorChanged(object sender, EventArgs e)
        {
            ActiveCaptionColor = _parent.ActiveCaptionColor;
        }

        private void _parent_ActiveCaptionTextColorChanged(object sender, EventArgs e)
        {
            ActiveCaptionTextColor = _parent.ActiveCaptionTextColor;
        }

        private void _parent_InactiveCaptionColorChanged(object sender, EventArgs e)
        {
            InactiveCaptionColor = _parent.InactiveCaptionColor;
        }

        private void _parent_InactiveCaptionTextColorChanged(object sender, EventArgs e)
        {
            InactiveCaptionTextColor = _parent.InactiveCaptionTextColor;
        }

        private void _parent_BorderColorChanged(object sender, EventArgs e)
        {
            OnBackColorChanged(e);
        }

        /// <summary>
        /// Only forwards the notification; this item's own BorderWidth value is left unchanged.
        /// </summary>
        private void _parent_BorderWidthChanged(object sender, EventArgs e)
        {
            OnBorderWidthChanged(e);
        }
    }
}
