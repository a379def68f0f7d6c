// Stands in for the OC admin Transfer web service (OC4/Admin/Transfer.asmx): stores, lists and returns the uploaded resources.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Services;
using System.Xml;
using System.Xml.Serialization;
using Zenleza.OC.Shared;

namespace OcServer.Services
{
    /// <summary>
    /// Stands in for the OC admin Transfer web service: uploads, lists and downloads the
    /// questionnaires and projects kept by <see cref="ResourceStore"/>, and lists the data sources
    /// described in DataSources.xml of the data folder
    /// (&lt;DataSources&gt;&lt;DataSource name=".."&gt;&lt;Input name=".."/&gt;&lt;Output name=".."/&gt;...).
    /// </summary>
    [WebService(Namespace = Namespace)]
    public class Transfer : WebService
    {
        public const string Namespace = "http://zenleza.com/oc4/admin/transfer";

        [WebMethod]
        public ResourceDescriptor[] UploadResource(string securityToken, XmlElement resourceData)
        {
            return ResourceStore.Save(resourceData);
        }

        [WebMethod]
        public XmlElement DownloadResource(string securityToken, ResourceRequestDescriptor[] requestedResources)
        {
            var document = new XmlDocument();
            XmlElement resources = document.CreateElement("resources");
            document.AppendChild(resources);
            foreach (ResourceRequestDescriptor request in requestedResources)
            {
                resources.AppendChild(document.ImportNode(ResourceStore.Load(request.ResourceType, request.ResourceName), true));
            }
            return resources;
        }

        [WebMethod]
        public ResourceDescriptor[] GetResourceList(string securityToken, string resourceType, string searchString)
        {
            return ResourceStore.List(resourceType, searchString).ToArray();
        }

        [WebMethod]
        public ResourceDescriptor[] GetResourceListWithMetadata(string securityToken, string resourceType, string searchString, string[] metadata)
        {
            return GetResourceListWithMetadataAndMetadataFilters(securityToken, resourceType, searchString, metadata, null);
        }

        /// <summary>
        /// Each filter is a regular expression that the value of the metadata entry at its position
        /// must match; a resource without that entry is kept. The metadata returned holds only the
        /// entries asked for.
        /// </summary>
        [WebMethod]
        public ResourceDescriptor[] GetResourceListWithMetadataAndMetadataFilters(string securityToken, string resourceType, string searchString, string[] metadata, string[] metadataFilters)
        {
            var result = new List<ResourceDescriptor>();
            foreach (ResourceDescriptor descriptor in ResourceStore.List(resourceType, searchString))
            {
                Dictionary<string, string> values = ReadDictionary(descriptor.Metadata);
                bool filtered = false;
                for (int i = 0; metadataFilters != null && i < metadataFilters.Length && !filtered; i++)
                {
                    string value;
                    filtered = values.TryGetValue(metadata[i], out value) && !Regex.IsMatch(value, metadataFilters[i]);
                }
                if (filtered)
                {
                    continue;
                }
                descriptor.Metadata = WriteDictionary(values.Where(pair => metadata.Contains(pair.Key)));
                result.Add(descriptor);
            }
            return result.ToArray();
        }

        [WebMethod]
        public DataSourceAndDataItemsName[] GetListOfDataSourceAndParamWithPrefix(string attributePrefix, string inputParamPrefix)
        {
            return ReadDataSources().Select(source => new DataSourceAndDataItemsName
            {
                DataSourceName = source.GetAttribute("name"),
                DataItemNameCollection = Names(source, "Output", attributePrefix).Concat(Names(source, "Input", inputParamPrefix)).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// Asked with a data source (the designer's model), the prefixed names of its input
        /// parameters; asked without (the editor's drop-down), every data source with the names of
        /// its input parameters.
        /// </summary>
        [WebMethod]
        public InputParameterList GetListOfInputParamsFromDataSources(string datasource, string prefixInput)
        {
            List<XmlElement> sources = ReadDataSources();
            if (datasource == null)
            {
                return new InputParameterList
                {
                    DataSources = sources.Select(source => new DataSourceAndDataItemsName
                    {
                        DataSourceName = source.GetAttribute("name"),
                        DataItemNameCollection = Names(source, "Input", string.Empty).ToArray()
                    }).ToArray()
                };
            }
            return new InputParameterList
            {
                Names = sources.Where(source => source.GetAttribute("name") == datasource)
                               .SelectMany(source => Names(source, "Input", prefixInput)).ToArray()
            };
        }

        private static List<XmlElement> ReadDataSources()
        {
            string path = Path.Combine(Data.Root, "DataSources.xml");
            var document = new XmlDocument();
            if (File.Exists(path))
            {
                document.Load(path);
            }
            return document.SelectNodes("/DataSources/DataSource").Cast<XmlElement>().ToList();
        }

        private static IEnumerable<string> Names(XmlElement source, string kind, string prefix)
        {
            return source.SelectNodes(kind).Cast<XmlElement>().Select(item => prefix + item.GetAttribute("name"));
        }

        /// <summary>
        /// Reads a dictionary in the designer's XML form (&lt;dict&gt;&lt;entry key=".."&gt;value&lt;/entry&gt;...).
        /// </summary>
        private static Dictionary<string, string> ReadDictionary(string xml)
        {
            var values = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(xml))
            {
                var document = new XmlDocument();
                document.LoadXml(xml);
                foreach (XmlElement entry in document.SelectNodes("/dict/entry"))
                {
                    values[entry.GetAttribute("key")] = entry.InnerText;
                }
            }
            return values;
        }

        private static string WriteDictionary(IEnumerable<KeyValuePair<string, string>> values)
        {
            var document = new XmlDocument();
            XmlElement dict = document.CreateElement("dict");
            document.AppendChild(dict);
            foreach (KeyValuePair<string, string> pair in values)
            {
                XmlElement entry = document.CreateElement("entry");
                entry.SetAttribute("key", pair.Key);
                entry.SetAttribute("type", "System.String");
                entry.InnerText = pair.Value;
                dict.AppendChild(entry);
            }
            return dict.HasChildNodes ? dict.OuterXml : null;
        }
    }
}
