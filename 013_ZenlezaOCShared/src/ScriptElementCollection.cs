/*
 * Defines the configuration collections and elements that DotNetCompilerConfigurationSection
 * reads. One collection lists scripts keyed by name, each with an include flag. The other lists
 * reference redirections keyed by the old reference, each mapping it to a new one. Each collection
 * creates its own element type as entries are parsed and uses that key property to identify them.
 */
using System.Configuration;

namespace Zenleza.OC.Shared
{
    [ConfigurationCollection(typeof(ScriptConfigurationElement))]
    public class ScriptElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Looks up a script entry by name; BaseGet returns null when no entry has that key.
        /// </summary>
        public ScriptConfigurationElement this[object key]
        {
            get { return (ScriptConfigurationElement)BaseGet(key); }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ScriptConfigurationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ScriptConfigurationElement)element).Name;
        }
    }

    public class ScriptConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true, IsKey=true)]
        public string Name
        {
            get { return (string)this["name"]; }
        }

        /// <summary>
        /// An entry without an include attribute counts as included.
        /// </summary>
        [ConfigurationProperty("include", IsRequired = false, DefaultValue = true)]
        public bool Include
        {
            get { return (bool)this["include"]; }
        }
    }

    [ConfigurationCollection(typeof(ReferenceRedirectionConfigurationElement))]
    public class ReferenceRedirectionElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Looks up a redirection by its old reference, returning null when none matches.
        /// </summary>
        public ReferenceRedirectionConfigurationElement this[object key]
        {
            get { return (ReferenceRedirectionConfigurationElement)BaseGet(key); }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ReferenceRedirectionConfigurationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ReferenceRedirectionConfigurationElement)element).OldReference;
        }
    }

    public class ReferenceRedirectionConfigurationElement : ConfigurationElement
    {
        /// <summary>
        /// Both attributes are required, so an entry missing either one fails when the
        /// configuration is read.
        /// </summary>
        [ConfigurationProperty("oldReference", IsRequired = true, IsKey = true)]
        public string OldReference
        {
            get { return (string)this["oldReference"]; }
        }

        [ConfigurationProperty("newReference", IsRequired = true)]
        public string NewReference
        {
            get { return (string)this["newReference"]; }
        }
    }
}
