// Stands in for SharePoint's Lists web service (_vti_bin/Lists.asmx), a whole host program: a plain stand-in that
// answers GetListCollection from a folder of InfoPath templates, <data>/SharePoint/<library>/Forms/template.xsn.
using System.IO;
using System.Web.Services;
using System.Xml;

namespace OcServer.Services
{
    /// <summary>
    /// Lists each folder of the SharePoint folder that holds Forms/template.xsn as a form library.
    /// </summary>
    [WebService(Namespace = SharePoint.Namespace)]
    public class Lists : WebService
    {
        [WebMethod]
        public XmlNode GetListCollection()
        {
            var document = new XmlDocument();
            XmlElement lists = document.CreateElement("Lists", SharePoint.Namespace);
            foreach (string library in Directory.GetDirectories(SharePoint.Folder))
            {
                if (File.Exists(Path.Combine(library, "Forms", "template.xsn")))
                {
                    XmlElement list = document.CreateElement("List", SharePoint.Namespace);
                    list.SetAttribute("Title", Path.GetFileName(library));
                    list.SetAttribute("DocTemplateUrl", "/" + Path.GetFileName(library) + "/Forms/template.xsn");
                    lists.AppendChild(list);
                }
            }
            return lists;
        }
    }
}
