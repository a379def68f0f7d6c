using System;
using System.Xml;
using Zenleza.OC.Core;
using Zenleza.OC.Core.Builders;

namespace Zenleza.OC.AdminServiceWrapper
{
    /// <summary>
    /// Loads projects from a server: Login first, then Load by name.
    /// </summary>
    public class WebServiceReader
    {
        private TransferService _transferService;
        private string _securityToken;

        /// <summary>
        /// Signs in to the Security service of the server; the Transfer service of the same
        /// server is used for loading. A refused login leaves no valid token, so Load then fails
        /// on the server.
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
        /// Null when the server's reply holds no project.
        /// </summary>
        public Project Load(string name)
        {
            XmlNode resources = _transferService.DownloadResource(_securityToken, "project", name);
            XmlNode projectNode = resources == null ? null : resources.SelectSingleNode("//resource/Project");
            if (projectNode == null)
            {
                return null;
            }
            return new XmlProjectReader().Load(projectNode);
        }
    }
}
