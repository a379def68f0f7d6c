// Stands in for StructureMap 2.x's XML configuration reader (moved out of StructureMap after 2.x); registers what it
// reads with StructureMap 4.7.1.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using StructureMap.Pipeline;

namespace StructureMap
{
    /// <summary>
    /// Reads the 2.x elements &lt;Assembly Name/&gt;, &lt;DefaultInstance/&gt; and &lt;AddInstance/&gt; (attributes PluginType,
    /// PluggedType, Scope, Name or Key; constructor values as &lt;Property Name Value/&gt; children or, with
    /// MementoStyle="Attribute", as further attributes).
    /// </summary>
    internal class XmlConfigurationReader
    {
        private static readonly string[] _reservedAttributes = { "PluginType", "PluggedType", "Scope", "Name", "Key" };

        private readonly Registry _registry;

        public XmlConfigurationReader(Registry registry)
        {
            _registry = registry;
        }

        public void Read(XmlNode node)
        {
            XmlElement root = node as XmlElement;
            if (root == null)
            {
                return;
            }

            bool attributeStyle = root.GetAttribute("MementoStyle") == "Attribute";
            foreach (XmlElement element in root.ChildNodes.OfType<XmlElement>())
            {
                switch (element.Name)
                {
                    case "Assembly":
                        Assembly.Load(element.GetAttribute("Name"));
                        break;
                    case "DefaultInstance":
                        Register(element, attributeStyle, true);
                        break;
                    case "AddInstance":
                        Register(element, attributeStyle, false);
                        break;
                    default:
                        throw new NotSupportedException(string.Format("StructureMap configuration element '{0}' is not supported.", element.Name));
                }
            }
        }

        private void Register(XmlElement element, bool attributeStyle, bool isDefault)
        {
            Type pluginType = FindType(element.GetAttribute("PluginType"));
            Type pluggedType = FindType(element.GetAttribute("PluggedType"));
            ConfiguredInstance instance = new ConfiguredInstance(pluggedType);

            string name = element.HasAttribute("Name") ? element.GetAttribute("Name") : element.GetAttribute("Key");
            if (name.Length > 0)
            {
                instance.Name = name;
            }

            if (element.HasAttribute("Scope"))
            {
                InstanceScope scope = (InstanceScope)Enum.Parse(typeof(InstanceScope), element.GetAttribute("Scope"), true);
                instance.SetLifecycleTo(FamilyExpression<object>.ToLifecycle(scope));
            }

            foreach (XmlElement property in element.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Property"))
            {
                AddDependency(instance, pluggedType, property.GetAttribute("Name"), property.GetAttribute("Value"));
            }

            if (attributeStyle)
            {
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    if (!_reservedAttributes.Contains(attribute.Name))
                    {
                        AddDependency(instance, pluggedType, attribute.Name, attribute.Value);
                    }
                }
            }

            if (isDefault)
            {
                _registry.For(pluginType, null).Use(instance);
            }
            else
            {
                _registry.For(pluginType, null).Add(instance);
            }
        }

        private static void AddDependency(ConfiguredInstance instance, Type pluggedType, string name, string value)
        {
            // The value is converted to the type of the constructor parameter or property of that name.
            Type valueType = pluggedType.GetConstructors()
                .SelectMany(c => c.GetParameters())
                .Where(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                .Select(p => p.ParameterType)
                .FirstOrDefault();
            if (valueType == null)
            {
                PropertyInfo property = pluggedType.GetProperty(name);
                valueType = property == null ? typeof(string) : property.PropertyType;
            }

            instance.Dependencies.Add(name, valueType, TypeDescriptor.GetConverter(valueType).ConvertFromInvariantString(value));
        }

        private static Type FindType(string typeName)
        {
            Type type = Type.GetType(typeName, false);
            if (type == null)
            {
                // Assembly-qualified names of assemblies loaded by an <Assembly> element resolve here.
                string[] parts = typeName.Split(new[] { ',' }, 2);
                Assembly assembly = parts.Length > 1
                    ? AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == parts[1].Trim())
                    : null;
                type = assembly == null ? null : assembly.GetType(parts[0].Trim());
            }

            if (type == null)
            {
                throw new TypeLoadException(string.Format("Type '{0}' in the StructureMap configuration could not be found.", typeName));
            }

            return type;
        }
    }
}
