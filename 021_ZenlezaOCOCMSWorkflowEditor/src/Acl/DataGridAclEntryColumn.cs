/*
 * Shows permission values as centered, flat check boxes in a Windows Forms DataGrid and flips them
 * with a left click. The column never opens an editor: Edit, Commit and Abort do nothing. Instead
 * the grid's MouseDown, hooked whenever the column is attached to a grid, hit-tests the click and
 * calls Toggle for a cell in this column. Toggle writes a new PermissionValueDefinition back
 * through the currency manager and repaints. Paint maps IsOn to the checked state and ReadOnly to
 * the inactive state.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.WorkflowEditor.Acl
{
	/// <summary>
	/// DataGrid column that shows a <see cref="PermissionValueDefinition" /> as a check box. A click
	/// on the cell turns the value over; inherited (read-only) values are drawn inactive and stay.
	/// </summary>
	public class DataGridAclEntryColumn : DataGridColumnStyle
	{
		private const int CheckBoxSize = 13;

		private readonly AclView _view;
		private DataGrid _grid;

		public DataGridAclEntryColumn(AclView view)
		{
			_view = view;
		}

		public AclView View
		{
			get { return _view; }
		}

		protected override void SetDataGridInColumn(DataGrid value)
		{
			// Unhooking the previous grid before hooking the new one means that moving the column
			// or detaching it (value null) leaves no handler behind that would toggle from the old
			// grid.
			if (_grid != null)
			{
				_grid.MouseDown -= Grid_MouseDown;
			}
			base.SetDataGridInColumn(value);
			_grid = value;
			if (_grid != null)
			{
				_grid.MouseDown += Grid_MouseDown;
			}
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
			// The 13-pixel box plus 2 pixels above and below gives 17.
			return CheckBoxSize + 4;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return CheckBoxSize + 4;
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			// A width of 21 leaves 4 pixels on each side of the box.
			return new Size(CheckBoxSize + 8, CheckBoxSize + 4);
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
			PermissionValueDefinition value = GetColumnValueAtRow(source, rowNum) as PermissionValueDefinition;
			// Rows with no value, or with a value of another type, are left as a blank filled
			// cell.
			if (value == null)
			{
				return;
			}
			ButtonState state = value.IsOn ? ButtonState.Checked : ButtonState.Normal;
			if (value.ReadOnly)
			{
				state |= ButtonState.Inactive;
			}
			// Centers the box. In a 21x17 cell at (0,0) it lands at (4,2); integer division drops
			// an odd leftover pixel.
			Rectangle box = new Rectangle(
				bounds.X + (bounds.Width - CheckBoxSize) / 2,
				bounds.Y + (bounds.Height - CheckBoxSize) / 2,
				CheckBoxSize, CheckBoxSize);
			ControlPaint.DrawCheckBox(g, box, state | ButtonState.Flat);
		}

		/// <summary>
		/// Turns the value of the clicked cell over, unless the column or the value is read-only.
		/// </summary>
		public void Toggle(CurrencyManager source, int rowNum)
		{
			// Row numbers from a hit test can fall outside the bound rows, so anything below 0 or
			// at or past Count is dropped before reading.
			if (ReadOnly || source == null || rowNum < 0 || rowNum >= source.Count)
			{
				return;
			}
			PermissionValueDefinition value = GetColumnValueAtRow(source, rowNum) as PermissionValueDefinition;
			if (value == null || value.ReadOnly)
			{
				return;
			}
			// Stores a new object with IsOn flipped and false as its second argument rather than
			// changing the old one; Invalidate then repaints the column.
			SetColumnValueAtRow(source, rowNum, new PermissionValueDefinition(!value.IsOn, false));
			Invalidate();
		}

		private void Grid_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || DataGridTableStyle == null)
			{
				return;
			}
			DataGrid.HitTestInfo hit = _grid.HitTest(e.X, e.Y);
			// IndexOf(this) ties the click to this column's position in the table style, so clicks
			// on headers, captions or other columns are ignored.
			if (hit.Type != DataGrid.HitTestType.Cell || hit.Column != DataGridTableStyle.GridColumnStyles.IndexOf(this))
			{
				return;
			}
			// The manager for the grid's own DataSource and DataMember is the one whose rows
			// hit.Row indexes.
			CurrencyManager source = (CurrencyManager)_grid.BindingContext[_grid.DataSource, _grid.DataMember];
			Toggle(source, hit.Row);
		}
	}
}
