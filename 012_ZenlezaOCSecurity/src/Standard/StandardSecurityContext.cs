/*
 * Base security context that derived providers complete by supplying domain, user type and logon
 * ID through the three abstract methods. The constructor puts a StandardProjectRoleMgmt over the
 * execution context's user store and a StandardProjectSecurityInspector for the user into a
 * protected ServiceContainer. It then wraps the container in StrictServiceProvider, so GetService
 * throws MissingServiceException for an unregistered type instead of returning null.
 */
using System;
using System.ComponentModel.Design;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Security.Standard
{
    public abstract class StandardSecurityContext : ISecurityContext, IServiceProvider
    {
        protected readonly IOcExecutionContext _executionContext;
        protected readonly ServiceContainer _serviceContainer;
        private readonly IOCUser _ocUser;
        private readonly IServiceProvider _serviceProvider;

        protected abstract string GetDomainInternal();

        protected abstract UserType GetUserTypeInternal();

        protected abstract string GetLogonIdInternal();

        public StandardSecurityContext(string securityToken, IOcExecutionContext executionContext, IOCUser ocUser)
        {
            SecurityToken = securityToken;
            _executionContext = executionContext;
            _ocUser = ocUser;
            _serviceContainer = new ServiceContainer();
            var userStore = executionContext.UserStore;

            _serviceContainer.AddService(typeof(IProjectRoleMgmt), new StandardProjectRoleMgmt(userStore));
            _serviceContainer.AddService(typeof(IProjectSecurityInspector), new StandardProjectSecurityInspector(_ocUser));

            // The wrapper holds the container itself, so services a derived constructor swaps in
            // after this point are still found.
            _serviceProvider = new StrictServiceProvider(_serviceContainer);
        }

        protected string SecurityToken { get; set; }

        public string GetDomain()
        {
            return GetDomainInternal();
        }

        public UserType UserType
        {
            get { return GetUserTypeInternal(); }
        }

        public string GetLogonId()
        {
            return GetLogonIdInternal();
        }

        public object GetService(Type serviceType)
        {
            return _serviceProvider.GetService(serviceType);
        }

        public TService GetService<TService>()
        {
            // For an unregistered TService the strict provider throws before the cast runs.
            return (TService)_serviceProvider.GetService(typeof(TService));
        }
    }
}
