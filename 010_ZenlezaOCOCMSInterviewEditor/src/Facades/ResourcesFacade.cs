using System.Reflection;
using System.IO;

namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
    public class ResourcesFacade
    {
        /// <summary>
        /// The resource name is the assembly's default namespace plus the file name, for example
        /// "Zenleza.OC.OCMS.InterviewEditor.logo.png". Returns null when no resource with that name
        /// exists.
        /// </summary>
        public static Stream GetFile(string fileName)
        {
            string filePath = "Zenleza.OC.OCMS.InterviewEditor." + fileName;
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(filePath);
        }
    }
}
