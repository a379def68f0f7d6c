/*
 * Authenticates callers from the Windows identity that IIS attached to the current HTTP request
 * rather than from anything inside the token. Every token it issues is one fixed string, which
 * only signals that the identity is to be read out of band. CreateExecutionContext hands the
 * execution context a factory that checks the token format when called, then takes the
 * WindowsIdentity from HttpContext.Current.User and rejects anonymous identities. The factory then
 * looks the user up by the identity's Name and builds an IisIntegratedWindowsSecurityContext.
 * Login runs the same identity checks without the user lookup.
 */
using System;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Web;
using Zenleza.OC.Security.Standard;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Security.IisIntegratedWindows
{
    // This security provider delegates security to IIS by taking advantage of the integrated windows authentication
    // of the current web request.
    public class IIsIntegratedWindowsSecurityProvider : ISecurityProvider, IPasswordLoginProvider
    {
        public const string WinDelegationToken = "WinDelegation:OUTOFBANDPAYLOAD==";
        /// <summary>
        /// Holds the same text as WinDelegationToken but is used as a regular expression by
        /// UnderstandsTokenFormat.
        /// </summary>
        private const string WinDelegationTokenPattern = "WinDelegation:OUTOFBANDPAYLOAD==";

        /// <summary>
        /// All three arguments are ignored; the result is the fixed token whatever the logon ID or
        /// timeout.
        /// </summary>
        public string CreateToken(string securityToken, string logonID, int timeout)
        {
            return WinDelegationToken;
        }

        public IOcExecutionContext CreateExecutionContext(
            string securityToken,
            Func<IUserStore> userStoreCreate,
            Func<IOcExecutionContext, IProjectStore> projectStoreCreateFromContext,
            Func<IProjectListProvider> projectListProviderCreate,
            Func<IInterviewSessionFactory> interviewSessionFactoryCreate,
            IServiceDispenser services,
            IOCServer server)
        {
            // The security-context factory captures securityToken, and the Windows identity is
            // read from HttpContext.Current only when the factory is invoked. That call therefore
            // has to happen on a thread that carries the request's context.
            return new IisIntegratedWindowsOcExecutionContext(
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
            // Regex.Match searches anywhere in the input, so any token that contains the pattern
            // text matches; a null token makes Match throw ArgumentNullException.
            var regex = new Regex(WinDelegationTokenPattern);
            return regex.Match(serializedSecurityToken).Success;
        }

        /// <summary>
        /// The steps run in order: format and request checks, then the anonymous check, then the
        /// user lookup. The store is therefore queried only for a non-anonymous Windows identity.
        /// </summary>
        private ISecurityContext CreateSecurityContext(string securityToken, IOcExecutionContext executionContext)
        {
            var userStore = executionContext.UserStore;
            var windowsIdentity = GetWindowsIdentityFromSecurityToken(securityToken);

            ValidateWindowsIdentity(windowsIdentity);

            // The logon ID is the identity's Name, the same value
            // IisIntegratedWindowsSecurityContext later reports from GetLogonId.
            var user = userStore.GetUserFromLogonID(GetLogonIdFromWindowsIdentity(windowsIdentity));

            return new IisIntegratedWindowsSecurityContext(securityToken, executionContext, user, windowsIdentity);
        }

        private static void ValidateWindowsIdentity(WindowsIdentity windowsIdentity)
        {
            // Only anonymity is rejected here; no other identity property is examined.
            if (windowsIdentity.IsAnonymous)
            {
                throw new OCException("Could not validate identity for IisIntegratedWindows security token. The resolved identity is anonymous. Ensure the the Process Engine hosting environment is set up to accept windows delegation.");
            }
        }

        private static string GetLogonIdFromWindowsIdentity(WindowsIdentity windowsIdentity)
        {
            return windowsIdentity.Name;
        }

        private WindowsIdentity GetWindowsIdentityFromSecurityToken(string securityToken)
        {
            // Each failure below throws OCException with its own message, so a caller can tell a
            // foreign token from a missing request, principal or Windows identity.
            if (!UnderstandsTokenFormat(securityToken))
            {
                string message = string.Format(
                    "Security token did not match pattern for an IisIntegratedWindows security token.");
                throw new OCException(message);
            }

            HttpContext httpContext = HttpContext.Current;

            if (httpContext == null)
            {
                throw new OCException("Could not get out-of-band security information for IisIntegratedWindows security token. No HttpContext available.");
            }

            IPrincipal principal = httpContext.User;

            if (principal == null)
            {
                throw new OCException("Could not get out-of-band security information for IisIntegratedWindows security token. No principal associated with HttpContext.");
            }

            // The as-cast gives null when the principal's identity is of another type, such as a
            // GenericIdentity, and the next check turns that into an exception.
            var identity = principal.Identity as WindowsIdentity;

            if (identity == null)
            {
                throw new OCException("Could not get out-of-band security information for IisIntegratedWindows security token. No WindowsIdentity associated with request principal.");
            }

            return identity;
        }

        // Ignores the username and password fields. Simply validates the request identity and reports back the token.
        // Note that the 'token' here is not from CreateToken, but simply the WinDelegationToken static constant
        public string Login(string userName, string password, out LoginResult errorCode)
        {
            // Any failure, including a missing HttpContext or an anonymous identity, is rethrown
            // as OCException with the original as InnerException. errorCode is set to Success only
            // when nothing is thrown.
            try
            {
                WindowsIdentity windowsIdentity = GetWindowsIdentityFromSecurityToken(WinDelegationToken);
                ValidateWindowsIdentity(windowsIdentity);
            }
            catch (Exception e)
            {
                throw new OCException("An error occured during username/password login.", e);
            }

            errorCode = LoginResult.Success;

            return WinDelegationToken;
        }
    }
}
