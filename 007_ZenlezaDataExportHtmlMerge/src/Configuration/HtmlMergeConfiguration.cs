/*
 * Defines a configuration section with two URI settings, each stored in the section's property bag
 * under a constant attribute name.
 */
using System.Configuration;
using System;

namespace Zenleza.DataExport.HtmlMerge.Configuration
{
    public class HtmlMergeConfiguration : ConfigurationSection
    {
        private const String RESOURCE_BASE_URI_NAME = "resourceBaseUri";
        private const String RESOURCE_BASE_ROOT_NAME = "resourceBaseRoot";

        /// <summary>
        /// Required, so loading the section fails when the resourceBaseUri attribute is missing.
        /// </summary>
        [ConfigurationProperty (RESOURCE_BASE_URI_NAME, IsRequired = true)]
        public Uri ResourceBaseUri
        {
            get { return (Uri)this[RESOURCE_BASE_URI_NAME]; }
            set { this[RESOURCE_BASE_URI_NAME] = value; }
        }

        /// <summary>
        /// Optional; when the attribute is absent, the configuration system converts this string
        /// default to a Uri.
        /// </summary>
        [ConfigurationProperty(RESOURCE_BASE_ROOT_NAME, IsRequired = false, DefaultValue = "http://127.0.0.1/")]
        public Uri ResourceBaseRoot
        {
            get { return (Uri)this[RESOURCE_BASE_ROOT_NAME]; }
            set { this[RESOURCE_BASE_ROOT_NAME] = value; }
        }
    }
}
