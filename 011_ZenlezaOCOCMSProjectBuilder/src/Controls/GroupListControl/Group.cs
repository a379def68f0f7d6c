using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.Aminations;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.EventHandlers;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl
{
    public class Group : ItemContainer
    {
        private readonly Button _addButton;
        private bool _buttonHighlighted;
        private int _expandedHeight;
        private Image _image;
        private bool _inResize;
        private readonly CloneableToolStripMenuItem _menuCollapseAll;
        private readonly CloneableToolStripMenuItem _menuExpandAll;
        private readonly CloneableToolStripMenuItem _menuExpandCollapse;
        private readonly StringFormat _headerStringFormat = new StringFormat();
        private readonly ControlBoundsAnimator _heightAnimator = new ControlBoundsAnimator();

        public Group(ItemContainer parent)
            : base(parent)
        {
            Control = SubControl;
            _menuExpandCollapse = new CloneableToolStripMenuItem(Properties.Resources.MenuCollapse, OnContextMenuClick);
            _menuCollapseAll = new CloneableToolStripMenuItem(Properties.Resources.MenuCollapseAll, OnContextMenuClick);
            _menuExpandAll = new CloneableToolStripMenuItem(Properties.Resources.MenuExpandAll, OnContextMenuClick);

            // Only the height is animated. Position and width are left to docking and anchoring.
            _heightAnimator.AnimateX = false;
            _heightAnimator.AnimateY = false;
            _heightAnimator.AnimateWidth = false;
            _heightAnimator.Control = this;
            _heightAnimator.AnimationFinished += OnHeightAnimatorAnimationFinished;

            _headerStringFormat.Alignment = StringAlignment.Near;
            _headerStringFormat.LineAlignment = StringAlignment.Center;
            
            // The initial height fits the existing sub-controls plus the header.
            Height = CalulateHeight() + HeaderHeight;
            AdjustDockPadding();

            _addButton = new Button
            {
                FlatStyle = FlatStyle.System
            };

            _addButton.Click +=AddButtonClick;
            _addButton.KeyDown +=AddButtonKeyDown;
            _addButton.Text = Properties.Resources.AddButtontText;
            // The add button fits inside the header, less the two borders and one pixel. Its width
            // is 2.5 times its height, so a height of 20 gives a width of 50.
            _addButton.Height = GetHeaderRectangle().Height - (BorderWidth*2) - 1;
            _addButton.TabStop = false;
            _addButton.Width = (int)(_addButton.Height*2.5);
            // The button sits left of a square slot of header height at the right edge. It is
            // vertically centred in the header and then shifted down by 17% of its height.
            _addButton.Location = new Point(Width - (BorderWidth*4) - 10 - GetHeaderRectangle().Height - _addButton.Width, (GetHeaderRectangle().Height - (BorderWidth*2) - _addButton.Height)/2 + BorderWidth + Convert.ToInt32(_addButton.Height*0.17));
            // The right anchor keeps the button at the same distance from the right edge when the
            // group is resized.
            _addButton.Anchor = AnchorStyles.Right | AnchorStyles.Top;

            Controls.Add(_addButton);
        }

        public Group()
        {
        }

        public override bool IsAnimationRunning
        {
            get
            {
                if (_heightAnimator.IsRunning)
                    return true;
                return base.IsAnimationRunning;
            }
        }

        public override bool IsExpanded
        {
            get { return base.IsExpanded; }
            set
            {
                if (base.IsExpanded == value)
                    return;
                // Switching goes through Collapse or Expand, so Collapsing or Expanding handlers
                // can cancel it.
                if (base.IsExpanded)
                    Collapse();
                else
                    Expand();
            }
        }

        public override int ExpandedHeight
        {
            get
            {
                // While collapsed, Height holds the collapsed height, so the stored value is
                // reported. While expanded, the live Height is the expanded height.
                if (!IsExpanded)
                    return _expandedHeight;
                return Height;
            }
            set
            {
                // Values below MinimumExpandedHeight are rejected. An equal value returns early
                // and raises no change event.
                if (value < MinimumExpandedHeight)
                    throw new ArgumentOutOfRangeException("value", value,
                                                          "Value must not be smaller than " + MinimumExpandedHeight);
                if (_expandedHeight == value)
                    return;
                _expandedHeight = value;
                if (IsExpanded)
                {
                    // Setting the step to 100 drives a running animation to its end before the
                    // height is set directly.
                    if (_heightAnimator.IsRunning)
                        _heightAnimator.CurrentStep = 100.0;
                    Height = _expandedHeight;
                }
                OnExpandedHeightChanged(EventArgs.Empty);
            }
        }

        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                Invalidate();
            }
        }

        public Control AddButton
        {
            get { return _addButton; }
        }

        public event EventHandler ImageChanged;

        public override void InsertAt(int index, Item item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            base.InsertAt(index, item);
            AutoResize();
        }

        public override void Remove(Item item)
        {
            base.Remove(item);
            AutoResize();
        }

        public override void Expand(bool animate)
        {
            if (IsExpanded)
                return;
            // A running animation is ended at its target height first, so the new animation or
            // direct resize does not compete with it.
            if (_heightAnimator.IsRunning)
            {
                _heightAnimator.Stop();
                _heightAnimator.Control.Height = _heightAnimator.EndBounds.Height;
            }
            var itemCancelEventArgs = new ItemCancelEventArgs(this);
            OnExpanding(itemCancelEventArgs);
            // A handler may cancel the expand in OnExpanding. In that case the state, menu text
            // and height stay unchanged.
            if (itemCancelEventArgs.Cancel)
                return;
            base.IsExpanded = true;
            _menuExpandCollapse.Text = Properties.Resources.MenuCollapse;
            // When animating, the Expanded event is raised later by the animation-finished
            // handler. Otherwise it is raised here, right away.
            if (animate)
                AnimateToHeight(_expandedHeight);
            else
            {
                Height = _expandedHeight;
                OnExpanded(new ItemEventArgs(this));
            }
            Invalidate();
        }

        public override void Collapse(bool animate)
        {
            if (!base.IsExpanded)
                return;
            // A running animation is ended at its target height first. The collapse then starts
            // from a settled height and saves that height as the expanded height.
            if (_heightAnimator.IsRunning)
            {
                _heightAnimator.Stop();
                _heightAnimator.Control.Height = _heightAnimator.EndBounds.Height;
            }
            var itemCancelEventArgs = new ItemCancelEventArgs(this);
            OnCollapsing(itemCancelEventArgs);
            if (itemCancelEventArgs.Cancel)
                return;
            base.IsExpanded = false;
            _menuExpandCollapse.Text = Properties.Resources.MenuExpand;
            // The current height is stored before collapsing, so a later Expand can restore it.
            _expandedHeight = Height;
            // When animating, the Collapsed event is raised later by the animation-finished
            // handler. Otherwise it is raised here, right away.
            if (animate)
                AnimateToHeight(CollapsedHeight);
            else
            {
                Height = CollapsedHeight;
                OnCollapsed(new ItemEventArgs(this));
            }
            Invalidate();
        }

        public void Expand()
        {
            Expand(AnimationEnabled);
        }

        public void Collapse()
        {
            Collapse(AnimationEnabled);
        }

        protected virtual bool ButtonHighlighted
        {
            get { return _buttonHighlighted; }
            set
            {
                if (value == _buttonHighlighted)
                    return;
                _buttonHighlighted = value;
                Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _addButton.Click -= AddButtonClick;
                _addButton.KeyDown -= AddButtonKeyDown;
                _addButton.Dispose();
                // Detaches the item event handlers so the items hold no references back to this
                // group.
                foreach (Item obj in this)
                {
                    obj.ColumnClick -= ItemColumnClick;
                    obj.AddItemClick -= ItemAddItemClick;
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _inResize = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // While resizing with the mouse, the height follows the pointer but never goes below
            // MinimumExpandedHeight.
            if (_inResize)
                Height = Math.Max(MinimumExpandedHeight, e.Y);
            
        }

        protected virtual Color FilterColor(Color color)
        {
            return color;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Cursor = Cursors.Default;
            ButtonHighlighted = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            Color headerColor;
            Color textColor;
            var root = GetRoot();
            var isSelected = root.IsSelected(this);
            var containerHasFocus = root.ContainerHasFocus;
            var str = PreText + " " + Text;
            // The header has four states. It is active when this group is selected and focused. It
            // is inactive-with-button when the first selected item is inside this group or a
            // nested group. It is inactive when this group is selected without focus. Otherwise it
            // is drawn with the caption colour at alpha 100.
            if (isSelected && containerHasFocus)
            {
                headerColor = FilterColor(ActiveCaptionColor);
                textColor = ActiveCaptionTextColor;
                _addButton.Visible = true;
            }
            else if (root.GetSelectedItems().Length > 0 && HasSelected(root.GetSelectedItems()[0], this))
            {
                textColor = containerHasFocus ? ForeColor : InactiveCaptionTextColor;
                headerColor = FilterColor(InactiveCaptionColor);
                _addButton.Visible = true;
            }
            else if (isSelected)
            {
                headerColor = FilterColor(InactiveCaptionColor);
                textColor = InactiveCaptionTextColor;
                _addButton.Visible = false;
            }
            else
            {
                _addButton.Visible = false;
                textColor = ForeColor;
                var filterColor = FilterColor(InactiveCaptionColor);
                headerColor = Color.FromArgb(100, filterColor.R, filterColor.G, filterColor.B);
            }
            var headerRectangle = GetHeaderRectangle();
            // A zero-sized header would give an invalid gradient rectangle, so painting stops
            // here.
            if (headerRectangle.Width == 0 || headerRectangle.Height == 0)
                return;
            using (var brush = new LinearGradientBrush(headerRectangle, headerColor, BackColor, LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(brush, headerRectangle);
            using (var pen = new Pen(GetColor(headerColor), BorderWidth))
            {
                e.Graphics.DrawLine(pen, BorderWidth*2, (float)(BorderWidth/2), Width - BorderWidth*2.5f,
                                    (float)(BorderWidth/2));
                e.Graphics.DrawArc(pen, BorderWidth/2f, BorderWidth/2f, BorderWidth*4, BorderWidth*4, 180f, 90f);
                e.Graphics.DrawArc(pen, Width - 1 - BorderWidth*4.5f, BorderWidth/2f, BorderWidth*4, BorderWidth*4,
                                   270f, 90f);
                e.Graphics.DrawLine(pen, 1, Height - 2*BorderWidth, Width - 2, Height - 2*BorderWidth);
                e.Graphics.DrawLine(pen, (float)(BorderWidth / 2), BorderWidth*2f, (float)(BorderWidth / 2), Height - 1.5f*BorderWidth - 1f);
                e.Graphics.DrawLine(pen, (float) (Width - 1 - BorderWidth/2), BorderWidth*2, (float) (Width - 1 - BorderWidth/2), Height - 1.5f*BorderWidth - 1f);
                e.Graphics.DrawLine(pen, BorderWidth/2f, BorderWidth + HeaderHeight, Width - BorderWidth,
                                    BorderWidth + HeaderHeight);
            }
            // This square slot at the right of the header limits how wide the caption may be.
            var slotSize = headerRectangle.Height - BorderWidth - 5;
            var rect = new Rectangle(Width - BorderWidth - 5 - slotSize, BorderWidth + 2, slotSize, slotSize);
            if (_image != null)
            {
                var x = BorderWidth*3;
                var y = (int)(BorderWidth + HeaderHeight/2f - _image.Height/2f);
                if (Enabled)
                    e.Graphics.DrawImageUnscaled(_image, x, y);
                else
                    ControlPaint.DrawImageDisabled(e.Graphics, _image, x, y, GetColor(InactiveCaptionColor));
            }
            // The caption starts after the left border inset and, when there is an image, after
            // the image width.
            var captionLeft = (BorderWidth*3) + (_image == null ? 0 : _image.Width);
            var layoutRectangle = new Rectangle(captionLeft, BorderWidth, rect.Left - captionLeft - BorderWidth, HeaderHeight - BorderWidth);
            if (Enabled)
            {
                using (var brush = new SolidBrush(textColor))
                    e.Graphics.DrawString(str, Font, brush, layoutRectangle, _headerStringFormat);
            }
            else
                ControlPaint.DrawStringDisabled(e.Graphics, str, Font, GetColor(ForeColor), layoutRectangle, _headerStringFormat);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            if (IsExpanded)
                Collapse();
            else
                Expand();
        }

        protected override void ScaleCore(float dx, float dy)
        {
            // The stored expanded height is scaled too, so restoring it after scaling matches the
            // new size.
            _expandedHeight = (int)(_expandedHeight*dy);
            base.ScaleCore(dx, dy);
            // The padding depends on BorderWidth and HeaderHeight, so it is recalculated after
            // scaling.
            AdjustDockPadding();
        }

        protected virtual void AutoResize()
        {
            // The target height is the lowest bottom edge among the sub-controls, plus the border
            // allowance, clamped to the minimum, plus the header and 5 pixels. For example, a
            // lowest bottom of 120 with a border width of 2 gives 125, so the height is 125 +
            // HeaderHeight + 5.
            var height = CalulateHeight() + HeaderHeight + 5;
            // Only a group whose parent container is not a Group animates. Nested groups jump
            // straight to their height, so the enclosing group can measure their final bottom edge
            // when it resizes itself.
            if (AnimationEnabled && !(ParentContainer is Group))
                AnimateToHeight(height);
            else
                Height = height;
            // Resizing to fit the content always leaves the group marked as expanded, whatever its
            // previous state.
            base.IsExpanded = true;
            var parent = this;
            // The resize walks up through every enclosing Group, so each ancestor grows or shrinks
            // to fit this group's new height.
            while ((parent = parent.ParentContainer as Group) != null)
                parent.AutoResize();
        }

        protected virtual void AnimateToHeight(int height)
        {
            _heightAnimator.Intervall = AnimationIntervall;
            _heightAnimator.StepSize = AnimationStepSize;
            _heightAnimator.EndBounds = new Rectangle(0, 0, 0, height);
            _heightAnimator.Start(true);
        }

        protected virtual void OnImageChanged(EventArgs eventArgs)
        {
            if (ImageChanged != null)
                ImageChanged(this, eventArgs);
        }

        private int CalulateHeight()
        {
            var lowestBottom = 0;
            foreach (Control control in SubControl.Controls)
            {
                if (control.Bottom > lowestBottom)
                    lowestBottom = control.Bottom;
            }
            var height = lowestBottom + (BorderWidth*2 + 1);
            if (height < MinimumExpandedHeight)
                height = MinimumExpandedHeight;
            return height;
        }

        internal void AdjustDockPadding()
        {
            DockPadding.Left = BorderWidth;
            DockPadding.Right = BorderWidth;
            DockPadding.Bottom = BorderWidth*2;
            // The top padding keeps docked items below the header and its borders.
            DockPadding.Top = BorderWidth*2 + HeaderHeight;
            Invalidate();
        }

        /// <summary>
        /// Raises the event for the state reached, which was set before the animation began.
        /// </summary>
        private void OnHeightAnimatorAnimationFinished(object sender, EventArgs e)
        {
            if (IsExpanded)
                OnExpanded(new ItemEventArgs(this));
            else
                OnCollapsed(new ItemEventArgs(this));
        }

        private void OnContextMenuClick(object sender, EventArgs e)
        {
            // Toggling is ignored while the height animation runs. The expand-all and collapse-all
            // entries are not blocked.
            if (sender == _menuExpandCollapse && !_heightAnimator.IsRunning)
                IsExpanded = !IsExpanded;
            else
            {
                if (sender == _menuCollapseAll)
                    CollapseAll(AnimationEnabled);
                else
                {
                    if (sender == _menuExpandAll)
                        ExpandAll(AnimationEnabled);
                }
            }
        }

        private void AddButtonClick(object sender, EventArgs e)
        {
            Invalidate(false);
            OnAddItemClick(new ItemEventArgs(this));
        }

        /// <summary>
        /// Searches this container, then recursively any child item that is itself an
        /// ItemContainer.
        /// </summary>
        private static bool HasSelected(Item selected, ItemContainer container)
        {
            if (container.IndexOf(selected) >= 0)
                return true;
            foreach (var obj in container)
            {
                container = obj as ItemContainer;
                if (container != null && HasSelected(selected, container))
                    return true;
            }
            return false;
        }

        private void ItemColumnClick(object sender, ColumnEventArgs eventArgs)
        {
            OnColumnClick(eventArgs);
        }

        private Rectangle GetHeaderRectangle()
        {
            return new Rectangle(BorderWidth, BorderWidth, Width - (2 * BorderWidth), HeaderHeight);
        }

        private Color GetColor(Color color)
        {
            return GetColor(color, Enabled);
        }

        private static Color GetColor(Color color, bool enabled)
        {
            if (enabled)
                return color;
            return ControlPaint.LightLight(color);
        }
        
        private void ItemAddItemClick(object sender, ItemEventArgs itemEventArgs)
        {
            OnAddItemClick(itemEventArgs);
        }

        private void AddButtonKeyDown(object sender, KeyEventArgs e)
        {
            // Key presses on the add button are forwarded, so the group's key handling still works
            // when the button has focus.
            OnKeyDown(e);
        }
    }
}
