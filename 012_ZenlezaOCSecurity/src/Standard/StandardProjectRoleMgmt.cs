/*
 * Adds users to project roles and removes them. The overloads form a chain: the
 * project-and-role-name form looks the role up by name, and the logon-ID form resolves the user
 * from the user store, creating and saving one when none exists. The user-object form checks for
 * null and calls the role's own add or remove method.
 */
using System;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Security.Standard
{
    internal class StandardProjectRoleMgmt : IProjectRoleMgmt
    {
        private readonly IUserStore _userStore;

        public StandardProjectRoleMgmt(IUserStore userStore)
        {
            _userStore = userStore;
        }

        public void AddUserToRole(IOCUser user, IProjectRole role)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            if (role == null)
            {
                throw new ArgumentNullException("role");
            }

            // The null checks come first, so a bad argument fails with the parameter's name rather
            // than inside the role.
            role.AddUserToRole(user);
        }

        public void RemoveUserFromRole(IOCUser user, IProjectRole role)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            if (role == null)
            {
                throw new ArgumentNullException("role");
            }

            role.RemoveUserFromRole(user);
        }

        public void AddUserToRole(IProject project, string loginId, string roleName)
        {
            // The indexer result is cast to IProjectRole, and a null result is reported as
            // InvalidOperationException naming the role.
            var projectRole = (IProjectRole)project.Roles[roleName];

            if (projectRole == null)
            {
                throw new InvalidOperationException(string.Format("Cannot add user to role. No role with name '{0}' found on project.", roleName));
            }

            AddUserToRole(loginId, projectRole);
        }

        public void RemoveUserFromRole(IProject project, string loginId, string roleName)
        {
            var projectRole = (IProjectRole)project.Roles[roleName];

            if (projectRole == null)
            {
                throw new InvalidOperationException(string.Format("Cannot remove user from role. No role with name '{0}' found on project.", roleName));
            }

            RemoveUserFromRole(loginId, projectRole);
        }

        /// <summary>
        /// Null arguments throw before the store is touched, so no user is created for a call that
        /// would fail.
        /// </summary>
        public void AddUserToRole(string logonId, IProjectRole role)
        {
            if (logonId == null)
            {
                throw new ArgumentNullException("logonId");
            }

            if (role == null)
            {
                throw new ArgumentNullException("role");
            }

            IOCUser user = _userStore.GetUserFromLogonID(logonId);
            if (user == null)
            {
                // Create a new user
                user = _userStore.CreateNewUser();
                user.Init(null, logonId, null);
                _userStore.Save();
                user = _userStore.GetUserFromLogonID(logonId);
            }

            AddUserToRole(user, role);
        }

        /// <summary>
        /// Resolves the user exactly as the adding overload does, including creating one for an
        /// unknown logon ID, before removing it from the role.
        /// </summary>
        public void RemoveUserFromRole(string logonId, IProjectRole role)
        {
            if (logonId == null)
            {
                throw new ArgumentNullException("logonId");
            }

            if (role == null)
            {
                throw new ArgumentNullException("role");
            }

            IOCUser user = _userStore.GetUserFromLogonID(logonId);
            if (user == null)
            {
                // Create a new user
                user = _userStore.CreateNewUser();
                user.Init(null, logonId, null);
                _userStore.Save();
                user = _userStore.GetUserFromLogonID(logonId);
            }

            RemoveUserFromRole(user, role);
        }
    }
}
