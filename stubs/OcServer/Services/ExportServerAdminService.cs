// Stands in for the export server's admin web service (ExportServer60/ExportServerAdminService.asmx): only the
// methods the designer calls. Definitions (014's Admin.DataExportDefinition) are kept as one XML file per name
// (escaped) under <data>/Exports.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Zenleza.DataExport.Admin;

namespace OcServer.Services
{
    /// <summary>
    /// Stores, lists and returns data export definitions by name.
    /// </summary>
    [WebService(Namespace = "http://www.zenleza.com/ExportServer/Admin")]
    public class ExportServerAdminService : WebService
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(DataExportDefinition));

        [WebMethod]
        public DataExportDefinition GetDefinition(string name)
        {
            string file = FileOf(name);
            if (!File.Exists(file))
            {
                // The text of 014's DataExportDefinitionDatabaseHandler, which the designer looks for.
                throw new SoapException("Could not find Data Export Definition with ID: " + name, SoapException.ServerFaultCode);
            }
            return Read(file);
        }

        /// <summary>
        /// Stores the definition under its name; a new one gets the next id, and each save a new stamp.
        /// </summary>
        [WebMethod]
        public DataExportDefinition Save(DataExportDefinition def)
        {
            if (def._id <= 0)
            {
                def._id = All().Select(d => d._id).DefaultIfEmpty(0).Max() + 1;
            }
            def._stamp = BitConverter.GetBytes(DateTime.UtcNow.Ticks);
            using (var writer = new StreamWriter(FileOf(def.Name), false, Encoding.UTF8))
            {
                Serializer.Serialize(writer, def);
            }
            return def;
        }

        [WebMethod]
        public string[] GetNamesWithExportTypeFilter(string exportType, string searchString)
        {
            return All().Where(d => d.Type == exportType && Contains(d.Name, searchString)).Select(d => d.Name).ToArray();
        }

        [WebMethod]
        public DataExportItem[] GetExportNamesLike(string matchString)
        {
            return All().Where(d => Contains(d.Name, matchString)).Select(d => new DataExportItem(d.Name, d.Type, d.QuestionnaireUid)).ToArray();
        }

        private static string Folder
        {
            get { return Directory.CreateDirectory(Path.Combine(Data.Root, "Exports")).FullName; }
        }

        private static string FileOf(string name)
        {
            // Names such as "/Travel/Forms/template.xsn_Schema" hold slashes: the file name is the escaped name.
            return Path.Combine(Folder, Uri.EscapeDataString(name) + ".xml");
        }

        private static DataExportDefinition Read(string file)
        {
            using (var reader = File.OpenText(file))
            {
                return (DataExportDefinition)Serializer.Deserialize(reader);
            }
        }

        private static IOrderedEnumerable<DataExportDefinition> All()
        {
            return Directory.GetFiles(Folder, "*.xml").Select(Read).OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase);
        }

        private static bool Contains(string name, string part)
        {
            return name.IndexOf(part ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
