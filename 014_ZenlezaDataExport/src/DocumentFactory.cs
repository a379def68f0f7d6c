/*
 * Maps document type names to delegates that build Document instances from a Uri and raw content.
 * The constructor registers "fixed", "fixedtext" and "export". CreateDocument checks the type,
 * turns the optional document name into a Uri, and calls the matching delegate. Callers can add or
 * replace creators through the public DocumentTypes dictionary. Its keys use the default
 * case-sensitive comparer, so "Fixed" is rejected as unsupported.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Zenleza.DataExport
{
    /// <summary>
    /// Factory, used to create <see cref="Zenleza.DataExport.Document"/>
    /// based on type
    /// </summary>
    public class DocumentFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentFactory"/> class.
        /// </summary>
        /// <param name="exportFacade">The export facade.</param>
        public DocumentFactory(IExportFacade exportFacade)
        {
            // The facade is captured by the "export" delegate, so it is checked here rather than
            // at first use.
            if (exportFacade == null)
            {
                throw new ArgumentNullException("exportFacade");
            }
            documentTypes = new Dictionary<string, Func<Uri, string, Document>>();
            // Null content becomes an empty byte array, since FixedDocument rejects null data.
            // Text is stored as UTF-8 bytes.
            documentTypes.Add("fixed",
                (documentUri, documentContent) =>
                    new FixedDocument(documentUri,
                        Encoding.UTF8.GetBytes(documentContent ?? string.Empty)));
            // Null content becomes an empty string, because FixedTextDocument throws on null.
            documentTypes.Add("fixedtext",
                (documentUri, documentContent) =>
                    new FixedTextDocument(documentUri, documentContent ?? string.Empty));
            documentTypes.Add("export",
                (documentUri, documentContent) =>
                {
                    // For export documents the content is the name of another export, so it is
                    // required.
                    if (string.IsNullOrEmpty(documentContent))
                    {
                        throw new ArgumentException(
                            "documentContent must have a value when documentType='export'.");
                    }
                    // Only space, tab, LF and CR are trimmed, so element content such as "\n
                    // Invoice\n" becomes the export name "Invoice".
                    return new ExportDocument(
                        documentUri,
                        documentContent.Trim('\x20', '\t', '\n', '\r'),
                        exportFacade);
                });
        }
        /// <summary>
        /// Creates the document.
        /// </summary>
        /// <param name="documentType">Type of the document.</param>
        /// <param name="documentName">Name of the document.</param>
        /// <param name="documentContent">Content of the document.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.UriFormatException"></exception>
        /// <exception cref="System.NotSupportedException"></exception>
        public virtual Document CreateDocument(string documentType, string documentName, string documentContent)
        {
            // An empty type throws ArgumentNullException as well, not ArgumentException.
            if (string.IsNullOrEmpty(documentType))
            {
                throw new ArgumentNullException("documentType");
            }
            Uri uri;
            // Relative names are accepted: "letter.xml" becomes a relative Uri. A null or empty
            // name yields a document with a null Uri.
            if (!string.IsNullOrEmpty(documentName))
            {
                if (!Uri.TryCreate(documentName, UriKind.RelativeOrAbsolute, out uri))
                {
                    throw new UriFormatException(
                        documentName + " is not a valid document name. Document names must be valid uris");
                }
            }
            else
            {
                uri = null;
            }

            Func<Uri, string, Document> documentCreater;
            // The lookup is case-sensitive, and an unregistered type falls through to
            // NotSupportedException.
            if (documentTypes.TryGetValue(documentType, out documentCreater))
            {
                return documentCreater(uri, documentContent);
            }
            throw new NotSupportedException("unknow document type: " + documentType);
        }

        /// <summary>
        /// Gets the document types.
        /// </summary>
        /// <value>The document types.</value>
        public Dictionary<string, Func<Uri, string, Document>> DocumentTypes
        {
            get { return documentTypes; }
        }
        /// <summary>
        /// document types
        /// </summary>
        readonly Dictionary<string, Func<Uri, string, Document>> documentTypes;
    }
}
