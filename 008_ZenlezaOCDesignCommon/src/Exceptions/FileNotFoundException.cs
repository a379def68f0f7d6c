/*
 * Friendly exception for a missing file. Both constructors share the same fixed resource texts,
 * and the file name comes either from the wrapped exception's FileName or from the caller.
 */
using System.IO;

namespace Zenleza.OC.Design.Common.Exceptions
{
    public class FileNotFoundException : OcmsFriendlyException
    {
        private readonly string _filename;

        /// <summary>
        /// The parameter type is written fully qualified because the bare name resolves to this
        /// class inside its own namespace.
        /// </summary>
        public FileNotFoundException(System.IO.FileNotFoundException innerException)            
            : base(Properties.Resources.FileNotFoundTitle, Properties.Resources.FileNotFoundDescription,innerException)
        {
            _filename = innerException.FileName;            
        }

        public FileNotFoundException(string filename)            
            : base(Properties.Resources.FileNotFoundTitle, Properties.Resources.FileNotFoundDescription)
        {
            _filename = filename;
        }

        public string Filename
        {
            get { return _filename; }
        }
    }
}
