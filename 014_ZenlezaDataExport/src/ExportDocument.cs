using System.IO;
using System.Xml;

namespace Zenleza.DataExport
{
    /// <summary>
    /// A document of this type is replaced with an exported object when <see cref="Zenleza.DataExport.ExportPlugInBase{TValidatorType,TParserType,TFormDataType}"/>
    /// is executing.
    /// </summary>
    public class ExportDocument : Document
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportDocument"/> class.
        /// </summary>
        /// <param name="uri">The uri.</param>
        /// <param name="exportName">Name of the export.</param>
        public ExportDocument(System.Uri uri, string exportName)
            :this(uri, exportName, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportDocument"/> class.
        /// </summary>
        /// <param name="uri">The uri.</param>
        /// <param name="exportName">Name of the export.</param>
        /// <param name="exportFacade">The export facade.</param>
        public ExportDocument(System.Uri uri, string exportName, IExportFacade exportFacade)
            :base(uri)
        {
            // The facade may be null here, but reading data or the MIME type then throws
            // NotSupportedException.
            ExportFacade = exportFacade;
            if (exportName == null)
            {
                throw new System.ArgumentNullException("exportName");
            }
            this.exportName = exportName;
        }
        
        /// <summary>
        /// Gets or sets the export facade.
        /// </summary>
        /// <value>The export facade.</value>
        public IExportFacade ExportFacade { get; set; }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns></returns>
        public override Stream GetData()
        {
            EnsureData();
            // Each call returns a new stream over the cached bytes. It returns null when the
            // facade returned no item.
            return data != null ? new MemoryStream(data) : null;
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <returns></returns>
        public override byte[] ReadData()
        {
            EnsureData();
            return data;
        }

        /// <summary>
        /// Gets the type of the document.
        /// </summary>
        /// <value>The type of the document.</value>
        public override string DocumentType
        {
            get { return "export"; }
        }

        /// <summary>
        /// Writes the content of the document to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteContentTo(XmlWriter writer)
        {
            writer.WriteValue(exportName);
        }

        private void EnsureData()
        {
            // The export runs only once, on first access, and the result is cached. When the
            // facade returns null, data stays null, so the next access runs the export again.
            if (data == null)
            {
                if (ExportFacade == null)
                {
                    throw new System.NotSupportedException("ExportFacade is not initialized.");                    
                }
                IExportItem item = ExportFacade.Export(exportName);
                if (item != null)
                {
                    data = item.Data;
                    mimeType = item.MimeType;
                }
            }
        }

        /// <summary>
        /// Gets the name of the export.
        /// </summary>
        /// <value>The name of the export.</value>
        public string ExportName
        {
            get { return exportName; }
        }

        /// <summary>
        /// Gets the MIME type of the document.
        /// </summary>
        /// <value>The MIME type.</value>
        public override string MimeType
        {
            get 
            {
                // The MIME type only triggers the export while it is still null; it can stay null
                // when the item has no MIME type.
                if (mimeType == null)
                {
                    EnsureData();
                }
                return mimeType;
            }
        }

        /// <summary>
        /// The export name.
        /// </summary>
        readonly string exportName;
        /// <summary>
        /// The data.
        /// </summary>
        byte[] data;
        /// <summary>
        /// Type of the MIME.
        /// </summary>
        string mimeType;
    }
}
