/*
 * Security context for a Windows-authenticated request. It keeps the request's WindowsIdentity,
 * reports the user type as WindowsUser, takes the logon ID from the identity's Name and returns no
 * domain. It also swaps the base container's project security inspector for one that honours role
 * mappings written in role descriptions.
 */
using System.Security.Principal;
using Zenleza.OC.Security.Standard;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Security.IisIntegratedWindows
{
    internal class IisIntegratedWindowsSecurityContext : StandardSecurityContext
    {
        private readonly WindowsIdentity _windowsIdentity;

        public IisIntegratedWindowsSecurityContext(string securityToken, IOcExecutionContext executionContext, IOCUser ocUser, WindowsIdentity windowsIdentity)
            : base(securityToken, executionContext, ocUser)
        {
            _windowsIdentity = windowsIdentity;

            // The inspector created by the base class constructor does not consider the windows role mappings, so it is replaced.
            _serviceContainer.RemoveService(typeof(IProjectSecurityInspector));
            _serviceContainer.AddService(typeof(IProjectSecurityInspector), new IisIntegratedWindowsProjectSecurityInspector(ocUser, windowsIdentity));
        }

        protected override string GetDomainInternal()
        {
            return null;
        }

        protected override UserType GetUserTypeInternal()
        {
            return UserType.WindowsUser;
        }

        protected override string GetLogonIdInternal()
        {
            return _windowsIdentity.Name;
        }
    }
}
