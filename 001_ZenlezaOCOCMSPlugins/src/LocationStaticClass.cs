using System;
using System.IO;

namespace Zenleza.OC.OCMS.Plugins
{
    /// <summary>
    /// The folder that holds the designer's settings files (Ocms.xml and the plug-ins' own
    /// files): Zenleza/OCMS under the user's application data folder.
    /// </summary>
    public static class LocationStaticClass
    {
        /// <summary>
        /// Returns the full path of a settings file; the settings folder is created when it is
        /// missing, so callers can write the file at once.
        /// </summary>
        public static string CombinePathForSetting(string file)
        {
            string folder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Path.Combine("Zenleza", "OCMS"));

            Directory.CreateDirectory(folder);

            return Path.Combine(folder, file);
        }
    }
}
