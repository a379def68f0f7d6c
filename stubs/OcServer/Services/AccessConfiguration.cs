// Stands in for the OC admin AccessConfiguration web service (OC4/AccessConfiguration/AccessConfiguration.asmx).
using System.IO;
using System.Web.Services;
using System.Xml;

namespace OcServer.Services
{
    /// <summary>
    /// Stands in for the OC AccessConfiguration web service: named XML documents kept as files in
    /// the data folder's Configuration folder.
    /// </summary>
    [WebService(Namespace = "http://Zenleza.com/OC/AccessConfiguration/AccessConfigurationService")]
    public class AccessConfiguration : WebService
    {
        public static string PathOf(string configurationName)
        {
            return Path.Combine(Data.Root, "Configuration", Path.GetFileName(configurationName) + ".xml");
        }

        /// <summary>
        /// The stored document, or null when none is stored under the name.
        /// </summary>
        [WebMethod]
        public XmlNode GetConfiguration(string configurationName)
        {
            string path = PathOf(configurationName);
            if (!File.Exists(path))
            {
                return null;
            }
            var document = new XmlDocument();
            document.Load(path);
            return document.DocumentElement;
        }

        [WebMethod]
        public void SetConfiguration(string configurationName, XmlNode configuration)
        {
            string path = PathOf(configurationName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var document = new XmlDocument();
            document.AppendChild(document.ImportNode(configuration, true));
            document.Save(path);
        }
    }
}
