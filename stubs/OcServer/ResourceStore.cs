// Part of stubs/OcServer, the stand-in for the OC admin web services: the resources that its Transfer service keeps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using System.Xml;
using OcServer.Services;
using Zenleza.OC.Shared;

namespace OcServer
{
    /// <summary>
    /// The questionnaires and projects uploaded to the Transfer service: one file a resource,
    /// Resources/&lt;type&gt;/&lt;name&gt;.xml in the data folder, holding its &lt;resource&gt; element.
    /// </summary>
    public static class ResourceStore
    {
        public static string PathOf(string type, string name)
        {
            return Path.Combine(Data.Root, "Resources", type.ToLowerInvariant(), Path.GetFileName(name) + ".xml");
        }

        /// <summary>
        /// Stores each questionnaire or project of an uploaded &lt;resources&gt; document.
        /// </summary>
        public static ResourceDescriptor[] Save(XmlElement resources)
        {
            var saved = new List<ResourceDescriptor>();
            foreach (XmlElement resource in resources.SelectNodes("descendant-or-self::*[local-name()='resource']"))
            {
                string type = resource.GetAttribute("type").ToLowerInvariant();
                XmlNodeList items = type == "questionnaire"
                    ? resource.SelectNodes(".//*[local-name()='Questionnaire' and (local-name(..)='Questionnaires' or local-name(..)='resource')]")
                    : resource.SelectNodes("*[local-name()='Project']");
                if (type != "questionnaire" && type != "project")
                {
                    throw new SoapException("Unsupported resource type: " + type, SoapException.ClientFaultCode);
                }
                foreach (XmlElement item in items)
                {
                    var stored = new XmlDocument();
                    XmlElement root = stored.CreateElement("resource");
                    root.SetAttribute("type", type);
                    stored.AppendChild(root);
                    root.AppendChild(stored.ImportNode(item, true));
                    ResourceDescriptor descriptor = Describe(root);
                    if (string.IsNullOrEmpty(descriptor.Name))
                    {
                        throw new SoapException("The " + type + " has no name.", SoapException.ClientFaultCode);
                    }
                    string path = PathOf(type, descriptor.Name);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    stored.Save(path);
                    descriptor.Version = File.GetLastWriteTimeUtc(path).ToString("o", CultureInfo.InvariantCulture);
                    saved.Add(descriptor);
                }
            }
            return saved.ToArray();
        }

        /// <summary>
        /// The stored &lt;resource&gt; element, or a fault in the wording the designer knows for a
        /// missing questionnaire or project.
        /// </summary>
        public static XmlElement Load(string type, string name)
        {
            string path = PathOf(type, name);
            if (!File.Exists(path))
            {
                throw new SoapException(string.Equals(type, "project", StringComparison.OrdinalIgnoreCase)
                                            ? "Error loading project. Invalid project name: " + name
                                            : "Error loading questionnaire:" + name + ". Version: 0. No questionnaire data found.",
                                        SoapException.ServerFaultCode);
            }
            var document = new XmlDocument();
            document.Load(path);
            return document.DocumentElement;
        }

        /// <summary>
        /// The stored resources of a type whose names match the search string as an SQL LIKE
        /// pattern (ignoring case; an empty one matches all).
        /// </summary>
        public static List<ResourceDescriptor> List(string type, string searchString)
        {
            var result = new List<ResourceDescriptor>();
            string folder = Path.GetDirectoryName(PathOf(type, "x"));
            if (!Directory.Exists(folder))
            {
                return result;
            }
            Regex like = string.IsNullOrEmpty(searchString)
                ? null
                : new Regex("^" + Regex.Escape(searchString).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
            foreach (string path in Directory.GetFiles(folder, "*.xml"))
            {
                var document = new XmlDocument();
                document.Load(path);
                ResourceDescriptor descriptor = Describe(document.DocumentElement);
                if (like == null || like.IsMatch(descriptor.Name))
                {
                    descriptor.Version = File.GetLastWriteTimeUtc(path).ToString("o", CultureInfo.InvariantCulture);
                    result.Add(descriptor);
                }
            }
            result.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            return result;
        }

        /// <summary>
        /// Name, text and description of a stored resource; a project also gives its static data
        /// (a dictionary in XML) as metadata.
        /// </summary>
        private static ResourceDescriptor Describe(XmlElement resource)
        {
            var item = (XmlElement)resource.SelectSingleNode("*");
            if (resource.GetAttribute("type") == "questionnaire")
            {
                return new ResourceDescriptor
                {
                    Type = "Questionnaire",
                    Name = Text(item, "*[local-name()='QuestionnaireName']"),
                    Text = Text(item, "*[local-name()='QuestionnaireText']"),
                    Description = Text(item, "*[local-name()='QuestionnaireDescription']")
                };
            }
            XmlNode staticData = item.SelectSingleNode("Attributes/Attribute[@Name='StaticData']/*");
            return new ResourceDescriptor
            {
                Type = "Project",
                Name = Text(item, "Attributes/Attribute[@Name='Name']"),
                Text = Text(item, "Attributes/Attribute[@Name='Text']"),
                Description = Text(item, "Attributes/Attribute[@Name='Description']"),
                Metadata = staticData == null ? null : staticData.OuterXml
            };
        }

        private static string Text(XmlNode node, string xpath)
        {
            XmlNode found = node.SelectSingleNode(xpath);
            return found == null ? null : found.InnerText;
        }
    }
}
