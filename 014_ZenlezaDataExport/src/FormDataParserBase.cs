using System;
using System.Xml;

namespace Zenleza.DataExport
{
    /// <summary>
    /// Base class for form data parser plug-ins. This class implements common functionality and
    /// processing needed in plug-ins that operate on form data. Specifically the class knows
    /// how to parse the base FormData parts, and how to parse any embedded documents.
    /// </summary>
    /// <typeparam name="TFormDataType">The type of <see cref="Zenleza.DataExport.FormData"/> this parser is able to parse.</typeparam>
    public abstract class FormDataParserBase<TFormDataType> where TFormDataType : FormData, new()
    {
        /// <summary>
        /// Returns the xml namespace that this parser is responsible for.
        /// </summary>
        /// <returns>The xml namespace that this parser is responsible for</returns>
        protected abstract string GetNamespace();

        /// <summary>
        /// Gets the document factory used to create documents using <see cref="Parse"/>.
        /// </summary>
        /// <value>The document factory.</value>
        public DocumentFactory DocumentFactory
        {
            get { return this._documentFactory; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormDataParserBase{TFormDataType}"/> class.
        /// </summary>
        /// <param name="exportFacade">The export facade.</param>
        public FormDataParserBase(IExportFacade exportFacade)
            : this(new DocumentFactory(exportFacade))
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="FormDataParserBase{TFormDataType}"/> class.
        /// </summary>
        /// <param name="documentFactory">The document factory.</param>
        public FormDataParserBase(DocumentFactory documentFactory)
        {
            if (documentFactory == null)
            {
                throw new ArgumentNullException("documentFactory");
            }
            this._documentFactory = documentFactory;
        }

        /// <summary>
        /// Applies the factory to the data to create a form data object.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public virtual TFormDataType Parse(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            TFormDataType result = new TFormDataType();
            // The "xt" prefix is bound to the parser's namespace, so elements in any other
            // namespace are not matched.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());
            nsmgr.AddNamespace("xt", GetNamespace());
            XmlNode headingNode = node.SelectSingleNode("xt:Output/@heading", nsmgr);
            // A missing heading or defaultFileName becomes an empty string, not null.
            result.Heading = headingNode == null ? string.Empty : headingNode.Value;

            XmlNode defaultFileNameNode = node.SelectSingleNode("xt:Output/@defaultFileName", nsmgr);
            result.DefaultFileName = defaultFileNameNode == null ? string.Empty : defaultFileNameNode.Value;

            foreach (XmlElement element in node.SelectNodes("xt:Input/xt:Documents/xt:Document", nsmgr))
            {
                string documentType = element.GetAttribute("type");
                string documentName = element.GetAttribute("documentName");
                // The type and name attributes come back empty when absent, so a missing type
                // throws ArgumentNullException in CreateDocument. The inner XML is passed as the
                // content.
                Document document = _documentFactory.CreateDocument(
                    documentType,
                    documentName,
                    element.InnerXml);
                result.Documents.Add(document);
            }
            return result;
        }

        /// <summary>
        /// Document factory.
        /// </summary>
        DocumentFactory _documentFactory;
    }
}
