/*
 * Sets a named entity's description and, when a tree node was given, mirrors the same text on the
 * node so the tree stays in step with the entity.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	class ChangeItemDescriptionCommand : IUndoableCommand
	{
        private NamedEntity _item;
        private string _newText;
        private string _oldText;
        private TreeNode _node;

        public ChangeItemDescriptionCommand(NamedEntity item, string newText, TreeNode node)
		{
            _item = item;
            _newText = newText;
            _node = node;
		}

		#region IUndoableCommand Members

		public bool CanUndo()
		{
            return true;
		}

		public void Undo()
		{
            _item.Description = _oldText;
            // The node is optional; with a null node only the entity changes.
            if (_node != null)
            {
                _node.Text = _oldText;
            }
		}

		#endregion

		#region ICommand Members

		public bool CanRedo()
		{
            return true;
        }

		public void Redo()
		{
            Execute();
		}

		public void Execute()
		{
            // The old text is captured when the command runs, not when it is built. Redo calls
            // Execute again, which captures the description as it stands at that moment.
            _oldText = _item.Description;
            _item.Description = _newText;
            if (_node != null)
            {
                _node.Text = _newText;
            }
		}

		public bool ModifiesState
		{
			get { return false; }
		}
		#endregion
	}
}
