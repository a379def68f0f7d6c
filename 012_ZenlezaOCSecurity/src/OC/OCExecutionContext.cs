/*
 * Builds the execution context for tokens from this provider by handing the token, the store and
 * factory delegates, the services and the server straight to the standard base context.
 * OCSecurityProvider.CreateExecutionContext creates it and supplies the delegate that makes its
 * security context.
 */
using System;
using System.Runtime.Remoting.Messaging;
using Zenleza.OC.Security.Standard;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Security.OC
{
    internal class OCExecutionContext : StandardOcExecutionContext
    {
        public OCExecutionContext(string securityToken, Func<IUserStore> userStoreCreate, Func<IOcExecutionContext, IProjectStore> projectStoreCreateFromContext, Func<IProjectListProvider> projectListProviderCreate, Func<IInterviewSessionFactory> interviewSessionFactoryCreate, Func<IOcExecutionContext, ISecurityContext> securityContextCreate, IServiceDispenser services, IOCServer server)
            : base(securityToken, userStoreCreate, projectStoreCreateFromContext, projectListProviderCreate, interviewSessionFactoryCreate, securityContextCreate, services, server)
        {
        }
    }
}
