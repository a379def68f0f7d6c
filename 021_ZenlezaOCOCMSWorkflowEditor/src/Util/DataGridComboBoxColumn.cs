/*
 * Edits a DataGrid cell through one hidden ComboBox that the column parents to its grid and lays
 * over the cell in edit. Edit loads the cell's value and sets _isEditing. A user's choice tells
 * the grid the cell changed. Commit writes the selection back only while that flag is set, and
 * Abort and ConcedeFocus just hide the box. Painting maps a stored value to its text by scanning
 * the list items.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.WorkflowEditor.Util
{
	/// <summary>
	/// DataGrid column edited with a drop-down list whose items come from a data source; the cell
	/// holds the value member of the chosen item and shows its display member.
	/// </summary>
	public class DataGridComboBoxColumn : DataGridColumnStyle
	{
		private readonly ComboBox _comboBox;
		private bool _isEditing;

		public DataGridComboBoxColumn(object dataSource, string displayMember, string valueMember)
		{
			_comboBox = new ComboBox();
			_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_comboBox.Visible = false;
			_comboBox.DisplayMember = displayMember;
			_comboBox.ValueMember = valueMember;
			if (dataSource != null)
			{
				_comboBox.DataSource = dataSource;
			}
			_comboBox.SelectionChangeCommitted += new EventHandler(_comboBox_SelectionChangeCommitted);
		}

		public ComboBox ComboBox
		{
			get { return _comboBox; }
		}

		protected override void SetDataGridInColumn(DataGrid value)
		{
			base.SetDataGridInColumn(value);
			// The box must be a child of the grid for cell bounds to place it; moving the column
			// takes it out of the old grid first, and a null grid leaves it unparented.
			if (_comboBox.Parent != null)
			{
				_comboBox.Parent.Controls.Remove(_comboBox);
			}
			if (value != null)
			{
				value.Controls.Add(_comboBox);
			}
		}

		protected override void Abort(int rowNum)
		{
			_isEditing = false;
			HideComboBox();
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			// Commit can come without an Edit, as for a read-only cell or an empty list; nothing
			// is written then, and true lets the grid carry on.
			if (!_isEditing)
			{
				return true;
			}
			_isEditing = false;
			object value = _comboBox.SelectedValue;
			// A null SelectedValue, meaning no item chosen, is never written, and an equal value
			// is not set again.
			if (value != null && !object.Equals(GetColumnValueAtRow(dataSource, rowNum), value))
			{
				SetColumnValueAtRow(dataSource, rowNum, value);
			}
			HideComboBox();
			return true;
		}

		protected override void ConcedeFocus()
		{
			HideComboBox();
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
		{
			if (readOnly || ReadOnly || _comboBox.Items.Count == 0)
			{
				return;
			}
			object value = GetColumnValueAtRow(source, rowNum);
			// A null or DBNull cell sets SelectedValue to an empty string, which selects nothing
			// unless some item's value member is itself the empty string.
			_comboBox.SelectedValue = value == null || value == DBNull.Value ? string.Empty : value;
			// Only a visible cell gets the box, at the box's own height rather than the row's.
			if (cellIsVisible)
			{
				_comboBox.Bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, _comboBox.Height);
				_comboBox.Visible = true;
				_comboBox.BringToFront();
				_comboBox.Focus();
			}
			_isEditing = true;
		}

		protected override int GetMinimumHeight()
		{
			return _comboBox.PreferredHeight + 2;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return _comboBox.PreferredHeight + 2;
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			Size size = TextRenderer.MeasureText(GetText(value), DataGridTableStyle == null ? Control.DefaultFont : DataGridTableStyle.DataGrid.Font);
			// Text width plus 24 pixels: text measuring 60 pixels gives an 84-pixel cell.
			return new Size(size.Width + 24, _comboBox.PreferredHeight + 2);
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
			string text = GetText(GetColumnValueAtRow(source, rowNum));
			Font font = DataGridTableStyle == null ? Control.DefaultFont : DataGridTableStyle.DataGrid.Font;
			g.DrawString(text, font, foreBrush, new RectangleF(bounds.X + 2, bounds.Y + 2, bounds.Width - 2, bounds.Height - 2));
		}

		/// <summary>
		/// The display text of the list item whose value member equals the value; the value itself
		/// when the list holds no such item.
		/// </summary>
		private string GetText(object value)
		{
			if (value == null || value == DBNull.Value)
			{
				return string.Empty;
			}
			// The first item whose value member equals the value supplies the text, so repeated
			// values show the first item's text.
			foreach (object item in _comboBox.Items)
			{
				if (object.Equals(GetMember(item, _comboBox.ValueMember), value))
				{
					return Convert.ToString(GetMember(item, _comboBox.DisplayMember));
				}
			}
			return value.ToString();
		}

		private static object GetMember(object item, string member)
		{
			// An empty member name makes the item itself the value or text, as for a list of
			// strings; a name the item has no property for also falls back to the item.
			if (string.IsNullOrEmpty(member))
			{
				return item;
			}
			System.ComponentModel.PropertyDescriptor property = System.ComponentModel.TypeDescriptor.GetProperties(item)[member];
			return property == null ? item : property.GetValue(item);
		}

		private void HideComboBox()
		{
			if (_comboBox.Focused && DataGridTableStyle != null)
			{
				DataGridTableStyle.DataGrid.Focus();
			}
			_comboBox.Visible = false;
		}

		private void _comboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// SelectionChangeCommitted fires only for the user's own choice, not when Edit sets
			// SelectedValue, so loading a cell never marks it changed.
			ColumnStartedEditing(_comboBox);
		}
	}
}
