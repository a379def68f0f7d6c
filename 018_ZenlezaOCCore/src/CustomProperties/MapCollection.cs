/*
 * Wraps one XML node whose children describe field maps and turns those children into Map objects
 * through MapFactory on each request, keeping no cache.
 */
using System.Xml;
using System.Collections;

namespace Zenleza.OC.Core.CustomProperties {
    public class MapCollection : IEnumerable {
        private readonly XmlDocument _dom;
        private readonly XmlNode _node;

        public MapCollection(XmlNode node) {
            _node = node;
            // A node with no owner document is taken to be the XmlDocument itself; any other such
            // node fails the cast.
            _dom = (node.OwnerDocument != null ? node.OwnerDocument : (XmlDocument)node);
        }

        internal MapCollection(CustomProperty mapping) : this(mapping.Xml) {}

        public Map this[string field]
        {
            get
            {
                // Scans every direct child, not only map elements, and returns the first whose
                // field attribute matches, or null. Text children have null Attributes, hence the
                // check.
                foreach (XmlNode node in _node)
                {
                    if (node.Attributes != null && node.Attributes["field"] != null && node.Attributes["field"].Value == field)
                    {
                        return MapFactory.Instance.CreateMap(node);
                    }
                }

                return null;
            }
        }

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            ArrayList mapping = new ArrayList();
            foreach (XmlNode node in _node.SelectNodes("map"))
                mapping.Add(MapFactory.Instance.CreateMap(node));
            return mapping.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Builds a map but does not attach it; only Add attaches it. The node must carry a name
        /// attribute, because that attribute selects the Map type.
        /// </summary>
        public Map CreateMap(string questionname, string field)
        {
            return MapFactory.Instance.CreateMap(_dom, _node.Attributes["name"].InnerText, questionname, field);
        }

        public void Add(Map item)
        {
            _node.AppendChild(item.Node);
        }
    }
}
