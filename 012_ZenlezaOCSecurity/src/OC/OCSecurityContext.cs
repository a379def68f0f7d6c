/*
 * Security context for token-based users. It keeps the standard context but swaps in a project
 * list generator with no resumable projects. It reports no domain and a concrete user type, and it
 * resolves the logon id by looking up the token in the database.
 */
using System;
using Zenleza.OC.Security.Standard;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Security.OC
{
    internal class OCSecurityContext : StandardSecurityContext
    {
        internal OCSecurityContext(string securityToken, IOcExecutionContext executionContext, IOCUser ocUser)
            : base(securityToken, executionContext, ocUser)
        {
            // Removing the base context's registration first leaves the OC generator as the
            // project list generator that the container hands out.
            this._serviceContainer.RemoveService(typeof(IProjectListGenerator));
            this._serviceContainer.AddService(typeof (IProjectListGenerator),
                                              new OCProjectListGenerator(
                                                  new StandardProjectListGenerator(executionContext,
                                                                                   executionContext.UserStore)));
        }

        protected override string GetDomainInternal()
        {
            return null;
        }

        protected override UserType GetUserTypeInternal()
        {
            return UserType.Concrete;
        }

        protected override string GetLogonIdInternal()
        {
            string loginId;
            Guid uid;
            // Queries the database on every call and discards the uid. An unknown token yields a
            // null logon id.
            OCSecurityProvider.LookupToken(this.SecurityToken, out loginId, out uid);
            return loginId;
        }
    }
}
