using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Eventing;

namespace Zenleza.OC.Core
{
	/// <summary>
	/// Roles are named entities representing a group of users
	/// </summary>
	public class ProjectRole : NamedEntity, IProjectRole
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectRole"/> class.
		/// </summary>
		public ProjectRole()
		{}

		/// <summary>
		/// Membership is kept as user ids only. AddUserToRole keeps the list free of duplicates.
		/// </summary>
		private readonly List<long> _usersInRoleIds = new List<long>();
		private bool _isProjectOwner;
		private IProject _owner;

        /// <summary>
        /// Occurs when [on init project].
        /// </summary>
		public event InitProjectHandler OnInitProject;

		/// <summary>
		/// Sets the owner and also adds this role to the project's Roles before the base
		/// initialisation. Unlike InitProject, it replaces any owner already set.
		/// </summary>
		public void InitNew(IProject ownerProject)
		{
			_owner = ownerProject;
			_owner.Roles.Add(this);
			InitNew();
		}

        /// <summary>
        /// Inits the project.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <exception cref="InitializationException">ProjectRole Error: Trying to initialize the project for a role when the project has already been initialized.</exception>
		public void InitProject(IProject owner)
		{
			// The owner can be set only once. A second call throws, even with the same project.
			if (_owner != null)
				throw new InitializationException("ProjectRole Error: Trying to initialize the project for a role when the project has already been initialized.");

			_owner = owner;
		}

        /// <summary>
        /// Gets the owner.
        /// </summary>
        /// <value>The owner.</value>
        /// <exception cref="InitializationException">
        /// Role Error: Project was not initialized and no OnInitProject handler was set.
        /// or
        /// Role Error: Project was initialized to null.
        /// </exception>
        public IProject Owner
		{
			// Lazy resolution: with no owner set, the OnInitProject handler is asked and its
			// answer is kept. A null answer throws and leaves the owner unset, so the next read
			// asks the handler again.
			get
			{
				if (_owner == null)
				{
					if (OnInitProject == null)
						throw new InitializationException("Role Error: Project was not initialized and no OnInitProject handler was set.");

					_owner = OnInitProject(this, null);

					if (_owner == null)
						throw new InitializationException("Role Error: Project was initialized to null.");
				}
				return _owner;
			}
		}

        /// <summary>
        /// Gets or sets whether the role is the project owner.
        /// </summary>
        /// <value><c>true</c> if this instance is project owner; otherwise, <c>false</c>.</value>
        public bool IsProjectOwner
		{
			get { return _isProjectOwner; }
			set { _isProjectOwner = value; }
		}

        /// <summary>
        /// Gets or sets the role id.
        /// </summary>
        /// <value>The role id.</value>
        public long RoleId { get; set; }

		#region AddUser
        /// <summary>
        /// Occurs when [on add user].
        /// </summary>
		public event EventHandler<UserRoleEventArgs> AddUser;
		#endregion

		#region RemoveUser
        /// <summary>
        /// Occurs when [on remove user].
        /// </summary>
		public event EventHandler<UserRoleEventArgs> RemoveUser;
		#endregion

        /// <summary>
        /// Called when [add user].
        /// </summary>
        /// <param name="args">The <see cref="UserRoleEventArgs"/> instance containing the event data.</param>
		protected void OnAddUser(UserRoleEventArgs args)
		{
			// Copy to a local so a handler removed between the null check and the call cannot
			// leave a null delegate to invoke.
			EventHandler<UserRoleEventArgs> handlers = AddUser;
			if (handlers != null)
				handlers(this, args);
		}

        /// <summary>
        /// Called when [remove user].
        /// </summary>
        /// <param name="args">The <see cref="UserRoleEventArgs"/> instance containing the event data.</param>
		protected void OnRemoveUser(UserRoleEventArgs args)
		{
			EventHandler<UserRoleEventArgs> handlers = RemoveUser;
			if (handlers != null)
				handlers(this, args);
		}

        /// <summary>
        /// Determines whether [is user in role] [the specified user].
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>
        ///   <c>true</c> if [is user in role] [the specified user]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">user</exception>
        public bool IsUserInRole(IOCUser user)
		{
			if (user == null)
				throw new ArgumentNullException("user");
			// Unboxing needs the exact type, so user.ID must hold a boxed long. A boxed int would
			// throw InvalidCastException.
			return IsUserInRole((long)user.ID);
		}

        /// <summary>
        /// Adds the user to role.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <exception cref="System.ArgumentNullException">user</exception>
        public void AddUserToRole(IOCUser user)
		{
			if (user == null)
				throw new ArgumentNullException("user");
			// AddUser is raised on every call, even when the id was already present and nothing
			// changed. WorkflowInstance reads the field, not Owner, so it may be null and does not
			// trigger OnInitProject.
			AddUserToRole((long)user.ID);
			OnAddUser(new UserRoleEventArgs { ProjectRole = this, User = user, WorkflowInstance = _owner });
		}

        /// <summary>
        /// Removes the user from role.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <exception cref="System.ArgumentNullException">user</exception>
        public void RemoveUserFromRole(IOCUser user)
		{
			if (user == null)
				throw new ArgumentNullException("user");
			// RemoveUser is raised even when the id was not in the role.
			RemoveUserFromRole((long)user.ID);
			OnRemoveUser(new UserRoleEventArgs { ProjectRole = this, User = user, WorkflowInstance = _owner });
		}

		/// <summary>
		/// Determines whether the current role contains the user denoted by the provided user id.
		/// </summary>
		/// <param name="userId">The id of the user to check.</param>
		/// <returns><code>true</code> if the user is in the role; otherwise <code>false</code>.</returns>
		private bool IsUserInRole(long userId)
		{
			AssertUsersInRoleInitialized();
			return _usersInRoleIds.Contains(userId);
		}

		/// <summary>
		/// Associates the provided user id to the current role.
		/// </summary>
		/// <param name="userId">The user id to associate to the current role.</param>
		private void AddUserToRole(long userId)
		{
			AssertUsersInRoleInitialized();
			// "Users" change notification is sent only when the list actually changes.
			if (!_usersInRoleIds.Contains(userId))
			{
				_usersInRoleIds.Add(userId);
				OnPropertyChanged(new PropertyChangedEventArgs("Users"));
			}
		}

		/// <summary>
		/// Removes the provided user  id from the current role.
		/// </summary>
		/// <param name="userId">The user id to remove from the role.</param>
		private void RemoveUserFromRole(long userId)
		{
			AssertUsersInRoleInitialized();
			// Removing an absent id does nothing and sends no notification.
			if (_usersInRoleIds.Contains(userId))
			{
				_usersInRoleIds.Remove(userId);
				OnPropertyChanged(new PropertyChangedEventArgs("Users"));
			}
		}

		/// <summary>
		/// Sets the stored members without raising change or membership events, for loading.
		/// </summary>
		internal void InitUsersInRole(IEnumerable<long> userIds)
		{
			_usersInRoleIds.Clear();
			_usersInRoleIds.AddRange(userIds);
		}

		internal IEnumerable<long> GetUsersInRoleIds()
		{
			AssertUsersInRoleInitialized();
			// Returns a snapshot array. Callers cannot change membership through it and do not see
			// later changes.
			return _usersInRoleIds.ToArray();
		}

		private void AssertUsersInRoleInitialized()
		{
			Debug.Assert(_usersInRoleIds != null);
			
			if (_usersInRoleIds == null)
			{
				throw new InvalidOperationException(
					"The users in role id collection required to execute the operation has not been initialized.");
			}
		}

        /// <summary>
        /// [DO NOT USE!]
        /// No longer suppported. Use RoleId instead;
        /// </summary>
        /// <value>The id.</value>
        /// <remarks>No longer suppported. Use RoleId instead;</remarks>
		[Obsolete("Obsolete. Use RoleId.")]
		public override object ID
		{
			// Boxes the long RoleId, so callers unboxing the ID must use long.
			get { return RoleId; }
		}
	}
}
