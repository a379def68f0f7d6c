/*
 * Wraps an XML node whose children describe field mappings and turns them into Map objects through
 * MapFactory.Instance. The indexer looks up a map by its "field" attribute, and enumeration yields
 * one Map per "map" child. CreateMap only builds a map tagged with this node's "name" attribute;
 * Add is what attaches it.
 */
using System.Collections;
using System.Xml;

namespace Zenleza.OC.Design.Common.CustomProperties
{
    public class MapCollection : IEnumerable
    {
        private readonly XmlDocument _dom;
        private readonly XmlNode _node;

        public MapCollection(XmlNode node)
        {
            _node = node;
            // When the node is the document itself, it is used for creating new nodes.
            _dom = node.OwnerDocument ?? (XmlDocument) node;
        }

        internal MapCollection(CustomProperty mapping) : this(mapping.Xml)
        {
        }

        public Map this[string field]
        {
            get
            {
                // Scans every child, not just "map" elements. The first child whose field
                // attribute matches wins, and null is returned when none match.
                foreach (XmlNode map in _node)
                {
                    if (map.Attributes["field"] != null && map.Attributes["field"].Value == field)
                    {
                        return MapFactory.Instance.CreateMap(map);
                    }
                }
                return null;
            }
        }
        #region IEnumerable Members
        public IEnumerator GetEnumerator()
        {
            ArrayList al = new ArrayList();
            foreach (XmlNode node in _node.SelectNodes("map"))
            {
                al.Add(MapFactory.Instance.CreateMap(node));
            }
            return al.GetEnumerator();
        }

        #endregion

        public Map CreateMap(string questionname, string field)
        {
            // The wrapped node must carry a "name" attribute. The map that comes back is not yet a
            // child until passed to Add.
            return MapFactory.Instance.CreateMap(_dom, _node.Attributes["name"].InnerText, questionname, field);
        }

        public void Add(Map item)
        {
            // Appends without checking for an existing map on the same field, so the indexer would
            // still return the earlier one.
            _node.AppendChild(item.Node);
        }
    }
}
