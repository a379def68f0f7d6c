using Zenleza.OC.Design.Common.Exceptions;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    /// <summary>
    /// Thrown when content cannot be stored because the server's version is too old for it.
    /// </summary>
    public class IncompatibleVersionException : OcmsFriendlyException
    {
        public IncompatibleVersionException(string title, string description)
            : base(title, description)
        {
        }
    }
}
