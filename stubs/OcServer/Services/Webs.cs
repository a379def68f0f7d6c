// Stands in for SharePoint's Webs web service (_vti_bin/Webs.asmx), a whole host program: a plain stand-in that
// answers GetContentTypes and GetContentType with one InfoPath content type for each <data>/SharePoint/*.xsn.
using System.IO;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;

namespace OcServer.Services
{
    /// <summary>
    /// Each template file at the top of the SharePoint folder is a content type whose ID is the file's name.
    /// </summary>
    [WebService(Namespace = SharePoint.Namespace)]
    public class Webs : WebService
    {
        [WebMethod]
        public XmlNode GetContentTypes()
        {
            var document = new XmlDocument();
            XmlElement contentTypes = document.CreateElement("ContentTypes", SharePoint.Namespace);
            foreach (string template in Directory.GetFiles(SharePoint.Folder, "*.xsn"))
            {
                contentTypes.AppendChild(CreateContentType(document, Path.GetFileNameWithoutExtension(template)));
            }
            return contentTypes;
        }

        [WebMethod]
        public XmlNode GetContentType(string contentTypeId)
        {
            if (!File.Exists(Path.Combine(SharePoint.Folder, contentTypeId + ".xsn")))
            {
                throw new SoapException("The content type " + contentTypeId + " was not found.", SoapException.ServerFaultCode);
            }
            var document = new XmlDocument();
            XmlElement contentType = CreateContentType(document, contentTypeId);
            XmlElement template = document.CreateElement("DocumentTemplate", SharePoint.Namespace);
            template.SetAttribute("TargetName", "/" + contentTypeId + ".xsn");
            contentType.AppendChild(template);
            return contentType;
        }

        private static XmlElement CreateContentType(XmlDocument document, string id)
        {
            XmlElement contentType = document.CreateElement("ContentType", SharePoint.Namespace);
            contentType.SetAttribute("ID", id);
            contentType.SetAttribute("Name", id);
            contentType.SetAttribute("Group", "Microsoft Office InfoPath");
            return contentType;
        }
    }
}
