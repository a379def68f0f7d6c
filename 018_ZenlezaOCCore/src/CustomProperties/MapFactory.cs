/*
 * A single shared factory that chooses between ChooseMap and plain Map, either from an existing
 * map node or from the name of the owning customproperty.
 */
using System.Xml;

namespace Zenleza.OC.Core.CustomProperties {
    internal class MapFactory {
        private MapFactory() {}

        public static readonly MapFactory Instance = new MapFactory();

        public Map CreateMap(XmlNode map) {
            // A node with a name or a value attribute becomes a ChooseMap; a node with neither
            // becomes a plain Map.
            if (map.Attributes["name"] != null || map.Attributes["value"] != null)
                return new ChooseMap(map);
            return new Map(map);
        }

        public Map CreateMap(XmlDocument dom, string custompropertyName, string questionname, string field) {
            switch (custompropertyName) {
                case "choose":
                    return new ChooseMap(dom, questionname, field);
                default:
                    // Any name other than "choose", including null, gives a plain Map.
                    return new Map(dom, questionname, field);
            }
        }

        public Map CreateMap(XmlDocument dom, string questionname, string field, string answer, string values) {
            return new Map(dom, questionname, field, answer, values);
        }
    }
}
