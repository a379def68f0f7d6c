/*
 * Builds and compiles an XmlSchemaSet from the form's schema documents. Every document is read and
 * added first; a read or add failure becomes an ApplicationException. The resolver is then
 * assigned and the set compiled. Every compile event is collected through the handler, and if any
 * occurred the constructor throws with all messages joined, so a successfully built instance
 * always holds a compiled set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Zenleza.DataExport.Xml;

namespace Zenleza.DataExport.XmlSchema
{
    public class XmlSchemaSetBuilder
    {
        private readonly XmlSchemaSet schemaSet;
        protected StringBuilder validationMessageBuilder = new StringBuilder();
        protected bool schemaSetValidationFailure;

        public XmlSchemaSetBuilder(IList<Document> schemas, XmlResolver resolver)
        {
            schemaSet = new XmlSchemaSet();
            try
            {
                var xmlReaderSettings = new XmlReaderSettings();
                foreach (Document schemaDoc in schemas)
                {
                    XmlReader reader = XmlReader.Create(schemaDoc.GetData(),xmlReaderSettings );
                    // Read errors go to this empty handler instead of throwing, leaving
                    // compilation to report schema problems; malformed XML still throws and is
                    // caught below.
                    System.Xml.Schema.XmlSchema schema = System.Xml.Schema.XmlSchema.Read(reader, (sender, e) =>
                    {
                        // Nothing to do here - the schema set is validated when it is compiled
                        return;
                    });
                    SchemaSet.Add(schema);
                }
            }
            catch (Exception ex)
            {
                var errorMessage = string.Format("Failed to add Schema from Document: {0}. Error Message: {1} ", schemas[0].Uri, ex.Message);
                throw new ApplicationException(errorMessage);
            }
            schemaSet.XmlResolver = resolver;
            // With a handler attached, Compile raises events instead of throwing, so all problems
            // are gathered before the check below.
            SchemaSet.ValidationEventHandler += schemaSetCompile_ValidationEventHandler;
            SchemaSet.Compile();
            if (schemaSetValidationFailure)
            {
                throw new ApplicationException(string.Format("Schema validation failured. Validation Errors:{0} ", validationMessageBuilder));
            }
        }

        public XmlSchemaSet SchemaSet
        {
            get { return schemaSet; }
        }

        /// <summary>
        /// Any event, warning or error, sets the failure flag, so warnings alone also make the
        /// constructor throw.
        /// </summary>
        private void schemaSetCompile_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            schemaSetValidationFailure = true;
            // Each message ends with a newline, so the combined text lists one event per line.
            var str = string.Format("Validation Failure Message:{0}, Severity:{1}, Error Message:{2} {3}", e.Message, e.Severity, e.Exception.Message, Environment.NewLine);
            validationMessageBuilder.Append(str);
        }
    }
}
