using System;
using System.Windows.Forms;
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	/// <summary>
	/// A specialized treenode representing an ActivitySet
	/// </summary>
	public class ActivitySetTreeNode : TreeNode, 
		IEditableObjectTreeNode, IItemBaseTreeNode, IRelocatableNode, IContextMenuTreeNode, ICutAndPasteItem, IDropTarget
	{
		private ActivitySet _activitySet;
		private ContextMenu _ctxMenu;
		private ContextMenuStrip _ctxMenuStrip;

		/// <summary>
		/// Activity set
		/// </summary>
		public ActivitySet ActivitySet 
		{
			get 
			{
				return _activitySet;
			}
		}
		/// <summary>
		/// Creates a new tree node
		/// </summary>
		/// <param name="activitySet">The activity set</param>
		public ActivitySetTreeNode(ActivitySet activitySet, ContextMenu ctxMenu) 
			: base(activitySet.Text)
		{
			// Only the menu type passed in is stored. The other menu property stays null for this
			// node.
			_activitySet		= activitySet;
			_ctxMenu			= ctxMenu;

			//Register event handlers
			_activitySet.OnChange			+= new EventHandler(_activitySet_OnChange);
		}
		
		/// <summary>
		/// Creates a new tree node
		/// </summary>
		/// <param name="activitySet">The activity set</param>
		public ActivitySetTreeNode(ActivitySet activitySet, ContextMenuStrip ctxMenu) 
			: base(activitySet.Text)
		{
			_activitySet		= activitySet;
			_ctxMenuStrip			= ctxMenu;

			//Register event handlers
			_activitySet.OnChange			+= new EventHandler(_activitySet_OnChange);
		}

		#region Public methods
		/// <summary>
		/// Return the object represented by this node
		/// </summary>
		/// <returns>The object represented by this node</returns>
		public object GetObject()
		{
			return _activitySet;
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
				return _activitySet;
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
				if(Parent == null)
					return false;
				if(Index == Parent.Nodes.Count - 1)
					return false;
				return true;
			}
		}

		#endregion

		#region IContextMenuTreeNode Members

		public override ContextMenu ContextMenu 
		{
			get 
			{
				return _ctxMenu;
			}
			set
			{
				_ctxMenu = value;
			}
		}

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
		/// Event handler for the ActivitySet's OnChange event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _activitySet_OnChange(object sender, EventArgs e)
		{
			// Keeps the label in step with the set's Text after each change.
			this.Text = _activitySet.Text;
		}

		#region ICutAndPasteItem Members

		public OperationInfo CanCut() 
		{
			return ItemBaseOperationInfoFactory.Instance.CanCut(_activitySet);
		}

		public OperationInfo CanCopy() 
		{
			return ItemBaseOperationInfoFactory.Instance.CanCopy(_activitySet);
		}

		public OperationInfo CanPaste() 
		{
			return ItemBaseOperationInfoFactory.Instance.CanPaste(_activitySet);
		}

		public ICommand GetCutCommand() 
		{
			return new CutItemBaseCommand(_activitySet);
		}

		public ICommand GetCopyCommand() 
		{
			return new CopyItemBaseCommand(_activitySet);
		}

		public ICommand GetPasteCommand() 
		{
			return new PasteItemBaseCommand(_activitySet);
		}

		#endregion
		#region IDropTarget Members
		/// <summary>
		/// Determines which operation (if any) is supported by this target
		/// </summary>
		/// <param name="e"></param>
		public void SetDropEffects(DragEventArgs e)
		{
			//Valid object?
			if(e.Data.GetDataPresent(typeof(Activity)))
			{
				//Move or copy
				if((e.KeyState & 4) == 4 && (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
				{
					// KeyState bit 4 is Shift, which asks for a move when the source allows one.
					e.Effect = DragDropEffects.Move;
					return;
				}
				else if((e.KeyState & 8) == 8 && (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
				{
					// KeyState bit 8 is Ctrl, which asks for a copy. Shift is tested first, so
					// Shift+Ctrl with both effects allowed gives Move.
					e.Effect = DragDropEffects.Copy;
					return;
				}
				// With no modifier, or a modifier whose effect isn't allowed, the drop defaults to
				// Move. A source that allows only Copy therefore gets None unless Ctrl is held.
				if((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move) 
				{
					e.Effect = DragDropEffects.Move;
					return;
				}
		
			}
			// Only Activity data is accepted, and every other payload is refused.
			e.Effect = DragDropEffects.None;

		}

		/// <summary>
		/// Return the command that should be executed on the drop operation
		/// </summary>
		/// <param name="data"></param>
		/// <param name="e"></param>
		/// <returns>null if command should not be executed</returns>
		public ICommand GetDropDataCommand(IDataObject data, DragEventArgs e)
		{
			//Get the dragged activity
			Activity activity = (Activity)data.GetData(typeof(Activity));
			// This relies on e.Effect as set by SetDropEffects. Move is tested before Copy, and an
			// Effect of None returns null so that no command runs.
			if((e.Effect & DragDropEffects.Move) == DragDropEffects.Move) 
			{
				return new CutPasteItemBaseCommand(
					activity, _activitySet);
			}
			else if((e.Effect & DragDropEffects.Copy) == DragDropEffects.Copy) 
			{
				return new CopyPasteItemBaseCommand(
					activity, _activitySet);
			}
			return null;
		}

		#endregion
	}
}
