/*
 * Decides project and item permissions for the current user. Every check is passed to a wrapped
 * inspector except UserIsInRole. UserIsInRole answers role membership itself by sending the
 * execution context's token to the Security_TokenIsInRole stored procedure. The dictionary
 * overload of UserIsInRole keeps a caller-owned cache keyed by role name, so repeated checks of
 * one role cost one database call. The item checks pass the caller's caches unchanged to the
 * wrapped inspector, so any filling of those caches happens there.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Shared;
using System.Data;
using System.Runtime.Remoting.Messaging;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Security.OC
{
    internal class OCProjectSecurityInspector : IProjectSecurityInspector
    {
        /// <summary>
        /// Answers every check other than UserIsInRole; it is set once in the constructor.
        /// </summary>
        private readonly IProjectSecurityInspector _internalInspector;
        /// <summary>
        /// Its SecurityToken is read on each UserIsInRole call, so the token in force at call time
        /// is the one checked.
        /// </summary>
        private readonly IOcExecutionContext _executionContext;

        public OCProjectSecurityInspector(IProjectSecurityInspector internalInspector, IOcExecutionContext executionContext)
        {
            this._internalInspector = internalInspector;
            this._executionContext = executionContext;
        }

        public bool UserIsInRole(IProjectRole role)
        {
            // The context's base-64 security token is decoded and sent as the raw token; the logon
            // id is the login's number, not the token.
            byte[] securityTokenBytes = Convert.FromBase64String(this._executionContext.SecurityToken);

            // The scalar result is cast straight to bool, so the procedure must return a non-null
            // boolean. The role is sent as its owner's project id together with its role id.
            return (bool)DataUtil.ExecuteStoredProcScalar("Security_TokenIsInRole", new[] {
                DataUtil.CreateParameter("Token", securityTokenBytes, DbType.Binary),
                DataUtil.CreateParameter("Project_ID", role.Owner.ProjectId),
                DataUtil.CreateParameter("ProjectRole_ID", role.RoleId)
            });
        }

        /// <summary>
        /// Looks up role.Name in userRoles first and queries the database only on a miss, then
        /// stores the answer under that name. Example: two calls for a role named Editor with one
        /// empty dictionary make one query, and the second call reads the stored value. The key is
        /// the name alone, so two roles with the same name share one cached answer.
        /// </summary>
        public bool UserIsInRole(IProjectRole role, IDictionary<string, bool> userRoles)
        {
            bool result;
            if (!userRoles.TryGetValue(role.Name, out result))
            {
                result = this.UserIsInRole(role);
                userRoles[role.Name] = result;
            }

            return result;
        }


        /// <summary>
        /// This and the following members forward their arguments unchanged to the wrapped
        /// inspector.
        /// </summary>
        public bool CanStartProject(IProject project)
        {
            return this._internalInspector.CanStartProject(project);
        }

        public bool CanSeeProject(IProject project)
        {
            return this._internalInspector.CanSeeProject(project);
        }

        public bool CanStartItem(IItemBase item)
        {
            return this._internalInspector.CanStartItem(item);
        }

        public bool CanStartItem(IItemBase item, IDictionary<string, bool> userRoles)
        {
            return this._internalInspector.CanStartItem(item, userRoles);
        }

        public bool CanStartItem(IItemBase item, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
        {
            return this._internalInspector.CanStartItem(item, userPermissionCache);
        }

        public bool CanStartItem(IItemBase item, IDictionary<string, bool> userRoles, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
        {
            return this._internalInspector.CanStartItem(item, userRoles, userPermissionCache);
        }

        public bool CanSeeItem(IItemBase item)
        {
            return this._internalInspector.CanSeeItem(item);
        }

        public bool CanSeeItem(IItemBase item, IDictionary<string, bool> userRoles)
        {
            return this._internalInspector.CanSeeItem(item, userRoles);
        }

        public bool CanSeeItem(IItemBase item, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
        {
            return this._internalInspector.CanSeeItem(item, userPermissionCache);
        }

        public bool CanSeeItem(IItemBase item, IDictionary<string, bool> userRoles, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
        {
            return this._internalInspector.CanSeeItem(item, userRoles, userPermissionCache);
        }

        public bool CanRoleStartItem(IProjectRole role, IItemBase item)
        {
            return this._internalInspector.CanRoleStartItem(role, item);
        }

        public bool CanRoleSeeItem(IProjectRole role, IItemBase item)
        {
            return this._internalInspector.CanRoleSeeItem(role, item);
        }

        public System.Collections.Generic.IEnumerable<IItemBase> GetVisibleActivityActivities(IProject project)
        {
            return this._internalInspector.GetVisibleActivityActivities(project);
        }


    }
}
