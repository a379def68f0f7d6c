/*
 * Identifies a file format by its extension, which alone decides equality and the hash code. The
 * content type is checked for null but not kept, so two Formats with the same extension and
 * different content types are equal. The extension comparison is ordinal and case-sensitive, so
 * ".xml" and ".XML" differ.
 */
using System;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    public class Format
    {
        private readonly string _fileExtension;

        public Format(string fileExtension,
                      string contentType)
        {
            if (fileExtension == null)
                throw new ArgumentNullException("fileExtension");
            if (contentType == null)
                throw new ArgumentNullException("contentType");
            _fileExtension = fileExtension;
        }

        public string FileExtension
        {
            get { return _fileExtension; }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            Format other = obj as Format;
            if (other == null)
                return false;
            return Equals(_fileExtension, other._fileExtension);
        }

        public override int GetHashCode()
        {
            return _fileExtension.GetHashCode();
        }
    }
}
