using System;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	/// <summary>
	/// Tree node for one item of a purpose rule; the node text follows the item's name. Purposes
	/// dragged from the purpose list can be dropped on items that are not separators.
	/// </summary>
	public class RuleItemTreeNode : TreeNode, IDropTarget
	{
		private IRuleItem _item;

		public RuleItemTreeNode(IRuleItem item)
			: base(item.Name)
		{
			_item = item;
			_item.Changed += new EventHandler(_item_Changed);
		}

		public IRuleItem Item
		{
			get { return _item; }
		}

		public void SetDropEffects(DragEventArgs e)
		{
			if (!(_item is IRuleItemSeparator) && e.Data.GetDataPresent(typeof(PurposeDropArgs))
				&& (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		public ICommand GetDropDataCommand(IDataObject data, DragEventArgs e)
		{
			PurposeDropArgs args = data.GetData(typeof(PurposeDropArgs)) as PurposeDropArgs;
			if (args == null || e.Effect == DragDropEffects.None)
			{
				return null;
			}
			return new AddRuleItemsCommand(_item, args);
		}

		private void _item_Changed(object sender, EventArgs e)
		{
			Text = _item.Name;
		}
	}
}
