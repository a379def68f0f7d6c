/*
 * Security provider that grants every request: logins succeed, tokens are a fixed string and
 * permission checks return true. CreateExecutionContext hands the caller's factories to
 * DummyOcExecutionContext, a pass-through subclass of StandardOcExecutionContext. It also passes a
 * callback that builds a DummySecurityContext for each execution context. That security context
 * holds a ServiceContainer with two nested services: a role manager whose methods do nothing and
 * an inspector whose checks all pass, except GetVisibleActivityActivities, which filters by item
 * state. UnderstandsTokenFormat accepts only the token CreateToken returns, so both must keep
 * using the same constant.
 */
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;
using Zenleza.OC.Shared.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Zenleza.OC.Core
{
    /// <summary>
    /// Dummy security provider that accepts any attempted login.
    /// </summary>
    /// <exclude/>
    public class DummySecurityProvider : ISecurityProvider, IPasswordLoginProvider
    {
        /// <summary>
        /// Shared by CreateToken and UnderstandsTokenFormat; changing it changes which tokens this
        /// provider recognises.
        /// </summary>
        private const string DummyToken = "dummy";

        #region IPasswordLoginProvider Members

        /// <summary>
        /// Simulates logging on a user.
        /// </summary>
        /// <param name="userName">The user account name.</param>
        /// <param name="password">The user's password.</param>
        /// <param name="errorCode">Indicates the status of the attempted logon. Will always return <see cref="LoginResult.Success"/>.</param>
        /// <returns>Empty string</returns>
        public string Login(string userName, string password, out LoginResult errorCode)
        {
            // Both arguments are ignored, so any name and password, including null, succeed.
            errorCode = LoginResult.Success;
            return string.Empty;
        }

        #endregion

        #region ISecurityProvider Members

        /// <summary>
        /// Simulates token creation for the <see cref="DummySecurityProvider"/> security provider
        /// </summary>
        /// <param name="securityToken">The logon token</param>
        /// <param name="logonId">The logon ID</param>
        /// <param name="timeout">Timeout</param>
        /// <returns>A serialized representation of a valid security token.</returns>
        public string CreateToken(string securityToken, string logonId, int timeout)
        {
            // All three arguments are ignored; every call returns the same token.
            return DummyToken;
        }

        /// <summary>
        /// Creates an execution context based on a security token.
        /// </summary>
        /// <param name="securityToken">The serialized security token.</param>
        /// <param name="userStoreCreate">A <c>IUserStore</c> factory method.</param>
        /// <param name="projectStoreCreateFromContext">A <c>IProjectStore</c> factory method.</param>
        /// <param name="projectListProviderCreate">A <c>IProjectListProvider</c> factory method.</param>
        /// <param name="interviewSessionFactoryCreate">A <c>IInterviewSessionFactory</c> factory method.</param>
        /// <param name="server">An instance of <c>IOCServer</c> OnCore server object.</param>
        /// <returns>An execution context object.</returns>
        public IOcExecutionContext CreateExecutionContext(string securityToken, Func<IUserStore> userStoreCreate, 
            Func<IOcExecutionContext, IProjectStore> projectStoreCreateFromContext, Func<IProjectListProvider> projectListProviderCreate, 
            Func<IInterviewSessionFactory> interviewSessionFactoryCreate, IServiceDispenser services, IOCServer server)
        {
            // The security context is not built here; the lambda defers it until the execution
            // context asks for it, and it captures securityToken for that call.
            return new DummyOcExecutionContext(
                                securityToken,
                                userStoreCreate,
                                projectStoreCreateFromContext,
                                projectListProviderCreate,
                                interviewSessionFactoryCreate,
                                ctx => CreateSecurityContext(securityToken, ctx),
                                services,
                                server);
        }

        public bool UnderstandsTokenFormat(string serializedSecurityToken)
        {
            // Ordinal string comparison, so only the exact token from CreateToken matches; null or
            // any other text is rejected.
            return serializedSecurityToken == DummyToken;
        }

        #endregion

        private ISecurityContext CreateSecurityContext(string securityToken, IOcExecutionContext executionContext)
        {
            // Both arguments are ignored, so each call yields a new context that behaves exactly
            // like every other.
            return new DummySecurityContext();
        }
    }

    /// <summary>
    /// Adds no members; every argument goes unchanged to StandardOcExecutionContext.
    /// </summary>
    class DummyOcExecutionContext : Security.Standard.StandardOcExecutionContext
    {
        public DummyOcExecutionContext(string securityToken, Func<IUserStore> userStoreCreate, 
            Func<IOcExecutionContext, IProjectStore> projectStoreCreateFromContext, Func<IProjectListProvider> projectListProviderCreate, 
            Func<IInterviewSessionFactory> interviewSessionFactoryCreate, Func<IOcExecutionContext, ISecurityContext> securityContextCreate, IServiceDispenser services, IOCServer server) 
            : base(securityToken, userStoreCreate, projectStoreCreateFromContext, projectListProviderCreate, interviewSessionFactoryCreate, securityContextCreate, services, server)
        {
        }
    }

    /// <summary>
    /// Security context with no logged-on identity that answers service lookups from a private
    /// container.
    /// </summary>
    class DummySecurityContext : ISecurityContext
    {
        private readonly ServiceContainer _serviceContainer;

        internal DummySecurityContext()
        {
            // Each service is keyed by its interface type, which is the type GetService later
            // looks up.
            _serviceContainer = new ServiceContainer();
            _serviceContainer.AddService(typeof (IProjectRoleMgmt), new DummyProjectRoleMgmt());
            _serviceContainer.AddService(typeof (IProjectSecurityInspector), new DummyServerSecurityInspector());
        }

        /// <summary>
        /// Gets the logon ID of the user associated with the security context.
        /// </summary>
        public string GetLogonId()
        {
            // No logon ID is associated with this context, so callers receive null here.
            return null;
        }

        public UserType UserType
        {
            get { return UserType.Client; }
        }

        public string GetDomain()
        {
            return "Virk";
        }

        public object GetService(Type serviceType)
        {
            return _serviceContainer.GetService(serviceType);
        }

        public TService GetService<TService>()
        {
            // Casts the container's result; only IProjectRoleMgmt and IProjectSecurityInspector
            // were registered in the constructor.
            return (TService)_serviceContainer.GetService(typeof (TService));
        }

        /// <summary>
        /// Every method accepts its arguments and returns without effect, so role membership never
        /// changes through this context.
        /// </summary>
        private class DummyProjectRoleMgmt : IProjectRoleMgmt
        {
            public void AddUserToRole(IOCUser user, IProjectRole role)
            {
                
            }

            public void RemoveUserFromRole(IOCUser user, IProjectRole role)
            {
                
            }

            public void AddUserToRole(string logonId, IProjectRole role)
            {
                
            }

            public void RemoveUserFromRole(string logonId, IProjectRole role)
            {
                
            }

            public void AddUserToRole(IProject project, string loginId, string roleName)
            {
                
            }

            public void RemoveUserFromRole(IProject project, string loginId, string roleName)
            {
                
            }
        }

        /// <summary>
        /// Every check below except GetVisibleActivityActivities returns true without looking at
        /// its arguments or caches. As a result, every project and item is visible and startable,
        /// and every role test passes.
        /// </summary>
        private class DummyServerSecurityInspector : IProjectSecurityInspector
        {
            public bool CanStartProject(IProject project)
            {
                return true;
            }

            public bool CanSeeProject(IProject project)
            {
                return true;
            }

            public bool CanStartItem(IItemBase item)
            {
                return true;
            }

            public bool CanStartItem(IItemBase item, IDictionary<string, bool> userRolesCache)
            {
                return true;
            }

            public bool CanStartItem(IItemBase item, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
            {
                return true;
            }

            public bool CanStartItem(IItemBase item, IDictionary<string, bool> userRolesCache, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
            {
                return true;
            }

            public bool CanSeeItem(IItemBase item)
            {
                return true;
            }

            public bool CanSeeItem(IItemBase item, IDictionary<string, bool> userRolesCache)
            {
                return true;
            }

            public bool CanSeeItem(IItemBase item, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
            {
                return true;
            }

            public bool CanSeeItem(IItemBase item, IDictionary<string, bool> userRolesCache, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache)
            {
                return true;
            }

            public bool CanRoleStartItem(IProjectRole role, IItemBase item)
            {
                return true;
            }

            public bool CanRoleSeeItem(IProjectRole role, IItemBase item)
            {
                return true;
            }

            public bool UserIsInRole(IProjectRole role)
            {
                return true;
            }

            public bool UserIsInRole(IProjectRole role, IDictionary<string, bool> userRolesCache)
            {
                return true;
            }

            /// <summary>
            /// Walks exactly three levels beneath the project: its children, their children and
            /// theirs. It returns only items at the third level, and only when the item and both
            /// ancestors on its path pass IsItemActive. For example, an active activity under a
            /// finished activity set is left out because that set's subtree is skipped. A null
            /// project throws ArgumentNullException.
            /// </summary>
            public IEnumerable<IItemBase> GetVisibleActivityActivities(IProject project)
            {
                if (project == null) throw new ArgumentNullException("project");
                // Filled eagerly, so the result reflects the tree at call time rather than when
                // the caller enumerates it.
                List<IItemBase> list = new List<IItemBase>();
                foreach (IItemBase category in project.Children)
                {
                    if (IsItemActive(category))
                    {
                        foreach (IItemBase activitySet in category.Children)
                        {
                            if (IsItemActive(activitySet))
                            {
                                foreach (IItemBase activity in activitySet.Children)
                                {
                                    if (IsItemActive(activity))
                                    {
                                        list.Add(activity);
                                    }
                                }
                            }
                        }
                    }
                }
                return list;
            }

            private bool IsItemActive(IItemBase item)
            {
                // Relies on the declaration order of ItemBaseStatus: any status that compares
                // below FinishedCertain counts as unfinished, and the Active flag must also be
                // set.
                return item.Status < ItemBaseStatus.FinishedCertain && item.Active;
            }
        }
    }
}
