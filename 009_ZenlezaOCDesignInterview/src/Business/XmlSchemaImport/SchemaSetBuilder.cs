using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;

namespace Zenleza.OC.Design.Interview.Business.XmlSchemaImport
{
    /// <summary>
    /// Loads a schema file, with the schemas it includes or imports, into a schema set, and keeps
    /// the prefixes the schemas declare for their namespaces.
    /// </summary>
    public class SchemaSetBuilder
    {
        private readonly XmlSchemaSet _schemaSet = new XmlSchemaSet();
        private readonly Dictionary<string, string> _serializedNamespaces = new Dictionary<string, string>();

        public SchemaSetBuilder(string schemaPath)
        {
            if (string.IsNullOrEmpty(schemaPath))
            {
                throw new ArgumentNullException("schemaPath");
            }
            _schemaSet.XmlResolver = new XmlUrlResolver();
            XmlSchema schema;
            using (var reader = XmlReader.Create(schemaPath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
            {
                schema = XmlSchema.Read(reader, null);
            }
            _schemaSet.Add(schema);
            MainSchema = schema;
        }

        public XmlSchema MainSchema { get; private set; }

        public XmlSchemaSet SchemaSet
        {
            get { return _schemaSet; }
        }

        public bool IsSchemaSetCompiled
        {
            get { return _schemaSet.IsCompiled; }
        }

        /// <summary>
        /// Namespace URI to prefix, as the schemas declare them. Filled when the set is compiled.
        /// </summary>
        public IDictionary<string, string> SerializedNamespaces
        {
            get { return _serializedNamespaces; }
        }

        public XmlSchemaSet CompileSchemaSet()
        {
            _schemaSet.Compile();
            foreach (XmlSchema schema in _schemaSet.Schemas())
            {
                foreach (XmlQualifiedName ns in schema.Namespaces.ToArray())
                {
                    if (!string.IsNullOrEmpty(ns.Name) && !string.IsNullOrEmpty(ns.Namespace)
                        && ns.Namespace != XmlSchema.Namespace && !_serializedNamespaces.ContainsKey(ns.Namespace))
                    {
                        _serializedNamespaces.Add(ns.Namespace, ns.Name);
                    }
                }
            }
            return _schemaSet;
        }
    }
}
