/*
 * Configuration section with the two required settings the schema export reads: the base URI given
 * to the document resolver for external schemas, and the culture name used when the form supplies
 * none. Both values live in the ConfigurationSection property bag under the keys below.
 */
using System.Configuration;
using System;

namespace Zenleza.DataExport.XmlSchema.Configuration
{
    public class SchemaExportConfiguration : ConfigurationSection
    {
        private const string EXTERNAL_SCHEMA_BASE_URI_NAME 
            = "externalSchemaBaseUri";
        private const string DEFAULT_CULTURE_INFO_NAME 
            = "defaultCulture";

        [ConfigurationProperty(EXTERNAL_SCHEMA_BASE_URI_NAME, IsRequired = true)]
        public Uri ExternalSchemaBaseUri
        {
            // IsRequired makes loading the section fail when the attribute is absent, so the
            // getters are not reached with a missing setting.
            get { return (Uri) base[EXTERNAL_SCHEMA_BASE_URI_NAME]; }
            set { base[EXTERNAL_SCHEMA_BASE_URI_NAME] = value; }
        }

        [ConfigurationProperty(DEFAULT_CULTURE_INFO_NAME, IsRequired = true)]
        public string DefaultCultureName
        {
            get { return (string)base[DEFAULT_CULTURE_INFO_NAME]; }
            set { base[DEFAULT_CULTURE_INFO_NAME] = value; }
        }
    }
}
