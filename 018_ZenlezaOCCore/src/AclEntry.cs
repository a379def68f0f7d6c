/*
 * Represents one entry of an access list, pairing a permission, a role and an access type. Its
 * owner project is resolved lazily through OnInitProject, the same way Acl resolves its own, and
 * each property setter raises a change notification.
 */
using System;
using Zenleza.OC.Shared;


namespace Zenleza.OC.Core
{
    public class AclEntry : SimpleEntity, IAclEntry
    {
        private IAcl _acl;
        private IProject _owner;
        private PermissionType _permission;
        private IProjectRole _role;
        private AccessType _type;

        public IProject Owner
        {
            get
            {
                if (_owner == null)
                {
                    if (OnInitProject == null)
                        throw new InitializationException("AclEntry Error: Project was not initialized and no OnInitProject handler was set.");
                    _owner = OnInitProject(this, null);
                    if (_owner == null)
                        throw new InitializationException("AclEntry Error: Project was initialized to nul.");
                }
                return _owner;
            }
        }

        public PermissionType Permission
        {
            get { return _permission; }
            set
            {
                _permission = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Permission"));
            }
        }

        public IProjectRole Role
        {
            get { return _role; }
            set
            {
                _role = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Role"));
            }
        }

        public AccessType Type
        {
            get { return _type; }
            set
            {
                _type = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Type"));
            }
        }

        public IAcl Acl
        {
            get { return _acl; }
        }

        public event InitProjectHandler OnInitProject;

        public void InitNew(IAcl acl)
        {
            // Reading acl.Owner first means an unresolvable owner throws before the entry is
            // linked. The Entries read that follows may itself run the list's OnInitEntries
            // handler.
            _owner = acl.Owner;
            _acl = acl;
            _acl.Entries.Add(this);
            InitNew();
        }

        public void Init(object id, IAcl acl, PermissionType permission, IProjectRole role, AccessType type)
        {
            // Loading an existing entry assigns the fields directly, so no change notifications
            // fire. It neither adds the entry to acl.Entries nor sets the owner, which is later
            // resolved through OnInitProject.
            _acl = acl;
            _permission = permission;
            _role = role;
            _type = type;
            InitID(id);
        }
    }
}
