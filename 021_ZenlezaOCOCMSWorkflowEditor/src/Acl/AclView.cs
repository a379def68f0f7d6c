/*
 * Maintains a per-role table of permissions for an item, merging the item's own ACL with the ACLs
 * of its parents up to and including its owner. The constructor builds the entries from the
 * outermost parent inward, so inherited values land in each row's InheritedPermission and the
 * item's own values in Permission. Adding and removing roles is done through commands, which run
 * on the command stack when one was given and directly otherwise. The view then follows the item's
 * ACL add and remove events to fill or clear single cells. Edits arriving through ItemChanged
 * carry a command that is executed the same way, and then Changed is raised.
 */
using System;
using System.Collections;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.WorkflowEditor.Acl;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.Shared;

namespace Zenleza.OC.OCMS.WorkflowEditor.Acl
{
	public class AclView
	{
		#region Events

		public event EventHandler Changed;
		
		#endregion

		#region Fields

		private ItemBase owner;
		/// <summary>
		/// Optional; when null, commands run directly without going through a stack.
		/// </summary>
		private CommandStack cmdStack;
		private AclViewEntryCollection entries;
		/// <summary>
		/// The ACL most recently subscribed to, kept so the handlers can be detached once the owner
		/// no longer has an ACL.
		/// </summary>
		private Zenleza.OC.Core.Acl ownerAcl;

		#endregion

		public AclView(ItemBase owner) : this(owner, null)
		{
		}

		public AclView(ItemBase owner, CommandStack cmdStack)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
			this.owner = owner;
			this.cmdStack = cmdStack;
			// Subscribes to the owner's ACL entry events so that later ACL changes flow into the
			// entries.
			HandleAclEvents(owner);
			entries = BuildAclViewEntries(owner);
			// Grid edits arrive through ItemChanged and are handled by Entries_ItemChanged.
			entries.ItemChanged += Entries_ItemChanged;
		}

		#region Properties

		/// <summary>
		/// Gets the entries of the AclView.
		/// </summary>
		public AclViewEntryCollection Entries
		{
			get
			{
				return entries;
			}
		}

		/// <summary>
		/// Gets the ItemBase to which this AclView applies.
		/// </summary>
		public ItemBase Owner
		{
			get
			{
				return owner;
			}
		}

		#endregion

		#region Methods

		protected void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		#region Adding and Removing Roles

		/// <summary>
		/// Determines wether a role can be added.
		/// </summary>
		/// <param name="roleName">The Name of the role to add.</param>
		/// <returns>True if the role can be added, otherwise false.</returns>
		public bool CanAddRole(string roleName)
		{
			if (roleName == null)
				return false;
			// The lookup includes inherited rows, so a role already inherited from a parent cannot
			// be added again.
			return entries[roleName] == null;
		}

		/// <summary>
		/// Adds a role to this AclView.
		/// </summary>
		/// <param name="roleName">The name of the role to add.</param>
		public void AddRole(string roleName)
		{
			if (roleName == null)
				throw new ArgumentNullException("roleName");

			if (!CanAddRole(roleName))
			{
				string message = ResourceFacade.Instance.GetMessage("Zenleza.OC.OCMS.WorkflowEditor.Acl.AclView.RoleExists");
				// The localized message takes the role name as {0}.
				message = string.Format(message, roleName);
				throw new InvalidOperationException(message);
			}
			// The role is resolved from the Roles of the owner's owner; an unknown name returns
			// without running any command.
			ProjectRole role = Owner.Owner.Roles[roleName] as ProjectRole;
			if (role == null)
				return;
			AddRoleToItemBaseCmd cmd = new AddRoleToItemBaseCmd(Owner, role);
			// After the command changes the item's ACL, the view re-attaches to whatever ACL the
			// owner then holds.
			cmd.ItemAclChanged += ItemAclChanged;
			if (cmdStack != null)
				cmdStack.Execute(cmd);
			else
				cmd.Execute();
		}

		/// <summary>
		/// Removes the specified roles from the AclView.
		/// </summary>
		/// <param name="roleNames">The roles to remove.</param>
		public void RemoveRoles(string[] roleNames)
		{
			if (roleNames == null || roleNames.Length < 1)
				return;
			ArrayList commands = new ArrayList(roleNames.Length);
			foreach (string roleName in roleNames)
			{
				AclViewEntry aclEntry = entries[roleName];
				// Names not present in the view are skipped; for example ["A", "X"] with X absent
				// produces one command.
				if (aclEntry != null)
				{
					RemoveRoleFromItemBaseCmd cmd = new RemoveRoleFromItemBaseCmd(Owner, aclEntry.Role);
					commands.Add(cmd);
				}
			}
			// All removals are wrapped in one AggregateCommand, so they execute as one unit.
			AggregateCommand aggregateCmd = new AggregateCommand(((IUndoableCommand[])commands.ToArray(typeof(IUndoableCommand))), true);
			if (cmdStack != null)
				cmdStack.Execute(aggregateCmd);
			else
				aggregateCmd.Execute();
		}

		#endregion

		#region Building AclViewEntries

		private AclViewEntryCollection BuildAclViewEntries(ItemBase item)
		{
			AclViewEntryCollection aclEntries = new AclViewEntryCollection();
			aclEntries.View = this;
			// A Project has no parents to inherit from, so only its own entries are read.
			if (item is Project)
			{
				AddAclViewEntries(item, item, aclEntries, false);
			}
			else
			{
				ArrayList parentItems = new ArrayList();
				ItemBase parent = (ItemBase) item.Parent;
				// Collects parents from nearest to farthest, stopping after item.Owner or at a
				// null parent. For an item inside folder F inside owner W, the list is [F, W]; the
				// reversed loop then adds W, then F, and finally the item itself.
				while (parent != null)
				{
					if (parent == item.Owner)
					{
						parentItems.Add(parent);
						break;
					}
					else
					{
						parentItems.Add(parent);
						parent = (ItemBase) parent.Parent;
					}
				}
				for(int i = parentItems.Count - 1; i >= 0; i--)
				{
					AddAclViewEntries(parentItems[i] as ItemBase, item, aclEntries, true);
				}
				// The item's own entries are added last, so a role already present from a parent
				// merges into that row through UpdateAclViewEntry.
				AddAclViewEntries(item, item, aclEntries, false);
			}
			return aclEntries;
		}

		private void AddAclViewEntries(ItemBase item, ItemBase ownerItem, AclViewEntryCollection collection, bool addAsInherited)
		{
			if (item.Acl == null)
				return;
			foreach (AclEntry acl in item.Acl.Entries)
			{
				AddAclViewEntry(acl, addAsInherited, collection, ownerItem);
			}
		}

		private void AddAclViewEntry(AclEntry acl, bool addAsInherited, AclViewEntryCollection collection, ItemBase ownerItem)
		{
			// An ACL entry without a role aborts the build, with a message naming the owner.
			if (acl.Role == null)
				throw new ApplicationException(string.Format("The workflow '{0} ({1})' is corrupt. A security right has been set with an empty role. This is not allowed.", ownerItem.Owner.Text, ownerItem.Owner.Name));
			// There is one row per role name; further ACL entries for the same role update that
			// row cell by cell.
			AclViewEntry aclEntry = collection[acl.Role.Name];
			if (aclEntry != null)
			{
				UpdateAclViewEntry(aclEntry, acl, addAsInherited);
				return;
			}
			// A new inherited row gets an empty own permission and the value in its inherited
			// permission. A new own row gets a null inherited permission.
			PermissionDefinition permission = addAsInherited ? PermissionDefinition.CreateEmpty() : CreatePermissionDefinition(acl);
			PermissionDefinition inheritedPermission = addAsInherited ? CreatePermissionDefinition(acl) : null;
			aclEntry = new AclViewEntry(permission, ownerItem, acl.Role, inheritedPermission);
			collection.Add(aclEntry);
		}

		private void UpdateAclViewEntry(AclViewEntry entry, AclEntry acl, bool asInherited)
		{
			// Either the own or the inherited definition is updated; ReadOnly is lifted for the
			// write and restored in the finally block.
			PermissionDefinition targetPermission = asInherited ? entry.InheritedPermission : entry.Permission;
			bool readOnlyState = targetPermission.ReadOnly;
			try
			{
				targetPermission.ReadOnly = false;
				if (targetPermission == null)
					targetPermission = CreatePermissionDefinition(acl);
				
				// Any access type other than Allow or Deny leaves the cell Undefined.
				PermissionValue value = PermissionValue.Undefined;
				if (acl.Type == AccessType.Allow)
					value = PermissionValue.Allow;
				else if (acl.Type == AccessType.Deny)
					value = PermissionValue.Deny;
				// PermissionType.Modify maps to the Modify column.
				if (acl.Permission == PermissionType.Modify)
					targetPermission.Modify = value;
				else if (acl.Permission == PermissionType.Read)
					targetPermission.Read = value;
				else if (acl.Permission == PermissionType.Write)
					targetPermission.Write = value;
			}
			finally
			{
				targetPermission.ReadOnly = readOnlyState;
			}
		}

		private void RemoveAclViewEntry(AclViewEntry entry, AclEntry acl)
		{
			// Only the cell matching the removed ACL entry's permission type is cleared.
			PermissionValue value = PermissionValue.Undefined;
			if (acl.Permission == PermissionType.Modify)
				entry.Permission.Modify = value;
			else if (acl.Permission == PermissionType.Read)
				entry.Permission.Read = value;
			else if (acl.Permission == PermissionType.Write)
				entry.Permission.Write = value;
			// The entry is dropped only when neither its own nor its inherited permission holds
			// values.
			if (removeEmptyEntries && entry.Permission.IsEmpty && (entry.InheritedPermission == null || entry.InheritedPermission.IsEmpty))
			{
				entries.Remove(entry);
			}
		}

		#endregion

		#region Creating AclViewPermissionDefinitions

		private PermissionDefinition CreatePermissionDefinition(AclEntry acl)
		{
			PermissionValue value = PermissionValue.Undefined;
			if (acl.Type == AccessType.Allow)
				value = PermissionValue.Allow;
			else if (acl.Type == AccessType.Deny)
				value = PermissionValue.Deny;
			if (acl.Permission == PermissionType.Modify)
			{
				// The constructor takes read, write and modify in that order. Example: a Deny
				// entry on Write yields (Undefined, Deny, Undefined).
				return new PermissionDefinition(PermissionValue.Undefined, PermissionValue.Undefined, value);
			}
			else if (acl.Permission == PermissionType.Read)
			{
				return new PermissionDefinition(value, PermissionValue.Undefined, PermissionValue.Undefined);
			}
			else
			{
				// Any permission type other than Modify or Read lands in the write slot.
				return new PermissionDefinition(PermissionValue.Undefined, value, PermissionValue.Undefined);
			}
		}

		#endregion

		#region Event Handlers
		
		private void Entries_ItemChanged(object sender, AclViewEntryChangedEventArgs e)
		{
			// Changed is raised even when the edit carries no command.
			if (e.ChangeCommand != null)
			{
				if (cmdStack != null)
					cmdStack.Execute(e.ChangeCommand);
				else
					e.ChangeCommand.Execute();
			}
			OnChanged();
		}

		private void Entries_OnItemAdded(EntityCollection sender, EntityCollectionEventArgs e)
		{
			AclEntry acl = e.Element as AclEntry;
			// ACL entries added to the item later become own, not inherited, permissions of the
			// row.
			AddAclViewEntry(acl, false, this.entries, this.Owner);
		}

		private void Entries_OnItemRemoved(EntityCollection sender, EntityCollectionEventArgs e)
		{
			AclEntry acl = e.Element as AclEntry;
			// The row is found by role name; if none exists, the removal is ignored.
			AclViewEntry aclEntry = this.entries[acl.Role.Name];
			if (aclEntry != null)
			RemoveAclViewEntry(aclEntry, acl);
		}

		private void ItemAclChanged(object sender, EventArgs e)
		{
			HandleAclEvents(owner);
		}

		private void HandleAclEvents(ItemBase owner)
		{
			// Subscribes to the owner's current ACL; if the owner has none, it detaches from the
			// previously stored ACL.
			if (owner.Acl != null)
			{
				ownerAcl = (Zenleza.OC.Core.Acl) owner.Acl;
				owner.Acl.Entries.OnItemAdded += Entries_OnItemAdded;
				owner.Acl.Entries.OnItemRemoved += Entries_OnItemRemoved;
			}
			else if (ownerAcl != null)
			{
				ownerAcl.Entries.OnItemAdded -= Entries_OnItemAdded;
				ownerAcl.Entries.OnItemRemoved -= Entries_OnItemRemoved;
			}
		}

		#endregion
		/// <summary>
		/// Defaults to true, so rows whose permissions all become empty are removed.
		/// </summary>
		private bool removeEmptyEntries = true;

		#endregion

		/// <summary>
		/// Gets/sets whether empty entries will be removed from the AclView.
		/// </summary>
		public bool RemoveEmptyEntries
		{
			get
			{
				return removeEmptyEntries;
			}
			set
			{
				// Setting this to false keeps rows whose cells have all been cleared.
				removeEmptyEntries = value;
			}
		}
	}
}
