using Zenleza.OC.Design.Common;

namespace Zenleza.OC.Design.Interview.Interface.Formdata
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Reads namespace settings from configuration nodes.
    /// </summary>
    public static class XmlNamespaceConfigReader
    {
        /// <summary>
        /// Parses a list of nodes
        /// </summary>
        /// <param name="nodeList">The nodelist</param>
        /// <returns>A list of Namespace info</returns>
        public static List<NamespaceInfo> ParseNamespaceNodeList(XmlNodeList nodeList)
        {
            // An empty node list gives an empty list.
            List<NamespaceInfo> namespaceInfos = new List<NamespaceInfo>();

            for (int i = 0; i < nodeList.Count; i++)
            {
                NamespaceInfo info = ParseNamespaceXml(i, nodeList);
                
                namespaceInfos.Add(info);
            }

            return namespaceInfos;
        }

        /// <summary>
        /// Parses an xmlnode to a namespaceinfo object
        /// </summary>
        /// <param name="i">The node index</param>
        /// <param name="nodeList">The nodelist the node is apart of</param>
        /// <returns>A namespaceinfo object</returns>
        public static NamespaceInfo ParseNamespaceXml(int i, XmlNodeList nodeList)
        {
            // All six attributes are required: a missing one makes the indexer return null, and
            // reading .Value then throws a NullReferenceException.
            return new NamespaceInfo
                                     {
                NamespaceFriendlyName =
                    nodeList.Item(i).Attributes["namespaceFriendlyName"].Value,
                RootNamespacePrefix =
                    nodeList.Item(i).Attributes["name"].Value,
                SchemaPath =
                    nodeList.Item(i).Attributes["schemaPath"].Value,
                AuthorityName =
                    nodeList.Item(i).Attributes["authorityName"].Value,
                AuthorityLogo =
                    nodeList.Item(i).Attributes["authorityLogo"].Value ,
                    NamespaceURI =
                    nodeList.Item(i).Attributes["uri"].Value,
            };
        }
    }
}
