/*
 * Export plug-in that turns a set of schema documents into one prefilled XML instance of the
 * schema's root element. The parsed form supplies the documents, an optional root element and an
 * optional culture. Project variables are rewritten to use the main schema's target namespace
 * prefix. The documents are then compiled into a schema set whose imports and includes go through
 * a resolver rooted at the configured base URI. The generated instance is traced, written into a
 * memory stream and returned as a UTF-8 file named after the form's heading and default file name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Zenleza.DataExport.XmlSchema.Configuration;
using Zenleza.OC.SchemaFunctionality.SchemaTransformations;
using XmlDocumentResolver=Zenleza.DataExport.Xml.DocumentResolver;

namespace Zenleza.DataExport.XmlSchema
{
    [DataExportPlugIn("SchemaExport")]
    public class SchemaExportPlugIn : ExportPlugInBase<SchemaFormDataValidator, SchemaFormDataParser, SchemaFormData>
    {
        /// <summary>
        /// Steps run in order: root element, prefix, variables, configuration, then the schema set;
        /// any failure surfaces as an exception and no file is produced.
        /// </summary>
        protected override File Export(SchemaFormData formData, IPlugInContext context)
        {
            var memoryStream = new MemoryStream(); 

            //the Schema Export plug in will output one XML file for the root element of the Schema and all Schemas included or imported by the given Schema

            IList<Document> schemaDocs = formData.Documents;
            // The list must hold at least one document, and the first one is the main schema that
            // the root element and prefix come from.
            var schemaDoc = schemaDocs[0];
            
            //determine the root element of the Schema - either from the form data or from the schema
            XmlQualifiedName rootElement = formData.RootElementName != XmlQualifiedName.Empty
                                               ? formData.RootElementName
                                               : GetSchemaRootElement(schemaDoc);

            // The prefix found here drives the variable rewrite below; an empty prefix leaves the
            // variable names unchanged.
            string defaultPrefix = SchemaUtilities.ExtractTargetNamespacePrefix(schemaDoc.GetData());

            IDictionary<string, string> variables = context.GetProjectVariables();
            // With prefix tns, a variable Order.Qty becomes tns:Order.tns:Qty, which matches the
            // prefixed element names the generator works with.
            variables = VariablesRefiner.RefineProjectVariables(variables, defaultPrefix);
            
            // The null check below turns a missing schemaExport section into an explicit error.
            SchemaExportConfiguration conf = GetConfiguration();
            if (conf == null)
            {
                throw new ApplicationException("SchemaExportConfiguration is null! Failed to load configuration for Schema Export plugin.");
            }

            
            // Determine the culture to use from the form if set. Otherwise use the default from the configuration.
            var cultureName = !string.IsNullOrEmpty(formData.CultureName) ? formData.CultureName : conf.DefaultCultureName;

            // The resolver is given all form documents plus the configured base URI and a URL
            // resolver for other locations.
            var resolver = new XmlDocumentResolver(schemaDocs, conf.ExternalSchemaBaseUri, new XmlUrlResolver());
            // The constructor reads and compiles every document and throws if compilation reports
            // any event.
            var schemaSetBuilder = new XmlSchemaSetBuilder(formData.Documents, resolver);
            XmlSchemaSet schemaSet = schemaSetBuilder.SchemaSet;
            // An empty culture name from both the form and the configuration gives the invariant
            // culture; an unknown name throws.
            var cultureInfo = new CultureInfo(cultureName);
            // The flag comes from the form and defaults to true when the form leaves it out or it
            // cannot be parsed.
            var xmlInstanceGenerator = new XmlInstanceGenerator(schemaSet, formData.ExpectRootElementInProjectVariables);

            XmlDocument xmlInstanceDoc = xmlInstanceGenerator.GeneratePrefilledXmlInstance(variables, cultureInfo, rootElement, rootElement);
            
            // Traces the generated instance before it is saved.
            Tracing.TraceXml(TraceEventType.Information, 0, xmlInstanceDoc);

            //write the output XML file
            xmlInstanceDoc.Save(memoryStream);

            //return the output file
            return new File(memoryStream, Encoding.UTF8, formData.Heading, formData.DefaultFileName);
        }

        /// <summary>
        /// Returns null when the section is not configured; Export treats that as fatal.
        /// </summary>
        public SchemaExportConfiguration GetConfiguration()
        {
            return (SchemaExportConfiguration) Configuration.GetSection("schemaExport");
        }

        /// <summary>
        /// The parser loads form documents through a document factory built on the export facade
        /// for this context.
        /// </summary>
        protected override SchemaFormDataParser CreateParser(IPlugInContext context)
        {
            var externalExportFacade = new ExportServerExportFacade(DataLoader, context, Factory);
            var documentFactory = new DocumentFactory(externalExportFacade);
            return new SchemaFormDataParser(documentFactory);
        }

        /// <summary>
        /// Wraps any extraction error in an ApplicationException that keeps the original as its
        /// inner exception and repeats its message.
        /// </summary>
        private static XmlQualifiedName GetSchemaRootElement(Document schemaDoc)
        {
            try
            {
                return SchemaUtilities.ExtractMainSchemaElement(schemaDoc.GetData());
            }
            catch (Exception ex)
            {
                var errorMessage = string.Format("Failed to extract root schema element from Schema Document. Error message: {0}", ex.Message);
                throw new ApplicationException(errorMessage, ex);
            }
        }
    }
}
