/*
 * Draws an Icon value from each row centred in its cell at a square size fixed at construction;
 * the column is read-only, so its edit methods do nothing and Commit always reports success.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.WorkflowEditor.Util
{
	/// <summary>
	/// Read-only DataGrid column that draws the <see cref="Icon" /> of the cell at a fixed size.
	/// </summary>
	public class DataGridIconColumn : DataGridColumnStyle
	{
		private readonly int _iconSize;

		public DataGridIconColumn(int iconSize)
		{
			_iconSize = iconSize;
			ReadOnly = true;
		}

		protected override void Abort(int rowNum)
		{
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			return true;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
		{
		}

		protected override int GetMinimumHeight()
		{
			return _iconSize + 2;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return _iconSize + 2;
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			// The cell is 4 pixels wider and 2 taller than the icon: size 16 gives 20 by 18.
			return new Size(_iconSize + 4, _iconSize + 2);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Paint(g, bounds, source, rowNum, Brushes.White, Brushes.Black, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			g.FillRectangle(backBrush, bounds);
			// Values that are not Icons, null and DBNull included, leave just the filled
			// background.
			Icon icon = GetColumnValueAtRow(source, rowNum) as Icon;
			if (icon == null)
			{
				return;
			}
			// Half the spare space, rounded toward zero: a 16 icon in a 21-wide cell starts 2
			// pixels in; a narrower cell gives a negative offset and the icon overhangs it.
			Rectangle target = new Rectangle(
				bounds.X + (bounds.Width - _iconSize) / 2,
				bounds.Y + (bounds.Height - _iconSize) / 2,
				_iconSize, _iconSize);
			g.DrawIcon(icon, target);
		}
	}
}
