/*
 * Draws the header strip of the GroupList that is its parent and handles input on it. All geometry
 * comes from the list. Column edges come in screen coordinates and are converted to client ones,
 * ColumnScrollModifier shifts the captions, and RoleDividerWidth separates them. A press selects
 * the list, selects a column or requests a new one. Moving at least DragBuffer away from a pressed
 * caption starts a drag that carries the column's Tag. A drop on the header maps the point to a
 * target index and asks the list to move the column. The header repaints when the list's colours
 * or selection change, and when focus enters or leaves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl
{
    /// <summary>
    /// The header strip of a GroupList. On the left it shows the list's text, over the role area
    /// one coloured caption per column, and right of the last column an add field. A click on
    /// the text selects the list itself, a click on a caption selects that column and a click on
    /// the add field asks the list for a new column. A caption can be dragged onto another
    /// caption to move the column, or onto a container to drop the column's tag there
    /// (ColumnObjectFormat).
    /// </summary>
    public class ColumnHeader : Control
    {
        /// <summary>
        /// The drag data format of a column; the data is the column's Tag.
        /// </summary>
        public static readonly DataFormats.Format ColumnObjectFormat =
            DataFormats.GetFormat("WorkflowColumn");

        /// <summary>
        /// The mouse must move at least 3 pixels on either axis before a press on a caption becomes
        /// a drag.
        /// </summary>
        private const int DragBuffer = 3;
        /// <summary>
        /// Padding added on each side of the caption text when measuring a column's width.
        /// </summary>
        private const int TextPadding = 8;
        private const string AddText = "+";
        private readonly StringFormat _captionFormat = new StringFormat();
        private readonly StringFormat _textFormat = new StringFormat();
        /// <summary>
        /// Null when the parent is not a GroupList. The event handlers always follow this field.
        /// </summary>
        private GroupList _list;
        /// <summary>
        /// The caption pressed but not yet dragged. It is cleared on each press, on release and as
        /// soon as a drag starts.
        /// </summary>
        private GroupListColumn _dragColumn;
        private Point _dragStart;

        public ColumnHeader()
        {
            // AllPaintingInWmPaint with OptimizedDoubleBuffer paints off-screen. Selectable and
            // TabStop let the header take focus, which switches the selection colours.
            SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            AllowDrop = true;
            TabStop = true;
            _captionFormat.Alignment = StringAlignment.Center;
            _captionFormat.LineAlignment = StringAlignment.Center;
            _captionFormat.Trimming = StringTrimming.EllipsisCharacter;
            _captionFormat.FormatFlags = StringFormatFlags.NoWrap;
            _textFormat.Alignment = StringAlignment.Near;
            _textFormat.LineAlignment = StringAlignment.Center;
            _textFormat.Trimming = StringTrimming.EllipsisCharacter;
            _textFormat.FormatFlags = StringFormatFlags.NoWrap;
        }

        /// <summary>
        /// The width a column needs for its caption, never less than the list's minimum column
        /// width.
        /// </summary>
        public int CalculateColumnWidth(GroupListColumn column)
        {
            if (column == null)
                throw new ArgumentNullException("column");
            // Without a list the minimum is 0. For example, a caption 40 px wide needs 56; with a
            // minimum of 60, the result is 60.
            int minimum = _list != null ? _list.MinimumColumnWidth : 0;
            int textWidth = TextRenderer.MeasureText(column.Text ?? string.Empty, Font).Width + (2 * TextPadding);
            return Math.Max(minimum, textWidth);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // Unsubscribing from the previous parent first stops a moved header from repainting
            // for the old list, and stops the old list from keeping the header alive.
            if (_list != null)
            {
                _list.HeaderColorChanged -= ListChanged;
                _list.HeaderTextColorChanged -= ListChanged;
                _list.SelectionChanged -= ListChanged;
            }
            _list = Parent as GroupList;
            if (_list != null)
            {
                _list.HeaderColorChanged += ListChanged;
                _list.HeaderTextColorChanged += ListChanged;
                _list.SelectionChanged += ListChanged;
            }
            base.OnParentChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Without a list, only the base painting happens.
            if (_list == null)
                return;
            var graphics = e.Graphics;
            using (var brush = new SolidBrush(_list.HeaderColor))
                graphics.FillRectangle(brush, ClientRectangle);

            int left = GetEdgeLeft();
            int right = GetEdgeRight();

            // The list's own text; highlighted while the list itself is selected.
            var textArea = new Rectangle(_list.ItemMarginLeft, 1, Math.Max(0, left - _list.ItemMarginLeft - _list.RoleDividerWidth), Height - 2);
            Color textColor = _list.HeaderTextColor;
            // The text area is highlighted only when the list itself is selected and no column is.
            if (_list.IsSelected(_list) && _list.SelectedColumn == null)
            {
                using (var brush = new SolidBrush(ContainsFocus ? SystemColors.Highlight : SystemColors.ControlDarkDark))
                    graphics.FillRectangle(brush, textArea);
                textColor = SystemColors.HighlightText;
            }
            using (var brush = new SolidBrush(textColor))
                graphics.DrawString(_list.Text, Font, brush, textArea, _textFormat);

            // The captions are clipped to the role area, so scrolled columns do not cover the text.
            var oldClip = graphics.Clip;
            // The clip width is clamped at 0 in case the right edge falls left of the left edge.
            graphics.SetClip(new Rectangle(left, 0, Math.Max(0, right - left), Height));
            // For example, with left 100, scroll 30, widths 50 and divider 2, the first caption
            // spans 70 to 120 and the second starts at 122. The part left of 100 is clipped.
            int x = left - _list.ColumnScrollModifier;
            foreach (GroupListColumn column in _list.Columns)
            {
                var area = new Rectangle(x, 2, column.Width, Height - 4);
                using (var brush = new SolidBrush(column.Color))
                    graphics.FillRectangle(brush, area);
                using (var brush = new SolidBrush(_list.HeaderTextColor))
                    graphics.DrawString(column.Text, Font, brush, area, _captionFormat);
                // The selected column gets a 2 px frame. A focus rectangle inset by 3 px is drawn
                // only while the header has focus.
                if (column == _list.SelectedColumn)
                {
                    using (var pen = new Pen(ContainsFocus ? SystemColors.Highlight : _list.HeaderTextColor, 2))
                        graphics.DrawRectangle(pen, area.X + 1, area.Y + 1, area.Width - 2, area.Height - 2);
                    if (ContainsFocus)
                        ControlPaint.DrawFocusRectangle(graphics, Rectangle.Inflate(area, -3, -3));
                }
                x += column.Width + _list.RoleDividerWidth;
            }
            // Restoring the clip lets the add field, which lies right of the role area, be drawn.
            graphics.Clip = oldClip;

            var addArea = GetAddArea();
            // The add field is drawn only when there is room right of the last column.
            if (addArea.Width > 0)
            {
                using (var brush = new SolidBrush(_list.HeaderTextColor))
                    graphics.DrawString(AddText, Font, brush, addArea, _captionFormat);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Reset first, so a column from an earlier press can never start a drag.
            _dragColumn = null;
            if (_list == null)
                return;
            // Focus is taken on any button, so the highlight colours apply.
            Focus();
            if (e.Button != MouseButtons.Left)
                return;
            // The add area lies right of the right edge, so FindColumnIndex would return -1 there.
            // That is why it is checked first.
            if (GetAddArea().Contains(e.Location))
            {
                _list.PerformAddColumnClick();
                return;
            }
            int index = FindColumnIndex(e.X);
            // A press in a divider gap, or right of the edge but outside the add area, changes
            // nothing.
            if (index >= 0)
            {
                _dragColumn = _list.Columns[index];
                _dragStart = e.Location;
                _list.SelectedColumn = _dragColumn;
                Invalidate();
            }
            else if (e.X < GetEdgeLeft())
            {
                _list.SelectRoot();
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragColumn == null || e.Button != MouseButtons.Left)
                return;
            // For example, a press at (10,5) and a move to (12,6) is still a click; a move to
            // (13,5) starts the drag.
            if (Math.Abs(_dragStart.X - e.X) < DragBuffer && Math.Abs(_dragStart.Y - e.Y) < DragBuffer)
                return;
            var column = _dragColumn;
            // Cleared before DoDragDrop, which runs until the drop ends, so moves during the drag
            // cannot start a second one.
            _dragColumn = null;
            // Only the Tag travels, so targets identify the column by its tag. Link serves drops
            // onto containers and Move serves reordering on this header.
            DoDragDrop(new DataObject(ColumnObjectFormat.Name, column.Tag), DragDropEffects.Link | DragDropEffects.Move);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _dragColumn = null;
            base.OnMouseUp(e);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // Over the header only column data is accepted, and only as a move.
            drgevent.Effect = drgevent.Data.GetDataPresent(ColumnObjectFormat.Name)
                                  ? DragDropEffects.Move
                                  : DragDropEffects.None;
            base.OnDragOver(drgevent);
        }

        /// <summary>
        /// A caption dropped on another caption asks the list to move its column to that
        /// column's position.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            if (_list == null || !drgevent.Data.GetDataPresent(ColumnObjectFormat.Name))
                return;
            object tag = drgevent.Data.GetData(ColumnObjectFormat.Name);
            int from = -1;
            // Tags are compared with object ==, which is reference equality. If columns share a
            // tag, the last one wins.
            for (int i = 0; i < _list.Columns.Count; i++)
            {
                if (_list.Columns[i].Tag == tag)
                    from = i;
            }
            if (from < 0 || _list.Columns.Count == 0)
                return;
            // Drop coordinates arrive in screen space.
            Point point = PointToClient(new Point(drgevent.X, drgevent.Y));
            int to = FindColumnIndex(point.X);
            // A drop left of the role area targets the first column, and one past the right edge
            // targets the last. A drop in a divider gap stays -1 and moves nothing. For example,
            // with 3 columns a drop on the add field gives 2.
            if (to < 0 && point.X < GetEdgeLeft())
                to = 0;
            else if (to < 0 && point.X > GetEdgeRight())
                to = _list.Columns.Count - 1;
            // Nothing is asked of the list when there is no target or the position is unchanged.
            if (to >= 0 && to != from)
                _list.PerformMoveColumn(tag, to);
        }

        protected override void OnEnter(EventArgs e)
        {
            // The colours drawn depend on ContainsFocus, so gaining or losing focus needs a
            // repaint.
            Invalidate();
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            Invalidate();
            base.OnLeave(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The string formats are owned by this control and are disposed with it.
                _captionFormat.Dispose();
                _textFormat.Dispose();
            }
            base.Dispose(disposing);
        }

        private int GetEdgeLeft()
        {
            // This needs _list to be non-null. It is only called on paths that have already
            // checked _list.
            return PointToClient(_list.GetColumnEdgeLeft()).X;
        }

        private int GetEdgeRight()
        {
            return PointToClient(_list.GetColumnEdgeRight()).X;
        }

        private Rectangle GetAddArea()
        {
            int right = GetEdgeRight();
            // For example, with Width 300 and right edge 250, the add area runs from x 251 and is
            // 48 wide. The width never goes below 0.
            return new Rectangle(right + 1, 2, Math.Max(0, Width - right - 2), Height - 4);
        }

        /// <summary>
        /// The index of the column under x, or -1 when x lies outside the visible role area or
        /// between two columns.
        /// </summary>
        private int FindColumnIndex(int x)
        {
            int left = GetEdgeLeft();
            int right = GetEdgeRight();
            // Points outside the visible role area give -1, even where a scrolled-out column would
            // lie.
            if (x < left || x > right)
                return -1;
            left -= _list.ColumnScrollModifier;
            for (int i = 0; i < _list.Columns.Count; i++)
            {
                GroupListColumn column = _list.Columns[i];
                // Both borders are inclusive, so a point on a column's right border counts for
                // that column.
                if (x >= left && x <= left + column.Width)
                    return i;
                left += column.Width + _list.RoleDividerWidth;
            }
            return -1;
        }

        private void ListChanged(object sender, EventArgs e)
        {
            // Any change on the list repaints the whole header.
            Invalidate();
        }
    }
}
