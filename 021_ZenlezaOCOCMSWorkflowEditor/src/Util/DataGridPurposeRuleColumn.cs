/*
 * Edits a text cell through one shared PurposeRuleBox that the column parents to its grid and lays
 * over the cell in edit. Edit copies the cell text into the box and sets _isEditing. Typing during
 * an edit tells the grid the cell is dirty. Commit writes the box text back if it differs, while
 * Abort and ConcedeFocus only hide the box. Cells are painted as plain text, with null and DBNull
 * shown empty.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.OCMS.WorkflowEditor.Components;

namespace Zenleza.OC.OCMS.WorkflowEditor.Util
{
	/// <summary>
	/// DataGrid column for purpose rule texts. The cell is edited in a <see cref="PurposeRuleBox" />,
	/// whose button opens the rule editor on the given purposes.
	/// </summary>
	public class DataGridPurposeRuleColumn : DataGridColumnStyle
	{
		private readonly PurposeRuleBox _ruleBox;
		private bool _isEditing;

		public DataGridPurposeRuleColumn(IEnumerable purposes)
		{
			_ruleBox = new PurposeRuleBox();
			// The purposes are given to the box once, so every row edits against the same set.
			_ruleBox.Purposes = purposes;
			_ruleBox.Visible = false;
			_ruleBox.RuleTextBox.TextChanged += new EventHandler(RuleTextBox_TextChanged);
		}

		public PurposeRuleBox RuleBox
		{
			get { return _ruleBox; }
		}

		protected override void SetDataGridInColumn(DataGrid value)
		{
			base.SetDataGridInColumn(value);
			if (_ruleBox.Parent != null)
			{
				_ruleBox.Parent.Controls.Remove(_ruleBox);
			}
			if (value != null)
			{
				value.Controls.Add(_ruleBox);
			}
		}

		protected override void Abort(int rowNum)
		{
			_isEditing = false;
			HideRuleBox();
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			if (!_isEditing)
			{
				return true;
			}
			_isEditing = false;
			string text = _ruleBox.Text;
			// Comparing as text means a null or DBNull cell left empty is not rewritten, while
			// clearing a filled cell stores an empty string, not null.
			if (GetText(GetColumnValueAtRow(dataSource, rowNum)) != text)
			{
				SetColumnValueAtRow(dataSource, rowNum, text);
			}
			HideRuleBox();
			return true;
		}

		protected override void ConcedeFocus()
		{
			HideRuleBox();
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
		{
			if (readOnly || ReadOnly)
			{
				return;
			}
			_ruleBox.Text = GetText(GetColumnValueAtRow(source, rowNum));
			if (cellIsVisible)
			{
				// Unlike the combo box column, the box takes the whole cell bounds, height
				// included.
				_ruleBox.Bounds = bounds;
				_ruleBox.Visible = true;
				_ruleBox.BringToFront();
				_ruleBox.RuleTextBox.Focus();
			}
			_isEditing = true;
		}

		protected override int GetMinimumHeight()
		{
			return _ruleBox.RuleTextBox.PreferredHeight + 2;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return _ruleBox.RuleTextBox.PreferredHeight + 2;
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			Font font = DataGridTableStyle == null ? Control.DefaultFont : DataGridTableStyle.DataGrid.Font;
			Size size = TextRenderer.MeasureText(GetText(value), font);
			// Text width plus the edit button and 4 pixels: 80-pixel text beside a 20-pixel button
			// gives 104.
			return new Size(size.Width + _ruleBox.EditButton.Width + 4, GetMinimumHeight());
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
			Font font = DataGridTableStyle == null ? Control.DefaultFont : DataGridTableStyle.DataGrid.Font;
			g.DrawString(GetText(GetColumnValueAtRow(source, rowNum)), font, foreBrush, new RectangleF(bounds.X + 2, bounds.Y + 2, bounds.Width - 2, bounds.Height - 2));
		}

		private static string GetText(object value)
		{
			return value == null || value == DBNull.Value ? string.Empty : value.ToString();
		}

		private void HideRuleBox()
		{
			// ContainsFocus rather than Focused, because the focus sits on the inner text box or
			// the button, not on the box itself.
			if (_ruleBox.ContainsFocus && DataGridTableStyle != null)
			{
				DataGridTableStyle.DataGrid.Focus();
			}
			_ruleBox.Visible = false;
		}

		private void RuleTextBox_TextChanged(object sender, EventArgs e)
		{
			// Edit sets the text before _isEditing turns true, so loading a cell does not count as
			// a change; only edits made afterwards do.
			if (_isEditing)
			{
				ColumnStartedEditing(_ruleBox);
			}
		}
	}
}
