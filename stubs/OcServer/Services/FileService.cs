// Stands in for the OC server's file repository web service (FileService.asmx): only the methods the designer calls.
// Files are kept under <data>/Files at the path the client names.
using System.IO;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace OcServer.Services
{
    /// <summary>
    /// Stores, tells of and returns files of the repository.
    /// </summary>
    [WebService(Namespace = "http://Zenleza/FileRepository")]
    public class FileService : WebService
    {
        [WebMethod]
        public Warning Upload(string fileName, [XmlElement(DataType = "base64Binary")] byte[] data)
        {
            string path = PathOf(fileName);
            Warning warning = File.Exists(path) ? Warning.FileOverrideWarning : Warning.NoWarning;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            return warning;
        }

        [WebMethod]
        public bool Exists(string fileName)
        {
            return File.Exists(PathOf(fileName));
        }

        [WebMethod]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] Download(string fileName)
        {
            string path = PathOf(fileName);
            if (!File.Exists(path))
            {
                throw new SoapException("Could not find file '" + fileName + "'.", SoapException.ServerFaultCode);
            }
            return File.ReadAllBytes(path);
        }

        private static string PathOf(string fileName)
        {
            return Path.Combine(Data.Root, "Files", fileName.Replace('\\', '/').TrimStart('/'));
        }
    }
}
