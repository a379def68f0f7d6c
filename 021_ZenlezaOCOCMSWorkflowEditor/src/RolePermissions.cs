/*
 * Presents one project role's entries in an access control list as six allow/deny flags for Read,
 * Write and Modify, and edits the list in place. The constructor finds the role's existing entry
 * for each permission and keeps it in a field. Each setter creates an entry when needed, sets its
 * type to Allow or Deny, or removes it from the list and clears the field. A permission has at
 * most one entry, so its Allow and Deny flags exclude each other: setting one overwrites the type
 * the other reads. Setters raise Changed, and the Modify setters also set the matching Write flag
 * with Changed muted, so one change yields one event.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Shared;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
    public class RolePermissions
    {
        /// <summary>
        /// Cached entries for this role, one per permission. Null means the list has no entry for
        /// that permission, which every getter reads as neither allowed nor denied.
        /// </summary>
        private AclEntry _readEntry;
        private AclEntry _writeEntry;
        private AclEntry _modifyEntry;
        private ProjectRole _role;
        private IAcl _acl;

        public RolePermissions(ProjectRole role, IAcl accessControlList)
        {
            _role = role;
            _acl = accessControlList;

            // Entries for other roles are skipped, as are permission types other than Read, Write
            // and Modify. A second entry of the same permission for this role makes the
            // constructor throw ApplicationException.
            foreach (AclEntry entry in _acl.Entries)
            {
                if (entry.Role == _role)
                {
                    if (entry.Permission == PermissionType.Modify)
                    {
                        if (_modifyEntry != null)
                            throw new ApplicationException("Multiple entries exist in the ACL for '"+_role.Name+"' specifying Modify rights");
                        _modifyEntry = entry;
                    }
                    else if (entry.Permission == PermissionType.Read)
                    {
                        if (_readEntry != null)
                            throw new ApplicationException("Multiple entries exist in the ACL for '"+_role.Name+"' specifying Read rights");
                        _readEntry = entry;
                    }
                    else if (entry.Permission == PermissionType.Write)
                    {
                        if (_writeEntry != null)
                            throw new ApplicationException("Multiple entries exist in the ACL for '"+_role.Name+"' specifying Write rights");
                        _writeEntry = entry;
                    }
                }
            }
        }

        /// <summary>
        /// Set only inside the Modify setters while they call the Write setters. The nested
        /// OnChanged calls then return early, and only the outer call raises Changed.
        /// </summary>
        bool _disableEvents = false;

        public event EventHandler Changed;
        protected virtual void OnChanged()
        {
            if (_disableEvents)
                return;

            if (Changed != null)
                Changed(this, new EventArgs());
        }

        #region Boolean Permission Properties 

        /// <summary>
        /// Setting true creates the read entry if needed and marks it Allow, replacing a Deny.
        /// Setting false removes the read entry whatever its type, so it also clears DenyRead.
        /// Changed is raised in both cases.
        /// </summary>
        public bool AllowRead
        {
            get 
            {
                if (_readEntry == null) return false;
                return _readEntry.Type == AccessType.Allow;
            }
            set 
            {
                if (_readEntry == null)
                {
                    _readEntry = new AclEntry();
                    _readEntry.Role = _role;
                    _readEntry.Permission = PermissionType.Read;
                    _readEntry.InitNew(_acl);
                }
                if (value)
                {
                    _readEntry.Type = AccessType.Allow;
                }
                else
                {
                    _acl.Entries.Remove(_readEntry);
                    _readEntry = null;
                }

                OnChanged();
            }
        }

        /// <summary>
        /// True only when the read entry exists with type Deny; setting true turns an existing
        /// Allow entry into Deny.
        /// </summary>
        public bool DenyRead
        {
            get 
            {
                if (_readEntry == null) return false;
                return _readEntry.Type == AccessType.Deny;
            }
            // Unlike AllowRead, clearing with no entry present returns early. When the false branch
            // removes an entry, it raises Changed before returning.
            set 
            {
                if (value)
                {
                    if (_readEntry == null)
                    {
                        _readEntry = new AclEntry();
                        _readEntry.Role = _role;
                        _readEntry.Permission = PermissionType.Read;
                        _readEntry.InitNew(_acl);
                    }
                    _readEntry.Type = AccessType.Deny;
                }
                else
                {
                    if (_readEntry == null)
                        return;
                    _acl.Entries.Remove(_readEntry);
                    _readEntry = null;
                    OnChanged();
                    return;
                }

                OnChanged();
            }
        }

        /// <summary>
        /// Follows the same pattern as AllowRead for the write entry: false removes the entry even
        /// if it was Deny, so AllowWrite = false also clears DenyWrite.
        /// </summary>
        public bool AllowWrite
        {
            get 
            {
                if (_writeEntry == null) return false;
                return _writeEntry.Type == AccessType.Allow;
            }
            set 
            {
                if (_writeEntry == null)
                {
                    _writeEntry = new AclEntry();
                    _writeEntry.Role = _role;
                    _writeEntry.Permission = PermissionType.Write;
                    _writeEntry.InitNew(_acl);
                }
                if (value)
                {
                    _writeEntry.Type = AccessType.Allow;
                }
                else
                {
                    _acl.Entries.Remove(_writeEntry);
                    _writeEntry = null;
                }

                OnChanged();
            }
        }

        /// <summary>
        /// Mirrors AllowWrite: true marks the write entry Deny, replacing Allow, and false removes
        /// the entry whatever its type, so clearing DenyWrite also clears AllowWrite.
        /// </summary>
        public bool DenyWrite
        {
            get 
            {
                if (_writeEntry == null) return false;
                return _writeEntry.Type == AccessType.Deny;
            }
            set 
            {
                if (_writeEntry == null)
                {
                    _writeEntry = new AclEntry();
                    _writeEntry.Role = _role;
                    _writeEntry.Permission = PermissionType.Write;
                    _writeEntry.InitNew(_acl);
                }
                if (value)
                {
                    _writeEntry.Type = AccessType.Deny;
                }
                else
                {
                    _acl.Entries.Remove(_writeEntry);
                    _writeEntry = null;
                }

                OnChanged();
            }
        }

        /// <summary>
        /// Granting Modify also grants Write. Revoking Modify removes only the modify entry and
        /// leaves Write as it is.
        /// </summary>
        public bool AllowModify
        {
            get 
            {
                if (_modifyEntry == null) return false;
                return _modifyEntry.Type == AccessType.Allow;
            }
            set 
            {
                if (_modifyEntry == null)
                {
                    _modifyEntry = new AclEntry();
                    _modifyEntry.Role = _role;
                    _modifyEntry.Permission = PermissionType.Modify;
                    _modifyEntry.InitNew(_acl);
                }
                if (value)
                {
                    // Events are muted so that AllowWrite's own OnChanged returns early, and the
                    // single OnChanged below reports both edits. The flag is reset before that
                    // call, otherwise that call would be suppressed too.
                    _disableEvents = true;
                    _modifyEntry.Type = AccessType.Allow;
                    AllowWrite = true;
                    _disableEvents = false;
                }
                else
                {
                    _acl.Entries.Remove(_modifyEntry);
                    _modifyEntry = null;
                }

                OnChanged();
            }
        }

        /// <summary>
        /// Denying Modify also denies Write, mirroring AllowModify. Setting false removes only the
        /// modify entry.
        /// </summary>
        public bool DenyModify
        {
            get 
            {
                if (_modifyEntry == null) return false;
                return _modifyEntry.Type == AccessType.Deny;
            }
            set 
            {
                if (_modifyEntry == null)
                {
                    _modifyEntry = new AclEntry();
                    _modifyEntry.Role = _role;
                    _modifyEntry.Permission = PermissionType.Modify;
                    _modifyEntry.InitNew(_acl);
                }
                if (value)
                {
                    _disableEvents = true;
                    _modifyEntry.Type = AccessType.Deny;
                    DenyWrite = true;
                    _disableEvents = false;
                }
                else
                {
                    _acl.Entries.Remove(_modifyEntry);
                    _modifyEntry = null;
                }

                OnChanged();
            }
        }

        #endregion
    }
}
