using System;

namespace Zenleza.OC.Design.Common
{
    /// <summary>
    /// Serializable, so all fields are written, including the file paths kept in schemaPath and
    /// authorityLogo.
    /// </summary>
    [Serializable]
    public class NamespaceInfo
    {
        #region Instance Variables

        private string authorityLogo; // image path of the authority logo
        private string authorityName; // authority name that owns this namepace
        private string namespaceFriendlyName; // friendly name of the namespace
        private string namespaceUri; // namespace uri
        private string rootNamespacePrefix; // prefix to all root namespace elements
        private string schemaPath;		// path to the schema file

        #endregion

        public string RootNamespacePrefix
        {
            get { return rootNamespacePrefix; }
            set { rootNamespacePrefix = value; }
        } // prefix to all root namespace elements

        public string NamespaceFriendlyName
        {
            get { return namespaceFriendlyName; }
            set { namespaceFriendlyName = value; }
        } // friendly name of the namespace

        public string SchemaPath
        {
            get { return schemaPath; }
            set { schemaPath = value; }
        } // path to the schema file

        public string AuthorityName
        {
            get { return authorityName; }
            set { authorityName = value; }
        } // authority name that owns this namepace

        public string AuthorityLogo
        {
            get { return authorityLogo; }
            set { authorityLogo = value; }
        } // image path of the authority logo

        public string NamespaceURI
        {
            get { return namespaceUri; }
            set { namespaceUri = value; }
        } // namespace uri
    }
}
