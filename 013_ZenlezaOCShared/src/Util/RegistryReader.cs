/*
 * Each read opens a fresh read-only local-machine subkey, or null if it is missing, which the
 * caller must close.
 */
using Microsoft.Win32;

namespace Zenleza.OC.Shared.Util
{
    public class RegistryReader
    {
        private RegistryReader()
        { }

        public static RegistryKey BaseRegistryKey
        {
            get { return Registry.LocalMachine.OpenSubKey("Software\\Zenleza\\OC4"); }
        }
    }
}
