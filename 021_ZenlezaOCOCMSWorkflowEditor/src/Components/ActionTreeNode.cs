using System;
using System.Windows.Forms;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Action = Zenleza.OC.Core.Action;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	/// <summary>
	/// Treenode representing an Action
	/// </summary>
	public class ActionTreeNode : TreeNode, IEditableObjectTreeNode, IItemBaseTreeNode, IRelocatableNode, IContextMenuTreeNode, ICutAndPasteItem
	{
		private Action _action;
		private ContextMenuStrip _ctxMenuStrip;

		/// <summary>
		/// Action represented by this node
		/// </summary>
		public Action Action 
		{
			get 
			{
				return _action;
			}
		}
		/// <summary>
		/// Creates a new tree node
		/// </summary>
		/// <param name="action">Action</param>
		/// <param name="ctxMenu">Context menu of the node</param>
		public ActionTreeNode(Action action, ContextMenuStrip ctxMenu) 
			: base(action.Text)
		{
			// action must not be null, since the base call has already read action.Text. The node
			// stays subscribed to OnChange so its label follows the Action's Text.
			_action = action;
			_ctxMenuStrip = ctxMenu;
			_action.OnChange		+= new EventHandler(_action_OnChange);
		}

		#region Public methods
		/// <summary>
		/// Return the object represented by this node
		/// </summary>
		/// <returns>The object represented by this node</returns>
		public object GetObject()
		{
			return _action;
		}
		#endregion

		#region IItemBaseTreeNode Members

		/// <summary>
		/// Return the ItemBase represented by this node
		/// </summary>
		public ItemBase Item 
		{
			get 
			{
				return _action;
			}
		}

		#endregion

		#region IRelocatableNode Members

		/// <summary>
		/// Can this block be moved up
		/// </summary>
		public bool CanMoveUp 
		{
			get
			{
				if(Index == 0)
					return false;
				return true;
			}
		}

		/// <summary>
		/// Can this block be moved down
		/// </summary>
		public bool CanMoveDown 
		{
			get
			{
				// Top-level nodes have no Parent, so they are never reported as movable down.
				if(Parent == null)
					return false;
				// With three siblings, for example, index 2 equals Count - 1 and is the last one.
				if(Index == Parent.Nodes.Count - 1)
					return false;
				return true;
			}
		}

		#endregion

		#region IContextMenuTreeNode Members

		public override ContextMenuStrip ContextMenuStrip 
		{
			get 
			{
				return _ctxMenuStrip;
			}
			set 
			{
				_ctxMenuStrip = value;
			}
		}

		#endregion

		/// <summary>
		/// Action is modified, update text in node label
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _action_OnChange(object sender, EventArgs e)
		{
			this.Text = _action.Text;
		}

		#region ICutAndPasteItem Members

		public OperationInfo CanCut() 
		{
			return ItemBaseOperationInfoFactory.Instance.CanCut(_action);
		}

		public OperationInfo CanCopy() 
		{
			return ItemBaseOperationInfoFactory.Instance.CanCopy(_action);
		}

		public OperationInfo CanPaste() 
		{
			return ItemBaseOperationInfoFactory.Instance.CanPaste(_action);
		}

		/// <summary>
		/// The command is only built here and not executed, so nothing changes until the caller
		/// runs it.
		/// </summary>
		public ICommand GetCutCommand() 
		{
			return new CutItemBaseCommand(_action);
		}

		public ICommand GetCopyCommand() 
		{
			return new CopyItemBaseCommand(_action);
		}

		public ICommand GetPasteCommand() 
		{
			return new PasteItemBaseCommand(_action);
		}

		#endregion
	}
}
