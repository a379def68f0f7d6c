using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;

namespace Zenleza.OC.OCMS.WorkflowEditor.Util
{
	/// <summary>
	/// Text column whose edits are written through a <see cref="PropertySettingCommand" /> on the
	/// command stack, so they can be undone and redone.
	/// </summary>
	public class UndoRedoDataGridTextBoxColumn : DataGridTextBoxColumn
	{
		private readonly CommandStack _cmdStack;

		public UndoRedoDataGridTextBoxColumn(CommandStack cmdStack)
		{
			_cmdStack = cmdStack;
		}

		protected override void SetColumnValueAtRow(CurrencyManager source, int rowNum, object value)
		{
			object row = source.List[rowNum];
			if (_cmdStack == null || row == null || row.GetType().GetProperty(MappingName) == null)
			{
				base.SetColumnValueAtRow(source, rowNum, value);
				return;
			}
			if (object.Equals(GetColumnValueAtRow(source, rowNum), value))
			{
				return;
			}
			_cmdStack.Execute(new PropertySettingCommand(row, value, MappingName));
		}
	}
}
