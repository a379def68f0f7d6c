/*
 * Sends token and execution-context requests to whichever of several security providers recognizes
 * the token's format. Each public call first picks a provider through SelectProviderForToken and
 * then passes every argument to it unchanged, so this class holds no token logic of its own. The
 * provider array is set once at construction and shared by all calls.
 */
using System;
using System.Linq;
using System.Security;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Security
{
    public class CompositeSecurityProvider : ISecurityProvider
    {
        /// <summary>
        /// Order matters: when several providers accept the same token, the later entry is the one
        /// used.
        /// </summary>
        private readonly ISecurityProvider[] _providers;

        public CompositeSecurityProvider(ISecurityProvider[] providers)
        {
            _providers = providers;
        }

        private ISecurityProvider SelectProviderForToken(string securityToken)
        {
            // An empty array is reported as its own error, separately from a token that no
            // provider recognizes.
            if (!_providers.Any())
            {
                throw new SecurityException("Cannot select provider. No providers loaded");
            }
            // reverse order just in case the internal provider is loaded during init(since it always understands the token)
            ISecurityProvider selectedProvider = _providers.Reverse().FirstOrDefault(x => x.UnderstandsTokenFormat(securityToken));
            // FirstOrDefault gives null when no provider accepts the token. For example, with [A,
            // B] where both accept, B is chosen, and A is used only when B rejects the token.
            if (selectedProvider == null)
            {
                throw new SecurityException("Token format not supported");
            }
            return selectedProvider;
        }

        public string CreateToken(string securityToken, string logonID, int timeout)
        {
            return SelectProviderForToken(securityToken).CreateToken(securityToken, logonID, timeout);
        }

        public IOcExecutionContext CreateExecutionContext(string securityToken, Func<IUserStore> userStoreCreate,
            Func<IOcExecutionContext, IProjectStore> projectStoreCreateFromContext,
            Func<IProjectListProvider> projectListProviderCreate,
            Func<IInterviewSessionFactory> interviewSessionFactoryCreate, IServiceDispenser services, IOCServer server)
        {
            return SelectProviderForToken(securityToken).CreateExecutionContext(securityToken, userStoreCreate, projectStoreCreateFromContext, projectListProviderCreate,interviewSessionFactoryCreate,services, server);
        }


        /// <summary>
        /// Returns true if any provider accepts the format, in which case SelectProviderForToken
        /// succeeds for the same token.
        /// </summary>
        public bool UnderstandsTokenFormat(string serializedSecurityToken)
        {
            return _providers.Any(x => x.UnderstandsTokenFormat(serializedSecurityToken));
        }
    }
}
