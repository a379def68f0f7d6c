using System;
using System.Xml;
using Zenleza.OC.Core;
using Zenleza.OC.Core.Builders;

namespace Zenleza.OC.AdminServiceWrapper
{
    /// <summary>
    /// Saves projects to a server: Login first, then Save.
    /// </summary>
    public class WebServiceWriter
    {
        private TransferService _transferService;
        private string _securityToken;

        /// <summary>
        /// Signs in to the Security service of the server; the Transfer service of the same
        /// server is used for saving.
        /// </summary>
        public void Login(string server, WebServiceCredentials credentials)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }
            var securityService = new SecurityService(server);
            securityService.UseDelegationForRequests = credentials.UseWindowsAuthentication;
            securityService.WebServiceCredentials = credentials;
            int errorCode;
            _securityToken = securityService.Login(credentials.UserName, credentials.Password, out errorCode);
            _transferService = new TransferService(server);
            _transferService.WebServiceCredentials = credentials;
        }

        /// <summary>
        /// Uploads the project as &lt;resources&gt;&lt;resource type="project"
        /// publish="true"&gt;&lt;Project .../&gt;&lt;/resource&gt;&lt;/resources&gt;.
        /// </summary>
        public void Save(Project project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            var doc = new XmlDocument();
            XmlElement resources = doc.CreateElement("resources");
            doc.AppendChild(resources);
            XmlElement resource = doc.CreateElement("resource");
            resources.AppendChild(resource);
            resource.SetAttribute("type", "project");
            resource.SetAttribute("publish", XmlConvert.ToString(true));
            new XmlProjectWriter().Save(project, resource);

            _transferService.UploadResource(_securityToken, doc.DocumentElement);
        }
    }
}
