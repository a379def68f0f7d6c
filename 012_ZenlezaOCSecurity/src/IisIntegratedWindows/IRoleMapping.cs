/*
 * Contract for testing whether a Windows identity satisfies a role mapping.
 */
using System.Security.Principal;

namespace Zenleza.OC.Security.IisIntegratedWindows
{
    public interface IRoleMapping
    {
        bool IsUserInRole(WindowsIdentity identity);
    }
}
