/*
 * Holds one file in memory: its definition, raw bytes, name, the encoding to use for it, a
 * metadata collection and a read-only flag. Each property reads or writes its field directly. The
 * setters do not check Readonly.
 */
using System.Text;

namespace Zenleza.OC.Shared.Logging
{
    /// <summary>
    /// A file with its definition, data, name, encoding and metadata.
    /// </summary>
	public class FileItem : IFileItem
	{
		private IFileDefinition fileDefinition;
		private byte[] fileData;
		private string fileName;
		// Allows selecting encoding on a per file basis
		private Encoding fileEncoding;
        private MetadataItemCollection metadata;
        private bool _readonly;

		/// <summary>
		/// Leaves the definition, data, name and encoding null. A FileItemCollection rejects such
		/// an item unless its validation is disabled.
		/// </summary>
		public FileItem() : this(null, null, null, null)
		{}

		public FileItem(IFileDefinition fileDefinition, byte[] fileData, string fileName, Encoding fileEncoding)
		{
			this.fileDefinition = fileDefinition;
			this.fileData = fileData;
			this.fileName = fileName;
			this.fileEncoding = fileEncoding;
            // The metadata collection is created here and has no setter, so MetaData is never
            // null.
            metadata = new MetadataItemCollection();
		}

		/// <summary>
		/// property FileDefinition
		/// </summary>
		public IFileDefinition FileDefinition 
		{
			get{return fileDefinition;}
			set{fileDefinition = value;}
		}

		public byte[] FileData
		{
			get{return fileData;}
			set{fileData = value;}
		}
        
		public string FileName
		{
			get{return fileName;}
			set{fileName = value;}
		}

		public Encoding FileEncoding
		{
			get{return fileEncoding;}
			set{fileEncoding = value;}
		}

        public MetadataItemCollection MetaData
        {
            get { return metadata; }
        }

        public bool Readonly
        {
            get { return _readonly; }
            set { _readonly = value; }
        }
    }
}
