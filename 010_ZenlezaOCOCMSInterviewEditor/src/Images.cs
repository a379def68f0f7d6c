using System.Drawing;
using Zenleza.OC.OCMS.InterviewEditor.Properties;

namespace Zenleza.OC.OCMS.InterviewEditor
{
    /// <summary>
    /// Images of the editor's toolbars.
    /// </summary>
    internal static class Images
    {
        /// <summary>
        /// The "open style sheet" button.
        /// </summary>
        public static Image Open
        {
            get { return Resources.Open; }
        }
    }
}
