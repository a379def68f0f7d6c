using System;
using System.Xml;
using System.Xml.Schema;

namespace Zenleza.DataExport
{
    /// <summary>
    /// Xml schema validator that can validate form data xml.
    /// </summary>
    public class SchemaValidator
    {
        /// <summary>
        /// Create a new instance of <see cref="SchemaValidator"/>.
        /// </summary>
        /// <param name="resolver">The resolver.</param>
        public SchemaValidator(XmlResolver resolver)
        {
            this.resolver = resolver;
        }

        /// <summary>
        /// Gets or sets the resolver used when cresting in instances of <see cref="XmlReader"/> 
        /// when validating.
        /// </summary>
        /// <value>The XML resolver used when validating.</value>
        public XmlResolver Resolver
        {
            get { return this.resolver; }
            set { this.resolver = value; }
        }
        /// <summary>
        /// Holds the resolver used.
        /// </summary>
        XmlResolver resolver;

        /// <summary>
        /// Gets or sets the schema URI that the validator uses when validating.
        /// </summary>
        /// <value>The schema URI.</value>
        public virtual string SchemaUri
        {
            get { return schemaUri; }
            set { schemaUri = value; }
        }

        /// <summary>
        /// Gets or sets the target namespace of form data.
        /// </summary>
        /// <value>The target namespace of form data.</value>
        public virtual string TargetNamespace
        {
            get { return targetNamespace; }
            set { targetNamespace = value; }
        }

        /// <summary>
        /// Validates the form data and throws on error.
        /// </summary>
        /// <param name="node">The form data node to validate against.</param>
        public void Validate(XmlNode node)
        {
            Validate(node, null);
        }

        /// <summary>
        /// Validates the form data.
        /// </summary>
        /// <param name="node">The form data node to validate against.</param>
        /// <param name="onErrorCallBack">The callback to invoke when a validation error occurs.</param>
        public virtual void Validate(XmlNode node, FormDataValidationEventHandler onErrorCallBack)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            // Validates the node in memory by reading it through a validating reader; the document
            // is not serialised.
            XmlNodeReader xmlReader = new XmlNodeReader(node);

            XmlReaderSettings xmlSettings = new XmlReaderSettings();
            xmlSettings.ValidationType = ValidationType.Schema;
            // The resolver loads SchemaUri and anything it includes. Resolver and SchemaUri must
            // be set before this call.
            xmlSettings.Schemas.XmlResolver = Resolver;
            xmlSettings.Schemas.Add(TargetNamespace, SchemaUri);
            // With no callback, the first error-level event throws FormDataValidationException and
            // stops the read, while warnings are ignored.
            xmlSettings.ValidationEventHandler += (sender, e) => 
            {
                ReportError(onErrorCallBack, e.Message, (FormDataValidationSeverity)e.Severity);
            }; 
            XmlReader xmlValidationReader = XmlReader.Create(xmlReader, xmlSettings);
            // The loop body is empty on purpose, since reading to the end is what drives
            // validation.
            while (xmlValidationReader.Read())
            {

            }
        }

        /// <summary>
        /// Callback function when validating XML and there is validation errors.
        /// </summary>
        /// <param name="onErrorCallBack"> Function to call if validating xml. To throw exception set to null.</param>
        /// <param name="message">Message for the error.</param>
        /// <param name="severity"><see cref="FormDataValidationSeverity"/> </param>
        protected static void ReportError(FormDataValidationEventHandler onErrorCallBack, string message, FormDataValidationSeverity severity)
        {
            if (onErrorCallBack != null)
            {
                onErrorCallBack(message, severity);
                return;
            }

            // Warnings are dropped silently when no callback is supplied.
            if (severity == FormDataValidationSeverity.Error)
            {
                throw new FormDataValidationException(message);
            }
        }

        /// <summary>
        /// Holds the URI of the schema used when validating.
        /// </summary>
        string schemaUri;
        /// <summary>
        /// Holds the target namespace name of the xml.
        /// </summary>
        string targetNamespace;
    }

    /// <summary>
    /// Validator for form data xml
    /// </summary>
    public class FormDataValidator : SchemaValidator
    {

        /// <summary>
        /// Create a new instance of <see cref="FormDataValidator"/>.
        /// </summary>
        /// <param name="resolver">The resolver.</param>
        public FormDataValidator(XmlResolver resolver)
            : base(resolver)
        {
        }
        /// <summary>
        /// Validates the specified form data with the document rules.
        /// </summary>
        /// <param name="node">The node containing the form data.</param>
        /// <param name="onErrorCallBack">The callback to use on validation errors.</param>
        public override void Validate(XmlNode node, FormDataValidationEventHandler onErrorCallBack)
        {
            // Schema validation comes first, then two rules that the code checks itself.
            base.Validate(node, onErrorCallBack);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());
            nsmgr.AddNamespace("xt", TargetNamespace);
            // An export document holds only its export name, so any child element is an error.
            if (node.SelectSingleNode(@"xt:Input/xt:Documents/xt:Document[@type='export']/*", nsmgr) != null)
            {
                ReportError(onErrorCallBack,"Document elements with type export cannot have sub elements", FormDataValidationSeverity.Error);
            }

            // Fixed documents carry raw XML markup, so direct text content is rejected.
            if (node.SelectSingleNode(@"xt:Input/xt:Documents/xt:Document[@type='fixed'][child::text()]", nsmgr) != null)
            {
                ReportError(onErrorCallBack, "Document elements with type fixed cannot have text content", FormDataValidationSeverity.Error);
            }
        }
    }
}
