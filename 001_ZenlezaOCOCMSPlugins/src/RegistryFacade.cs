using Microsoft.Win32;

namespace Zenleza.OC.OCMS.Plugins
{
    /// <summary>
    /// The designer's registry key (under HKEY_CURRENT_USER), which holds the plug-in
    /// registrations and the plug-ins' own settings.
    /// </summary>
    public static class RegistryFacade
    {
        public const string OcmsRegistryPath = @"Software\Zenleza\OCMS";

        /// <summary>
        /// Opened (and created when missing) on each call, writable.
        /// </summary>
        public static RegistryKey OcmsRegistryKey
        {
            get { return Registry.CurrentUser.CreateSubKey(OcmsRegistryPath); }
        }
    }
}
