/*
 * Undoable commands that set or remove one role's access for one permission on an item's ACL,
 * keeping a PermissionDefinition in step. ChangeAclCmd updates the entry matching the role and
 * permission, or creates one on Execute when none matches. RemoveAclEntryCmd removes the matching
 * entry and builds an equal one on Undo. Each change ends with PermissionDefSynchronizer, which
 * writes Allow, Deny or Undefined into the definition's Read, Write or Modify property. While an
 * entry is removed, the view's RemoveEmptyEntries is switched off and turned back on in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;
using Zenleza.OC.Shared;
using Zenleza.OC.OCMS.WorkflowEditor.Acl;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    public class ChangeAclCmd : IUndoableCommand
    {
        ItemBase item;
        IProjectRole role;
        PermissionType permission;
        AccessType newAccessType;
        AccessType oldAccessType;
        AclEntry entry;
        /// <summary>
        /// Starts true so that, when the constructor finds no matching entry, Execute and Redo
        /// create one instead of changing an existing entry.
        /// </summary>
        bool isNew = true;
        /// <summary>
        /// Set by Execute and gates Undo. isUndone is set by Undo, gates Redo and is cleared by
        /// Redo, so Redo only runs after an Undo.
        /// </summary>
        bool hasExecuted;
        bool isUndone;
        PermissionDefinition permissionDef;
        AclViewEntry aclViewEntry;

        public ChangeAclCmd(ItemBase item, IProjectRole role, PermissionType permission, AccessType newAccessType, PermissionDefinition permissionDef, AclViewEntry aclViewEntry)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (role == null)
            {
                throw new ArgumentNullException("role");
            }
            if (permissionDef == null)
            {
                throw new ArgumentNullException("permissionDef");
            }
            if (aclViewEntry == null)
            {
                throw new ArgumentNullException("aclViewEntry");
            }
            this.item = item;
            this.role = role;
            this.permission = permission;
            this.newAccessType = newAccessType;
            this.permissionDef = permissionDef;
            this.aclViewEntry = aclViewEntry;

            // An item with no ACL gets an empty one owned by the item's owner here, at
            // construction rather than on Execute, and Undo never removes it.
            CreateAclIfNecessary(item);
            foreach (AclEntry e in item.Acl.Entries)
            {
                // Role is compared with == on an interface type, so this is a reference
                // comparison; the first match wins.
                if (e.Role == role && e.Permission == permission)
                {
                    isNew = false;
                    this.entry = e;
                    // Saved at construction, so Undo restores the type the entry had when the
                    // command was built, not when it was executed.
                    oldAccessType = e.Type;
                    break;
                }
            }
        }

        /// <summary>
        /// Runs on every Execute and Redo of a new entry, building a fresh object because Undo
        /// removes the entry and nulls the field. It also sets oldAccessType to the new type; Undo
        /// reads that field only for existing entries.
        /// </summary>
        private void CreateNewEntry(PermissionType permission, IProjectRole role)
        {
            isNew = true;
            entry = new AclEntry();
            entry.Role = role;
            entry.Permission = permission;
            entry.Type = oldAccessType = newAccessType;
        }

        private void Execute(bool isRedo)
        {
            if (isNew)
            {
                CreateNewEntry(permission, role);
                entry.InitNew(item.Acl);
            }
            else
            {
                entry.Type = newAccessType;
            }

            // isRedo becomes disableCommands, so the first Execute syncs with the view entry's
            // commands enabled, while Redo syncs with them disabled.
            PermissionDefSynchronizer.SyncPermissionDef(entry, permission, permissionDef, aclViewEntry, isRedo);
            hasExecuted = true;
        }

        private void CreateAclIfNecessary(ItemBase item)
        {
            if (item.Acl == null)
            {
                Zenleza.OC.Core.Acl acl = new Zenleza.OC.Core.Acl();
                acl.InitNew(item.Owner);
                item.Acl = acl;
            }
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return hasExecuted;
        }

        public void Undo()
        {
            if (!CanUndo())
            {
                return;
            }

            if (isNew)
            {
                try
                {
                    if (aclViewEntry.View != null)
                    {
                        // Turned off only while the entry is removed. The finally block sets it to
                        // true even if Remove throws, whatever its value was before.
                        aclViewEntry.View.RemoveEmptyEntries = false;
                    }
                    item.Acl.Entries.Remove(entry);
                    // With entry null, the following sync writes Undefined into the permission
                    // definition.
                    entry = null;
                }
                finally
                {
                    if (aclViewEntry.View != null)
                    {
                        aclViewEntry.View.RemoveEmptyEntries = true;
                    }
                }
            }
            else
            {
                entry.Type = oldAccessType;
            }

            // Always called with disableCommands true. For a created entry it writes Undefined,
            // and for an existing one the restored type, for example Deny becomes Allow again.
            PermissionDefSynchronizer.SyncPermissionDef(entry, permission, permissionDef, aclViewEntry, true);
            isUndone = true;
        }

        public bool CanRedo()
        {
            return isUndone;
        }

        public void Redo()
        {
            if (!CanRedo())
            {
                return;
            }
            Execute(true);
            isUndone = false;
        }

        #endregion

        #region ICommand Members

        public void Execute()
        {
            Execute(false);
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion
    }

    /// <summary>
    /// The constructor reads item.Acl.Entries without creating an ACL, so the item must already
    /// have one. If no entry matches, hasWork stays false, and Execute, Undo and Redo then do
    /// nothing.
    /// </summary>
    public class RemoveAclEntryCmd : IUndoableCommand
    {
        ItemBase item;
        IProjectRole role;
        PermissionType permission;
        AccessType accessType;
        AclEntry entry;
        bool hasWork;
        PermissionDefinition permissionDef;
        AclViewEntry aclViewEntry;

        public RemoveAclEntryCmd(ItemBase item, IProjectRole role, PermissionType permission, PermissionDefinition permissionDef, AclViewEntry aclViewEntry)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (role == null)
            {
                throw new ArgumentNullException("role");
            }
            if (permissionDef == null)
            {
                throw new ArgumentNullException("permissionDef");
            }
            if (aclViewEntry == null)
            {
                throw new ArgumentNullException("aclViewEntry");
            }
            this.item = item;
            this.role = role;
            this.permission = permission;
            this.permissionDef = permissionDef;
            this.aclViewEntry = aclViewEntry;

            foreach (AclEntry e in item.Acl.Entries)
            {
                if (e.Role == role && e.Permission == permission)
                {
                    this.entry = e;
                    // Kept so Undo can rebuild an entry with the same type, permission and role.
                    accessType = e.Type;
                    hasWork = true;
                    break;
                }
            }
        }

        private void Execute(bool isRedo)
        {
            if (entry == null || !hasWork)
            {
                return;
            }
            try
            {
                if (aclViewEntry.View != null)
                {
                    aclViewEntry.View.RemoveEmptyEntries = false;
                }

                item.Acl.Entries.Remove(entry);
                // Whether entry is null is this command's state: null after Execute makes CanUndo
                // true, and non-null after Undo makes CanRedo true. Syncing with null writes
                // Undefined.
                entry = null;
                PermissionDefSynchronizer.SyncPermissionDef(entry, permission, permissionDef, aclViewEntry, isRedo);
            }
            finally
            {
                if (aclViewEntry.View != null)
                {
                    aclViewEntry.View.RemoveEmptyEntries = true;
                }
            }
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return entry == null;
        }

        public void Undo()
        {
            if (!CanUndo() || !hasWork)
            {
                return;
            }

            // Undo adds a new AclEntry object rather than reinserting the one removed. Later
            // Execute calls then remove this new object.
            entry = new AclEntry();
            entry.Type = accessType;
            entry.Permission = permission;
            entry.Role = role;
            entry.InitNew(item.Acl);
            PermissionDefSynchronizer.SyncPermissionDef(entry, permission, permissionDef, aclViewEntry, true);
        }

        public bool CanRedo()
        {
            return entry != null;
        }

        public void Redo()
        {
            if (!CanRedo() || !hasWork)
            {
                return;
            }
            Execute(true);
        }

        #endregion

        #region ICommand Members

        public void Execute()
        {
            Execute(false);
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion
    }

    /// <summary>
    /// Only the static method is used; the private constructor prevents creating instances.
    /// </summary>
    class PermissionDefSynchronizer
    {
        private PermissionDefSynchronizer()
        { }

        public static void SyncPermissionDef(AclEntry entry, PermissionType permission, PermissionDefinition permissionDef, AclViewEntry aclViewEntry, bool disableCommands)
        {
            if (permissionDef == null)
            {
                throw new ArgumentNullException("permissionDef");
            }

            try
            {
                // DisableCommands runs before the definition is written, and EnableCommands runs
                // in finally, so the view entry's commands are turned back on even if the write
                // throws.
                if (disableCommands)
                {
                    aclViewEntry.DisableCommands();
                }

                // A null entry maps to Undefined, Allow to Allow, and any other access type to
                // Deny.
                PermissionValue permValue = PermissionValue.Undefined;
                if (entry != null)
                {
                    if (entry.Type == AccessType.Allow)
                    {
                        permValue = PermissionValue.Allow;
                    }
                    else
                    {
                        permValue = PermissionValue.Deny;
                    }
                }

                // Permission types other than Modify, Read and Write leave the definition
                // unchanged.
                switch (permission)
                {
                    case PermissionType.Modify:
                        permissionDef.Modify = permValue;
                        break;

                    case PermissionType.Read:
                        permissionDef.Read = permValue;
                        break;

                    case PermissionType.Write:
                        permissionDef.Write = permValue;
                        break;
                }
            }
            finally
            {
                if (disableCommands)
                {
                    aclViewEntry.EnableCommands();
                }
            }
        }
    }
}
