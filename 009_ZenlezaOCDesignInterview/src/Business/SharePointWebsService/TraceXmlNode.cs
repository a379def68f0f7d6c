using System.Xml;

namespace Zenleza.OC.Design.Interview.Business.SharePointWebsService
{
    /// <summary>
    /// Trace data for a SharePoint reply: the node's XML is only formatted when a trace listener
    /// writes the data.
    /// </summary>
    internal class TraceXmlNode
    {
        private readonly XmlNode _node;

        public TraceXmlNode(XmlNode node)
        {
            _node = node;
        }

        public override string ToString()
        {
            return _node == null ? string.Empty : _node.OuterXml;
        }
    }
}
