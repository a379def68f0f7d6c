using System;
using System.Collections;
using Zenleza.OC.Core;
using Zenleza.OC.Shared;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Implements a command that assigns a <see cref="ProjectRole"/> instance to an <see cref="ItemBase"/> instance.
	/// </summary>
	public class AddRoleToItemBaseCmd : IUndoableCommand
	{
		#region Events
		
		/// <summary>
		/// This event raises if the item ACL was changed.
		/// </summary>
		public event EventHandler ItemAclChanged;


		/// <summary>
		/// Raises the event <see cref="ItemAclChanged"/>.
		/// </summary>
		protected void OnItemAclChanged()
		{
			if (ItemAclChanged != null)
			{
				ItemAclChanged(this,EventArgs.Empty);
			}
		}

		#endregion

		#region Privates
		private readonly ItemBase _item;
		private readonly ProjectRole _role;
		private Zenleza.OC.Core.Acl _acl;
		private AclEntry _entry; // reference to the created Entry
		private bool _setAclNullOnUndo = false;
		private readonly ArrayList _deletedEntries = new ArrayList();
		private readonly ArrayList _deletedIndeces = new ArrayList();	// saves the deleted AclEntry and Index for Redo()
		#endregion

        /// <summary>
        /// Creates a new <see cref="AddRoleToItemBaseCmd"/> instance.
        /// </summary>
        /// <param name="itm">The <see cref="ItemBase"/> to add the <see cref="ProjectRole"/> to.</param>
        /// <param name="role">The <see cref="ProjectRole"/> to add.</param>
		public AddRoleToItemBaseCmd( ItemBase itm, ProjectRole role )
		{
			_item = itm;
			_role = role;
			// The ACL is read at construction; if it is null, Execute creates one.
			_acl = (Zenleza.OC.Core.Acl)_item.Acl;
		}

        /// <summary>
        /// AclEntry property of the created AclEntry.
        /// </summary>
		public AclEntry AclEntry    
		{
			get {return _entry;}    
		}

		#region IUndoableCommand Members

		/// <inheritdoc/>
		public bool CanUndo()
		{
			return ( _entry != null );
		}

		/// <inheritdoc/>
		public void Undo()
		{
			// remove the AclEntries of the role...
			foreach ( AclEntry trav in _acl.Entries )
			{ 
				// Undo removes every entry for this role, not only the one Execute created, and
				// remembers each entry with its index for Redo.
				if ( trav.Role == _role )
				{
					_deletedEntries.Add(trav);
					_deletedIndeces.Add(_acl.Entries.IndexOf(trav));
				}
			}
			foreach (AclEntry del in _deletedEntries)
			{
				_acl.Entries.Remove(del);
			}
			// When Execute created the ACL, Undo deletes the item's ACL as well and raises
			// ItemAclChanged.
			if (_setAclNullOnUndo)
			{
				_item.Acl.Delete();
				OnItemAclChanged();
			}
		}

		/// <inheritdoc/>
		public bool CanRedo()
		{
			return (_deletedEntries.Count  > 0);
		}

		/// <inheritdoc/>
		public void Redo()
		{
			// When Undo deleted the item's ACL, a new ACL is created and attached to the item.
			if (_setAclNullOnUndo)
			{
				_acl = new Zenleza.OC.Core.Acl();
				_acl.InitNew(_item.Owner);
				_item.Acl = _acl;
				OnItemAclChanged();
			}
			for (int i=0; i < _deletedEntries.Count; i++)
			{
				// Indexes are kept boxed in an ArrayList and read back through ToString and
				// int.Parse. Entries go back in ascending index order, so each insert lands at its
				// original position.
				_acl.Entries.Insert((int.Parse(_deletedIndeces[i].ToString())), (AclEntry) _deletedEntries[i] );
			}
			_deletedEntries.Clear();
			_deletedIndeces.Clear();				

		}

		#endregion

		#region ICommand Members

		/// <inheritdoc/>
		public void Execute()
		{
			if (_acl == null)
			{
				createAcl();
			}
			// The new entry allows the role Read permission.
			_entry = new AclEntry();
			_entry.Role = _role;
			_entry.Permission = PermissionType.Read;			
			_entry.Type = AccessType.Allow;
			_entry.InitNew(_acl);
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

		private void createAcl()
		{
			_acl = new Zenleza.OC.Core.Acl();
			_acl.InitNew(_item.Owner);
			// The new ACL is assigned only if the item still has none, but _setAclNullOnUndo is
			// set either way.
			if(_item.Acl==null)
			{
				_item.Acl = _acl;
			}
			_setAclNullOnUndo = true;
			OnItemAclChanged();
		}
	}
}
