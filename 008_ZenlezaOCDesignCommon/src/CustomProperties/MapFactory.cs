/*
 * Chooses the Map class for a map element: for an existing node by its attributes, for a new one
 * by the custom property's name; all callers share one instance.
 */
using System.Xml;

namespace Zenleza.OC.Design.Common.CustomProperties
{
    internal class MapFactory
    {
        public static readonly MapFactory Instance = new MapFactory();

        private MapFactory()
        {
        }

        /// <summary>
        /// A name or value attribute marks a ChooseMap, which keeps its data under those names.
        /// </summary>
        public Map CreateMap(XmlNode map)
        {
            // Either attribute alone is enough, so a map with only a value attribute is still a
            // ChooseMap.
            if (map.Attributes["name"] != null || map.Attributes["value"] != null)
            {
                return new ChooseMap(map);
            }
            return new Map(map);
        }

        public Map CreateMap(XmlDocument dom, string custompropertyName, string questionname, string field)
        {
            switch (custompropertyName)
            {
                // Only "choose" gets a ChooseMap; any other name, null included, falls to a plain
                // Map.
                case "choose":
                    return new ChooseMap(dom, questionname, field);
                default:
                    return new Map(dom, questionname, field);
            }
        }
    }
}
