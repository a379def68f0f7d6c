using System.IO;

namespace Zenleza.OC.Interview.Runtime.InfoPath
{
    static partial class InfoPathFormRepository
    {
        /// <summary>
        /// Gives the name of the form's template (.xsn) file, the last segment of the form's path on
        /// the template server. Forms are found by path alone, so every project gets the same file.
        /// </summary>
        internal static string GetForm(long projectId, string formName)
        {
            return Path.GetFileName(formName.TrimEnd('/'));
        }
    }
}
