/*
 * Exceptions raised while reading an InfoPath template (.xsn) and its manifest. Each one derives
 * from OCException, has a fixed message and keeps the name it is given, which callers pass as the
 * form name, in Name.
 */
using Zenleza.OC.Shared;

namespace Zenleza.OC.Interview.Runtime.InfoPath
{
    /// <summary>
    /// Thrown when the manifest lacks a file entry for the root schema or that entry has no
    /// rootElement property.
    /// </summary>
    class CouldNotFindRootElementInManifestException : OCException
    {
        private readonly string _name;

        public CouldNotFindRootElementInManifestException(string name) : base("Could not find root element in manifest.xsf")
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// Thrown when the checked documentSchema is not marked as the root schema.
    /// </summary>
    class CouldNotFindRootSchemaNameInManifestException : OCException
    {
        private readonly string _name;

        public CouldNotFindRootSchemaNameInManifestException(string name) : base("Could not find root schema name in manifest.xsf")
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// The only one of these with a variable part in its message, the schema name; ExtractSchemas
    /// passes "(any schema)" when the template holds no .xsd at all.
    /// </summary>
    class CouldNotFindSchemaInXsnException : OCException
    {
        private readonly string _name;

        public CouldNotFindSchemaInXsnException(string formName, string schemaName) : base("Could not find the schema "+schemaName +" in the InfoPath template (xsn file)")
        {
            _name = formName;
        }

        public string Name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// Thrown when the cabinet has no entry named manifest.xsf.
    /// </summary>
    class CouldNotFindManifestInXsnException : OCException
    {
        private readonly string _name;

        public CouldNotFindManifestInXsnException(string name)
            : base("Could not find the manifest in the InfoPath template (xsn file)")
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// Thrown when the cabinet has no entry named template.xml.
    /// </summary>
    class CouldNotFindTemplateXMLInXsnException : OCException
    {
        private readonly string _name;

        public CouldNotFindTemplateXMLInXsnException(string name)
            : base("Could not find the template.xml file in the InfoPath template (xsn file)")
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }


    class CouldNotFindRootSchemaInManifestException : OCException
    {
        private readonly string _name;

        public CouldNotFindRootSchemaInManifestException(string name)
            : base("Could not find root schema in manifest.xsf")
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }
}
