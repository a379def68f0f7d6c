/*
 * Draws the content of one grid cell for a column. Three shared instances differ only in whether
 * the cell, shrunk by a fixed margin, is filled solid with the column colour or hatched and
 * outlined. Paint draws the resting look. PaintMouseDown first calls Paint, then lays a
 * translucent tint and an outline over the same inset rectangle. Both methods are virtual, so a
 * subclass can replace either look and still keep the margin rule.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl
{
    /// <summary>
    /// Paints one cell of a row in a column. WriteType fills the cell with the column colour,
    /// NoAccessType crosses it out and BlankType leaves it empty; the mouse-down look lays a
    /// light shade of the column colour over the cell.
    /// </summary>
    public class ColumnType
    {
        public static readonly ColumnType BlankType = new ColumnType(false, false);
        public static readonly ColumnType WriteType = new ColumnType(true, false);
        public static readonly ColumnType NoAccessType = new ColumnType(false, true);

        private const int CellMargin = 3;
        private readonly bool _filled;
        private readonly bool _crossed;

        protected ColumnType(bool filled, bool crossed)
        {
            _filled = filled;
            _crossed = crossed;
        }

        public virtual void Paint(Graphics graphics, Rectangle area, GroupListColumn column)
        {
            // Shrinking by CellMargin on every side turns a 20x16 area at (0,0) into a 14x10 cell
            // at (3,3). An area 6 pixels wide or high or less leaves no cell, so nothing is drawn.
            var cell = Rectangle.Inflate(area, -CellMargin, -CellMargin);
            if (cell.Width <= 0 || cell.Height <= 0)
                return;
            if (_filled)
            {
                using (var brush = new SolidBrush(column.Color))
                    graphics.FillRectangle(brush, cell);
            }
            if (_crossed)
            {
                using (var brush = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(120, column.Color), Color.Transparent))
                    graphics.FillRectangle(brush, cell);
                // Width and height are reduced by one because DrawRectangle covers Width+1 pixels,
                // so the border stays inside the painted cell.
                using (var pen = new Pen(column.Color))
                    graphics.DrawRectangle(pen, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
            }
        }

        public virtual void PaintMouseDown(Graphics graphics, Rectangle area, GroupListColumn column)
        {
            Paint(graphics, area, column);
            var cell = Rectangle.Inflate(area, -CellMargin, -CellMargin);
            if (cell.Width <= 0 || cell.Height <= 0)
                return;
            // Alpha 70 keeps the tint light, so the fill or hatch drawn by Paint still shows
            // through.
            using (var brush = new SolidBrush(Color.FromArgb(70, column.Color)))
                graphics.FillRectangle(brush, cell);
            using (var pen = new Pen(column.Color))
                graphics.DrawRectangle(pen, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
        }
    }
}
