namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.Collections;
    using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.EventHandlers;
    using Zenleza.IconSweatshop;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Specialized item that represents a group/folder item.
    /// Derived classes should derive their own specialized 
    /// classes that register with this one to leverage the
    /// functionality here.
    /// </summary>
    public class GroupRow : Item
    {
        // Used to check if mouse is over the attached image.
        private bool _attachedMouseover;

        // The entire rectangle that the attached image inhabits.
        private Rectangle _attachedImageRect = Rectangle.Empty;

        // this is used to communicate that a mouse down action is to occur on the specific column.
        protected GroupListColumn _currentMouseOver;

        // Maps the GroupListColumn (key) to the ColumnType (value) for this row.
        private readonly Hashtable _columnTypes = new Hashtable();

        // The format used to draw all text in this GroupRow.
        private readonly StringFormat _stringFormat = new StringFormat();

        // The left edge of the rightmost column in this GroupRow.
        private int _leftEdge;

        // The right edge of the rightmost column in this GroupRow.
        private int _rightEdge;

        private readonly IContainer components;

        /// <summary>
        /// Construct the GroupRow within the specified parent.
        /// </summary>
        public GroupRow(ItemContainer parent) : base(parent)
        {
            // Text is drawn left-aligned and vertically centred inside the text rectangle, so
            // captions sit in the middle of the row whatever its height.
            _stringFormat.Alignment = StringAlignment.Near;
            _stringFormat.LineAlignment = StringAlignment.Center;
            // Row height comes from the root container so every row shares one height; GetRoot()
            // must already resolve from the parent passed to the base constructor.
            Height = GetRoot().ItemHeight;
        }

        /// <summary>
        /// Parameterless constructor leaves the string format at its defaults and Height unset, so
        /// rows built this way do not centre text or take the root's item height.
        /// </summary>
        public GroupRow()
        {
        }

        /// <summary>
        /// Provides access to the ColumnTypes map.
        /// </summary>
        public IDictionary ColumnTypes
        {
            // The live map is returned, so callers that write to it directly skip the Invalidate
            // that ChangeColumnType performs.
            get { return _columnTypes; }
        }

        /// <summary>
        /// Method to aid the change of the column type without
        /// exposing the ColumnTypes map.
        /// </summary>
        public void ChangeColumnType(GroupListColumn column, ColumnType type)
        {
            // Setting a column to null leaves an entry with a null value, which paints the same as
            // having no entry: the column is left blank unless it is under the mouse.
            _columnTypes[column] = type;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var root = GetRoot();
            if (root != null)
            {
                // Falls back to a 2x2 blank bitmap so the icon's width and height can always be
                // read, even when no icon or mouse-over icon is set.
                var icon = UseImage() ?? _dummyImage;
                var topLeft = root.ItemMarginLeft/2;
                var returnX = root.ItemMarginLeft + icon.Width;
                
                // Get the edges of the available columns in screen
                // coordinates and then convert to client coords.
                _leftEdge = PointToClient(root.GetColumnEdgeLeft()).X;
                // Both edges are stored for OnMouseMove, so hover tracking is only as accurate as
                // the last paint.
                _rightEdge = PointToClient(root.GetColumnEdgeRight()).X;

                // The location of the first column paint. These
                // values are set before and modified while painting
                // as 'columnLocation' holds the location of the next column.
                var columnLocation = _leftEdge - root.ColumnScrollModifier;
                // Column positions start at the left edge shifted by the scroll offset; with a
                // left edge of 200 and a scroll of 50, the first column starts at 150.
                Color foreColor, backColor;

                // This is the full rectangle minus the border.
                var rect = new Rectangle(1, 1, Width - 2, Height - 2);
                
                // The full size of this item including border.
                var full = new Rectangle(0, 0, Width, Height);

                // Add the pretext for group.
                var textToDisplay = PreText + " " + Text;
                // Set focus rectangle.

                if ((root.ActiveSelection == this) && 
                     root.ContainerHasFocus)
                    ControlPaint.DrawFocusRectangle(e.Graphics, full);

                // Give the selection colors if the item is selected.
                if (root.IsSelected(this))
                {
                    // Selected rows use the active caption colours only while the container has
                    // focus, matching the focus-rectangle rule above.
                    if (root.ContainerHasFocus)
                    {
                        backColor = ActiveCaptionColor;
                        foreColor = ActiveCaptionTextColor;
                    }
                    else
                    {
                        backColor = InactiveCaptionColor;
                        foreColor = InactiveCaptionTextColor;
                    }
                }
                else
                {
                    backColor = BackColor;
                    foreColor = ForeColor;
                }

                // Fill background.
                var backColor2 = BackColor;
                // Blends the hue and saturation of the chosen colour with the alpha and brightness
                // of the plain background, so a selected row gets a tint of the selection colour
                // at the normal background brightness.
                backColor2 = ImageFacade.ColorFromAhsb(backColor2.A, backColor.GetHue(), backColor.GetSaturation(), BackColor.GetBrightness());
                using (var brush = new SolidBrush(backColor2))
                    e.Graphics.FillRectangle(brush, rect);

                // Prepare rectangles that span the columns.
                var high = new Rectangle(topLeft, rect.Top, _leftEdge - topLeft, rect.Bottom - 1);
                // The text rectangle starts after the left margin plus the icon width, so the
                // caption never overlaps the icon.
                var wide = new Rectangle(returnX, rect.Top, _leftEdge - topLeft, rect.Bottom - 1);

                // Specialized gradient paint from the left edge of the row to the left edge 
                // of the columns.
                using (var brush = new LinearGradientBrush(high, backColor, backColor2, LinearGradientMode.Horizontal))
                    e.Graphics.FillRectangle(brush, high);

                // Fill Column spacer rectangle.
                using (var brush = new SolidBrush(backColor))
                    e.Graphics.FillRectangle(brush, rect.Left, rect.Top, topLeft + 1, rect.Bottom - 1);

                // Draw text.
                if (Enabled)
                {
                    using( var brush = new SolidBrush(foreColor))
                       e.Graphics.DrawString(textToDisplay, Font, brush, wide, _stringFormat);
                }
                else
                {
                    // Disabled text uses the control's own ForeColor rather than the selection
                    // colour picked above.
                    ControlPaint.DrawStringDisabled(e.Graphics, textToDisplay, Font, ForeColor, wide, _stringFormat);
                }

                // Store the location of the attached image.
                _attachedImageRect = new Rectangle(topLeft, (Height - icon.Height)/2, icon.Width, icon.Height);

                // Paint attached image.
                e.Graphics.DrawImage(icon, _attachedImageRect);

                // Set clipping columns to the left and right edges.
                e.Graphics.Clip = new Region(new Rectangle(_leftEdge, rect.Top, _rightEdge - _leftEdge, rect.Bottom));

                // Iterate through columns.
                foreach (var column in root.Columns)
                {
                    // Get the related type provider if registered.
                    var type = _columnTypes[column] as ColumnType;

                    // The area that the current column will fill.
                    var area = new Rectangle(columnLocation, 2, column.Width, Height - 2);

                    // Columns with no registered type paint nothing except the mouse-down look, so
                    // empty cells still show hover feedback.
                    if (type != null)
                    {
                        // Paint either a mouseover or a paint.
                        if (column == _currentMouseOver)
                            type.PaintMouseDown(e.Graphics, area, column);
                        else
                            type.Paint(e.Graphics, area, column);
                    }
                    else
                    {
                        // Check for current mouseover (i.e. mousedown).
                        if (column == _currentMouseOver)
                            ColumnType.BlankType.PaintMouseDown(e.Graphics, area, column);
                    }

                    // Skip to the beginning of the next column.
                    columnLocation += column.Width + root.RoleDividerWidth;
                }
            }

            // Runs after the custom drawing with the column clip still set on the Graphics.
            base.OnPaint(e);
        }


        /// <summary>
        /// Check to see if the attached image was clicked and raise the appropriate event.
        /// also see if a column was clicked and raise the appropriate event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Skip the remaining controls if the mouse button is not
            // the left button.
            if (e.Button != MouseButtons.Left)
                return;

            // Check for a click on the attached image.
            if (_attachedImageRect.Contains(new Point(e.X, e.Y)))
            {
                // A click on the icon is handled only as an attachment click, so it never also
                // counts as a column click.
                OnAttachmentClick(new ItemEventArgs(this));
                return;
            }

            // The Shift state is passed with the column click so handlers can tell a plain click
            // from a Shift-click.
            var gc = FindColumn(e.X);
            if (gc != null)
                OnColumnClick(new ColumnEventArgs(this, gc, (ModifierKeys & Keys.Shift) == Keys.Shift));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Check for mouseover specification.
            if (_attachedImageRect.Contains(e.X, e.Y))
            {
                // Invalidates only when the hover state actually changes, so moving within one
                // area does not repaint on every mouse move.
                if (!_attachedMouseover)
                {
                    _attachedMouseover = true;
                    // Clearing the column hover lets the icon's mouse-over image and the column
                    // highlight never show at the same time.
                    _currentMouseOver = null;
                    Invalidate();
                }
            }
            else if ((e.X > _leftEdge) && (e.X <= _rightEdge))
            {
                _attachedMouseover = false;
                var gc = FindColumn(e.X);
                // Between columns FindColumn returns null, which clears the highlight when the
                // pointer sits on a role divider.
                if (gc != _currentMouseOver)
                {
                    _currentMouseOver = gc;
                    Invalidate();
                }
            }
            else if ((_currentMouseOver != null) || _attachedMouseover)
            {
                // Leaving both areas clears any remaining hover once and repaints so the icon and
                // column go back to normal.
                _currentMouseOver = null;
                _attachedMouseover = false;
                Invalidate();
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Only the column highlight is cleared here; the icon hover flag stays set until the next
        /// mouse move.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Remove mouseover coloring if set.
            if (_currentMouseOver != null)
            {
                _currentMouseOver = null;
                Invalidate();
            }
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Attachment icon that displays when the mouse is actually on the 
        /// attachment.
        /// </summary>
        protected virtual Image MouseOverIcon { get; set; }

        #region Miscellaneous

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Support

        /// <summary>
        /// Get the top right corner of this item control.
        /// </summary>
        /// <returns></returns>
        internal Point GetEdge()
        {
            // Returns the top-right corner in screen coordinates, matching the screen-coordinate
            // column edges the root provides.
            return PointToScreen(new Point(Width, 0));
        }

        /// <summary>
        /// Get the appropriate image depending on where the cursor is located.
        /// </summary>
        /// <returns></returns>
        private Image UseImage()
        {
            // The mouse-over icon may be null; OnPaint then falls back to the blank bitmap.
            return _attachedMouseover ? MouseOverIcon : Icon;
        }

        /// <summary>
        /// Find the column that the specified x location falls into.
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        private GroupListColumn FindColumn(int location)
        {
            var root = GetRoot();
            // The column edges are re-read here instead of using the values cached by OnPaint, so
            // a hit test is correct even before the first paint.
            var point = PointToClient(root.GetColumnEdgeLeft());
            var left = point.X;
            var right = PointToClient(root.GetColumnEdgeRight()).X;

            // The visible-band check uses unscrolled edges, and columns are then walked from the
            // scrolled start, so columns scrolled out of view are never returned.
            if ((location >= left) && (location <= right))
            {
                left -= root.ColumnScrollModifier;
                foreach (var gc in root.Columns)
                {
                    // Both bounds are inclusive, so a point exactly on a shared boundary matches
                    // the earlier column.
                    if ((location >= left) && (location <= (left + gc.Width)))
                    {
                        return gc;
                    }
                    left += gc.Width + root.RoleDividerWidth;
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Temp icon to use if no other icon is available.
        /// </summary>
        private static readonly Image _dummyImage = new Bitmap(2, 2);
    }
}
