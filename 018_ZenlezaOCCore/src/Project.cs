/*
 * Represents the root item of an item tree: it has no parent, reports itself as its own owner and
 * creates Phase items as children. It holds project-level state (id, token, dates, done flag,
 * purposes, roles and variables), and most setters raise PropertyChanged. The Roles setter
 * subscribes to each role's user add and remove events and forwards them through FireEvent, so
 * that membership changes surface at project level. ProjectPurposes and Roles throw until they are
 * populated by InitNew, InitProject or their setters. Close, Reset and Reopen keep Done consistent
 * with the Status that the base class leaves behind.
 */
using Zenleza.OC.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Zenleza.OC.Core
{    
    public class Project : ItemBase, IProject
    {
        /// <summary>
        /// Assigned only through SetProjectId, which raises no change notification.
        /// </summary>
        private long _projectId;
        private Guid _projectToken;
        private DateTime _dateCreated;
        private DateTime _dateModified;
        private bool _done;
        private bool _publicProject;
        private string _defaultPurposes;
        private NamedEntityCollection _projectPurposes;
        private NamedEntityCollection _roles;

        public Project()
            : this(null)
        { }

        public Project(IOcExecutionContext executionContext)
            : base(executionContext)
        {}

        internal Project(IOcExecutionContext executionContext, bool? autoCloseIfPossible)
            : base(executionContext, autoCloseIfPossible)
        {}

        /// <summary>
        /// Backs Variables, which therefore returns null until InitNew or InitProject has created
        /// this collection.
        /// </summary>
        internal ProjectVariablesCollection ProjectVariables { get; set; }

        public long ProjectId
        {
            get { return _projectId; }
        }

        internal void SetProjectId(long projectId) 
        {
            this._projectId = projectId;
        }

        [PropertyInfo("Done", PropertyType.RunTime)]
        public bool Done
        {
            get { return _done; }
            set
            {
                // Unlike the other setters, this one notifies only on a real change, so calling
                // Close repeatedly on a finished project raises at most one Done event.
                if (_done == value)
                    return;
                _done = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Done"));
            }
        }

        public IDictionary<string, string> Variables
        {
            get { return this.ProjectVariables; }
        }

        [PropertyInfo("DefaultPurposes", PropertyType.DesignTime)]
        public string DefaultPurposes
        {
            get { return _defaultPurposes; }
            set
            {
                _defaultPurposes = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DefaultPurposes"));
            }
        }


        [PropertyInfo("DateCreated", PropertyType.RunTime)]
        public DateTime DateCreated
        {
            get { return _dateCreated; }
            set
            {
                _dateCreated = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DateCreated"));
            }
        }


        public DateTime DateModified
        {
            get { return _dateModified; }
            set
            {
                _dateModified = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DateModified"));
            }
        }


        public NamedEntityCollection ProjectPurposes
        {
            // Throws OCException while no collection has been assigned, so callers get a clear
            // error instead of a null reference.
            get
            {
                if (_projectPurposes == null)
                    throw new Shared.OCException("Project Error: Project's purposes collection has not been initialised.");
                return _projectPurposes;
            }
            // The setter raises no PropertyChanged.
            set { _projectPurposes = value; }
        }


        [PropertyInfo("PublicProject", PropertyType.DesignTime)]
        public bool PublicProject
        {
            get { return _publicProject; }
            set
            {
                _publicProject = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PublicProject"));
            }
        }

        public NamedEntityCollection Roles
        {
            get
            {
                if (_roles == null)
                    throw new OCException("Project Error: Project's roles collection has not been initialized.");
                return _roles;
            }
            internal set
            {
                // Detaches from the roles of the collection being replaced first, so they stop
                // forwarding membership events into this project.
                if (_roles != null)
                {
                    foreach (ProjectRole role in _roles)
                    {
                        role.AddUser -= AddUserToRole_Fired;
                        role.RemoveUser -= RemoveUserFromRole_Fired;
                    }
                }
                _roles = value;
                // Every element is cast to ProjectRole, so any other element type throws
                // InvalidCastException. Assigning null throws NullReferenceException here, after
                // the old roles have already been detached.
                foreach (ProjectRole role in _roles)
                {
                    role.AddUser += AddUserToRole_Fired;
                    role.RemoveUser += RemoveUserFromRole_Fired;
                }
                // Roles added or removed later are attached or detached through these collection
                // handlers, so forwarding follows the collection's contents.
                _roles.OnItemAdded += delegate (NamedEntityCollection sender, NamedEntityCollectionEventArgs e) { ((ProjectRole)e.Element).AddUser += AddUserToRole_Fired; };
                _roles.OnItemAdded += delegate (NamedEntityCollection sender, NamedEntityCollectionEventArgs e) { ((ProjectRole)e.Element).RemoveUser += RemoveUserFromRole_Fired; };
                _roles.OnItemRemoved += delegate(NamedEntityCollection sender, NamedEntityCollectionEventArgs e) { ((ProjectRole)e.Element).AddUser -= AddUserToRole_Fired; };
                _roles.OnItemRemoved += delegate(NamedEntityCollection sender, NamedEntityCollectionEventArgs e) { ((ProjectRole)e.Element).RemoveUser -= RemoveUserFromRole_Fired; };
            }
        }

        public Guid Token
        {
            get { return _projectToken; }
            set
            {
                _projectToken = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Token"));
            }
        }

        /// <summary>
        /// Returns activity activities visible to the current user.
        /// </summary>
        public IEnumerable<IItemBase> GetVisibleActivityActivities()
        {
            // Visibility is decided by the security context's IProjectSecurityInspector service,
            // which receives this project. Without that service the call fails with
            // InvalidOperationException rather than returning an empty result.
            ISecurityContext securityContext = _executionContext.SecurityContext;
            IProjectSecurityInspector cpsi = securityContext.GetService<IProjectSecurityInspector>();
            if (cpsi == null)
                throw new InvalidOperationException(
                    "Current security context does not provide an " + 
                    "'IProjectSecurityInspector' service.");

            return cpsi.GetVisibleActivityActivities(this);
        }


        /// <summary>
        /// Passes the role's event data unchanged to project-level listeners under the name
        /// "OnAddUserToRole"; the matching remove handler uses "OnRemoveUserFromRole".
        /// </summary>
        private void AddUserToRole_Fired(object sender, Shared.Eventing.UserRoleEventArgs e)
        {
            FireEvent("OnAddUserToRole", e);
        }

        private void RemoveUserFromRole_Fired(object sender, Shared.Eventing.UserRoleEventArgs e)
        {
            FireEvent("OnRemoveUserFromRole", e);
        }

        public void InitNew()
        {
            // The purposes, roles and variables collections start empty rather than null, so
            // ProjectPurposes, Roles and Variables can be read without throwing straight after
            // initialisation. Both dates get the current UTC time. Roles goes through its setter,
            // so roles added later forward their membership events.
            InitNew(this, null);
            _projectPurposes = new NamedEntityCollection();
            Roles = new NamedEntityCollection();
            ProjectVariables = new ProjectVariablesCollection(null);
            _dateModified = DateTime.UtcNow;
            _dateCreated = DateTime.UtcNow;
        }

        /// <summary>
        /// Writes the backing fields directly, so loading a stored project raises no
        /// PropertyChanged events. The variables are copied into a new ProjectVariablesCollection.
        /// </summary>
        internal void InitProject(DateTime dateCreated, bool publicProject, string defaultPurposes, IDictionary<string, string> projectVariables, 
            Guid projectToken, bool done, DateTime dateModified, NamedEntityCollection roles)
        {
            _dateCreated = dateCreated;
            _publicProject = publicProject;
            _defaultPurposes = defaultPurposes;
            this.ProjectVariables = new ProjectVariablesCollection((IEnumerable<KeyValuePair<string, string>>)projectVariables);
            _projectToken = projectToken;
            _done = done;          
            _dateModified = dateModified;
            _roles = roles;
        }

        /// <summary>
        /// Child phases share this project's execution context.
        /// </summary>
        internal override ItemBase NewChildItem()
        {
            return new Phase(_executionContext);
        }

        /// <summary>
        /// A null parent together with Owner returning this is what marks the project as the root
        /// of its tree.
        /// </summary>
        public override IItemBase Parent
        {
            get { return null; }
        }


        public override IProject Owner
        {
            get
            {
                return this;
            }
        }

        public override string ClassName
        {
            get
            {
                return "Core.Root";
            }
        }

        public override void Close()
        {
            // The status check runs after base.Close, so Done becomes true only when closing
            // actually reaches FinishedCertain. For example, a close that leaves another status
            // changes nothing.
            base.Close();
            if (this.Status == ItemBaseStatus.FinishedCertain)
                this.Done = true;
        }

        public override void Reset()
        {
            // Done is cleared only when the status after the base reset is no longer
            // FinishedCertain; otherwise it keeps its value.
            base.Reset();
            if (this.Status != ItemBaseStatus.FinishedCertain)
                this.Done = false;
        }

        public override void Reopen()
        {
            // Follows the same rule as Reset, applied after the base reopen.
            base.Reopen();
            if (this.Status != ItemBaseStatus.FinishedCertain)
                this.Done = false;
        }

        [Obsolete("Use Itembase.ActivityId instead.")]
        public override object ID
        {
            // Boxes the long ProjectId, so callers receive an object that holds a long.
            get { return ProjectId; }
        }
    }
}
