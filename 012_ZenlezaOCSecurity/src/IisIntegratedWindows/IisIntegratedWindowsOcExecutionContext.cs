/*
 * Execution context that the IIS integrated Windows security provider creates. It passes every
 * argument unchanged to StandardOcExecutionContext and adds no behaviour of its own, so the
 * Windows-specific work lives in the security-context factory that the provider passes in.
 */
using System;
using Zenleza.OC.Security.Standard;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Security.IisIntegratedWindows
{
    internal class IisIntegratedWindowsOcExecutionContext : StandardOcExecutionContext
    {
        public IisIntegratedWindowsOcExecutionContext(string securityToken, Func<IUserStore> userStoreCreate, Func<IOcExecutionContext, IProjectStore> projectStoreCreateFromContext, Func<IProjectListProvider> projectListProviderCreate, Func<IInterviewSessionFactory> interviewSessionFactoryCreate, Func<IOcExecutionContext, ISecurityContext> securityContextCreate, IServiceDispenser services, IOCServer server)
            : base(securityToken, userStoreCreate, projectStoreCreateFromContext, projectListProviderCreate, interviewSessionFactoryCreate, securityContextCreate, services, server)
        {
        }
    }
}
