using System;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	/// <summary>
	/// Tree node for one item of a purpose rule; the node text follows the item's name.
	/// </summary>
	public class RuleItemTreeNode : TreeNode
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

		private void _item_Changed(object sender, EventArgs e)
		{
			Text = _item.Name;
		}
	}
}
