// Stands in for the StructureMap 2.x registry members ForRequestedType and AddConfigurationFromNode (absent from
// StructureMap 4.7.1); hands on to StructureMap 4.7.1.
using System.Xml;

namespace StructureMap
{
    public static class RegistryExtensions
    {
        /// <summary>
        /// The 2.x name of Registry.For.
        /// </summary>
        public static FamilyExpression<TPluginType> ForRequestedType<TPluginType>(this Registry registry)
        {
            return new FamilyExpression<TPluginType>(registry.For<TPluginType>());
        }

        /// <summary>
        /// Adds the registrations of a StructureMap 2.x XML configuration node.
        /// </summary>
        public static void AddConfigurationFromNode(this Registry registry, XmlNode node)
        {
            new XmlConfigurationReader(registry).Read(node);
        }
    }
}
