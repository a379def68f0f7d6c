/*
 * Attaches a questionnaire to an item by storing the interview's reference in the item's
 * PlanningRef, registering the interview proxy in the shared ProxyList when the item is an
 * Activity, and adding the purposes the interview names that the project lacks. Those purposes are
 * worked out once, in the constructor, and held as nested AddPurposeCommand objects. Execute runs
 * them, and Undo reverses them along with the old PlanningRef and proxy.
 */
using System.Collections;

using Zenleza.OC.Core;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Implements a command that attaches a questionnaire with an activity or a subproject.
	/// </summary>
	internal class AddQuestionaireCommand : IUndoableCommand
	{
		#region Privates
		private ItemBase _parent;
		private Project _prj;
		private string _newValue;
		private string _oldValue;
		/// <summary>
		/// Number of purposes the constructor decided to create; Execute and Undo do not change it.
		/// </summary>
		private int _addedPurposesCount;
		private IInterviewProxy _proxy;
		/// <summary>
		/// Proxy registered for the activity before Execute; Undo puts it back, or removes the
		/// entry when it was null.
		/// </summary>
		private IInterviewProxy _oldProxy;
		private ArrayList _addPurposeCommands = new ArrayList();
		#endregion

		/// <summary>
		/// Creates a new instance of <see cref="AddQuestionaireCommand"/> type.
		/// </summary>
		public AddQuestionaireCommand( ItemBase parent, IInterviewProxy interview )
		{
			_parent = parent;
			_newValue = interview.InterviewRef;
			_oldValue = _parent.PlanningRef;
			// The owner is cast to Project, so the item must belong directly to a project.
			_prj = (Project)parent.Owner;
			if (interview.PurposeNames.Count > 0)
			{
				createAddPurposeCommands( interview.PurposeNames );
			}
			_proxy = interview;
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
			foreach (AddPurposeCommand cmd in _addPurposeCommands)
			{
				cmd.Undo();
			}
			if (_parent is Activity)
			{
				Activity a = _parent as Activity;
				if (_oldProxy != null)
					ProxyList.Instance[(Project)_parent.Owner,a] = _oldProxy; 
				else
					ProxyList.Instance.Remove(a);
			}
			_oldProxy = null;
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
			if (_parent is Activity)
			{
				Activity a = _parent as Activity; 
				// Captured on each Execute, including the one Redo makes, so Undo restores
				// whatever was registered just before.
				_oldProxy = ProxyList.Instance[(Project)_parent.Owner,a];
				ProxyList.Instance[(Project)_parent.Owner,a] = _proxy;
			}
			_parent.PlanningRef = _newValue;
			foreach (AddPurposeCommand cmd in _addPurposeCommands)
			{
				cmd.Execute();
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

		/// <summary>
		/// Retrives the number of added purposes.
		/// </summary>
		public int AddedPurposesCount
		{
			get {return _addedPurposesCount;}
		}

		private void createAddPurposeCommands( EventFullStringCollection purposeNames )
		{
			//Collection for all purposes 
			Hashtable allPurposeList = new Hashtable();
			foreach ( Purpose p in _prj.ProjectPurposes )
			{
				// Hashtable.Add throws on a duplicate key, so this relies on each project purpose
				// having a distinct name.
				allPurposeList.Add( p.Name, null );
			}

			//Check for duplicates and insert in the Hashtable
			Hashtable unduplicatedPurposeList = new Hashtable();
			foreach ( string pName in purposeNames )
			{
				if (!unduplicatedPurposeList.ContainsKey( pName ))
				{
					unduplicatedPurposeList.Add( pName, null );
				}
			}

			//Check for duplicates with an existing purpose
			foreach ( string cleanPurposeName in unduplicatedPurposeList.Keys )
			{
				if (!allPurposeList.ContainsKey( cleanPurposeName ))
				{
					Purpose p = new Purpose();
					p.Name = cleanPurposeName;
					p.Text = cleanPurposeName;
					AddPurposeCommand addCmd = new AddPurposeCommand( _prj, p );
					_addPurposeCommands.Add( addCmd );
					_addedPurposesCount ++;
				}
			}
		}

	}
}
