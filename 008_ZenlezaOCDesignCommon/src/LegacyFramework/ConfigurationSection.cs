/*
 * Node of a configuration tree holding a section name, its parent, child sections, name/value
 * settings, and an optional XElement with a flag that says whether to use it. The name is fixed at
 * construction. The parent can be replaced from inside the assembly through SetParent.
 */
using System.Collections.Specialized;
using System.Xml.Linq;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
    /// <summary>Stores the section name, list of child-sections and settings</summary>
    public class ConfigurationSection : IConfigurationSection
    {
        #region Fields

        private readonly string sectionName;
        /// <summary>
        /// Children.Add does not touch the child's Parent. A caller building the tree sets the
        /// parent through the constructor or through SetParent.
        /// </summary>
        private readonly ConfigurationSectionCollection children = new ConfigurationSectionCollection();
        /// <summary>
        /// A NameValueCollection can hold several values under one key, and it matches keys without
        /// regard to case.
        /// </summary>
        private readonly NameValueCollection settings = new NameValueCollection();
        private bool isUseElement;
        private IConfigurationSection parent;
        private XElement xelement;

        #endregion Fields

        #region Constructors

        public ConfigurationSection(IConfigurationSection parent, string sectionName)
        {
            this.parent = parent;
            this.sectionName = sectionName;
        }

        #endregion 

        #region Properties

        public virtual ConfigurationSectionCollection Children
        {
            get { return this.children; }
        }

        public virtual IConfigurationSection Parent
        {
            get { return this.parent; }
        }

        public virtual string SectionName
        {
            get { return this.sectionName; }
        }

        public virtual NameValueCollection Settings
        {
            get { return this.settings; }
        }

        public virtual XElement XmlElementRoot
        {
            get { return this.xelement; }
            set { this.xelement = value; }
        }

        public virtual bool IsUseXElement
        {
            get { return this.isUseElement; }
            set { this.isUseElement = value; }
        }

        #endregion

        internal virtual void SetParent(IConfigurationSection value)
        {
            this.parent = value;
        }
    }
}
