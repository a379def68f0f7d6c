using Zenleza.OC.Core;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Implements a command that removes the reference of a questionnaire from the specified item.
	/// </summary>
	internal class RemoveQuestionaireCommand : IUndoableCommand
	{
		#region Privates
		private ItemBase _parent;
		private string _oldValue;
		private IInterviewProxy _proxy;
		#endregion

		/// <summary>
		/// Creates a new instance of <see cref="RemoveQuestionaireCommand"/> type.
		/// </summary>
		public RemoveQuestionaireCommand( ItemBase parent )
		{
			_parent = parent;
			// The reference is captured at construction, so Undo restores the value from the
			// moment the command was created.
			_oldValue = parent.PlanningRef;
		}

		#region IUndoableCommand Members

		/// <inheritdoc/>
		public bool CanUndo()
		{
			return true;
		}

		/// <inheritdoc/>
		public void Undo()
		{
			_parent.PlanningRef = _oldValue;
			if (_proxy != null)
			{
				ProxyList.Instance[(Project)_parent.Owner,_parent as Activity] = _proxy; 
			}
		}

		/// <inheritdoc/>
		public bool CanRedo()
		{
			return true;
		}

		/// <inheritdoc/>
		public void Redo()
		{
			Execute();
		}
		#endregion

		#region ICommand Members

		/// <inheritdoc/>
		public void Execute()
		{
			_parent.PlanningRef = null;
			if (_parent is Activity)
			{
				Activity a = _parent as Activity;
				// The proxy is kept before removal so Undo can put it back. For items that are not
				// activities, only PlanningRef changes.
				_proxy = ProxyList.Instance[(Project)_parent.Owner,a];
				ProxyList.Instance.Remove(a);
			}
			
		}

		/// <inheritdoc/>
		public bool ModifiesState
		{
			get 
			{
				return true;
			}
		}
		#endregion


	}
}
