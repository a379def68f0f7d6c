using System;
using System.Xml;
using System.IO;
using System.Text;

namespace Zenleza.DataExport.Xml {
    /// <summary>
    /// Base class for FormData exporting to xml classes, supporting
    /// both streaming and direct exporting to XmlWriter.
    /// 
    /// As this class is abstract it is intended to be inherited from
    /// by readers/writers of a specific version of FormData xml format.
    /// </summary>
    public abstract class FormDataXmlWriterBase<FormDataType> : IDisposable where FormDataType : FormData 
    {
        protected readonly XmlWriter writer;

        #region Constructors

        /// <summary>
        /// Initializes a new FormDataWriter with the supplied stream, 
        /// which closes when this reader is closed.
        /// </summary>
        /// <param name="stream">Stream from or to where the xml-file should be parsed.</param>
        /// <param name="rootElementName">Root element.</param>
        /// <param name="targetNamespace">Target xml-namespace.</param>
        protected FormDataXmlWriterBase(Stream stream, 
                                        string rootElementName, 
                                        string targetNamespace) 
            : this(stream, true, rootElementName, targetNamespace) { }

        /// <summary>
        /// Initializes a new FormDataWriter with the supplied stream.
        /// </summary>
        /// <param name="stream">Stream where the xml-file should be exported to.</param>
        /// <param name="closeStream">Whether the supplied stream should be closed 
        /// when this reader is closed.</param>
        /// <param name="rootElementName">Root element.</param>
        /// <param name="targetNamespace">Target xml-namespace.</param>
        protected FormDataXmlWriterBase(Stream stream, 
                                        Boolean closeStream, 
                                        string rootElementName, 
                                        string targetNamespace) {
            if (stream == null) throw new ArgumentNullException("stream");
            if (rootElementName == null) throw new ArgumentNullException("rootElementName");

            // CloseOutput makes Dispose close the supplied stream only when closeStream is true.
            XmlWriterSettings settings = new XmlWriterSettings() { Encoding = Encoding.UTF8, CloseOutput = closeStream };

            writer = XmlWriter.Create(stream, settings);

            RootElementName = rootElementName;
            TargetNamespace = targetNamespace;
        }

        /// <summary>
        /// Initializes a new FormDataWriter with the supplied XmlWriter.
        /// When this writer is closed, the supplied XmlWriter is also closed.
        /// </summary>
        /// <param name="writer">XmlWriter to export to.</param>
        /// <param name="rootElementName">Root element.</param>
        /// <param name="targetNamespace">Target xml-namespace.</param>
        protected FormDataXmlWriterBase(XmlWriter writer, 
                                        string rootElementName, 
                                        string targetNamespace) {
            if (writer == null) {
                throw new ArgumentNullException("writer");
            }

            if (rootElementName == null) {
                throw new ArgumentNullException("rootElementName");
            }

            // Dispose closes this writer, so it is owned from here on.
            this.writer = writer;
            TargetNamespace = targetNamespace;
            RootElementName = rootElementName;
        }


        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the target namespace for this writer.
        /// </summary>
        public String TargetNamespace { get; set; }

        /// <summary>
        /// Gets or sets the name of the root element which wraps the
        /// entire FormData xml content.
        /// </summary>
        public String RootElementName { get; set; }

        #endregion

        /// <summary>
        /// Closes the underlying XML-Writer.
        /// </summary>
        public void Dispose() {
            // don't move it to destructor, this writer might have been supplied a stream.
            writer.Close();
        }

        /// <summary>
        /// Writes a FormData object to the underlying XML-stream/writer.
        /// </summary>
        /// <param name="formData">Object to export.</param>
        public virtual void Write(FormDataType formData) {
            if (formData == null) {
                throw new ArgumentNullException("formData");
            }

            // Each Write*Element method opens its element and leaves it open so an override can
            // add children; the caller closes it, and the root is closed on the next line.
            WriteRootElement(formData);
            CloseElement();
        }

        /// <summary>
        /// Ends the innermost open element, so every call must pair with the matching
        /// WriteStartElement in exact nesting order.
        /// </summary>
        protected internal virtual void CloseElement() {
            writer.WriteEndElement();
        }

        protected internal virtual void WriteDocument(Document document) {
            writer.WriteStartElement("fd", "Document", TargetNamespace);
            writer.WriteAttributeString("type", document.DocumentType);

            // documentName is written only when a Uri is set; type is always written.
            if (document.Uri != null)
            {
                writer.WriteAttributeString("documentName", document.Uri.ToString());
            }

            // Content comes after the attributes because XmlWriter rejects attributes once content
            // is written. The Document element is left open for the caller to close.
            document.WriteContentTo(writer);
        }

        protected internal virtual void WriteDocumentsElement(FormDataType formData) {
            writer.WriteStartElement("fd", "Documents", TargetNamespace);

            // An empty Documents collection still produces an empty Documents element.
            foreach (Document doc in formData.Documents) {
                WriteDocument(doc);
                // Closes the Document element that WriteDocument leaves open.
                CloseElement();
            }
        }

        protected internal virtual void WriteInputElement(FormDataType formData) {
            writer.WriteStartElement("fd", "Input", TargetNamespace);
            // WriteDocumentsElement leaves Documents open, so the next CloseElement ends
            // Documents, not Input; Input is closed by the caller.
            WriteDocumentsElement(formData);
            CloseElement();
        }

        protected internal virtual void WriteOutputElement(FormDataType formData) {
            writer.WriteStartElement("fd", "Output", TargetNamespace);
            writer.WriteAttributeString("defaultFileName", formData.DefaultFileName);
            writer.WriteAttributeString("heading", formData.Heading);
        }

        protected internal virtual void WriteRootElement(FormDataType formData) {
            writer.WriteStartElement("fd", RootElementName, TargetNamespace);
            WriteOutputElement(formData);
            // Closes Output, which WriteOutputElement leaves open.
            CloseElement();

            WriteInputElement(formData);
            // Closes Input; the root element stays open until Write closes it.
            CloseElement();
        }
    }
}
