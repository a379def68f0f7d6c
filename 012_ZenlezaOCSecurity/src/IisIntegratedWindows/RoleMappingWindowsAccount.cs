/*
 * Decides role membership for a Windows identity by testing it against the account arguments of a
 * parsed function, in the order given. The first match ends the search.
 */
using System;
using System.Security.Principal;

namespace Zenleza.OC.Security.IisIntegratedWindows
{
    /// <summary>
    /// The mapping written as bindaccount(account, ...): the role holds the Windows accounts
    /// named, and the members of the Windows groups named.
    /// </summary>
    public class RoleMappingWindowsAccount : IRoleMapping
    {
        private readonly Function _function;

        public RoleMappingWindowsAccount(Function function)
        {
            if (function == null)
            {
                throw new ArgumentNullException("function");
            }
            _function = function;
        }

        public bool IsUserInRole(WindowsIdentity identity)
        {
            if (identity == null)
            {
                return false;
            }

            foreach (string account in _function.Arguments)
            {
                if (string.IsNullOrEmpty(account))
                {
                    continue;
                }
                // An argument matches if it is the identity's own name, compared ignoring case, or
                // a group the identity belongs to, checked through WindowsPrincipal.IsInRole.
                // Empty arguments are skipped, and a null identity is never in the role.
                if (string.Equals(identity.Name, account, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if (new WindowsPrincipal(identity).IsInRole(account))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
