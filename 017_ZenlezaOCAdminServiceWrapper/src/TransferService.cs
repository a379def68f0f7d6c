/*
 * Wraps the Transfer proxy for one server. Each public call builds a fresh proxy addressed at the
 * server plus DefaultResource, applies the optional credentials, and forwards the token and
 * arguments unchanged. GetResourceList converts the proxy's descriptors into the wrapper's own
 * ResourceDescriptor type.
 */
using System.Xml;
using Zenleza.OC.AdminServiceWrapper.TransferServiceRef;

namespace Zenleza.OC.AdminServiceWrapper
{
    /// <summary>
    /// Lists, downloads and uploads resources through the admin Transfer service of a server.
    /// </summary>
    public class TransferService
    {
        /// <summary>
        /// Service path that ServiceUrl.Create combines with the server on every call.
        /// </summary>
        public const string DefaultResource = "OC4/Admin/Transfer.asmx";

        private readonly string _server;

        public TransferService(string server)
        {
            _server = server;
        }

        public WebServiceCredentials WebServiceCredentials { get; set; }

        /// <summary>
        /// Never null; a server that returns no list gives an empty array.
        /// </summary>
        public ResourceDescriptor[] GetResourceList(string securityToken, string resourceType, string searchString)
        {
            TransferServiceRef.ResourceDescriptor[] list = CreateService().GetResourceList(securityToken, resourceType, searchString);
            if (list == null)
            {
                return new ResourceDescriptor[0];
            }
            // Each element's name, text and description are copied in the same order as the
            // server's list.
            var result = new ResourceDescriptor[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                result[i] = new ResourceDescriptor(list[i].Name, list[i].Text, list[i].Description);
            }
            return result;
        }

        /// <summary>
        /// Returns the server's resources element holding the one resource asked for.
        /// </summary>
        public XmlNode DownloadResource(string securityToken, string resourceType, string resourceName)
        {
            // Asks for exactly one resource, leaving out the resources nested in it.
            var request = new ResourceRequestDescriptor
                              {
                                  ResourceType = resourceType,
                                  ResourceName = resourceName,
                                  IncludeNestedResources = false
                              };
            return CreateService().DownloadResource(securityToken, new[] { request });
        }

        public void UploadResource(string securityToken, XmlNode resourceData)
        {
            CreateService().UploadResource(securityToken, resourceData);
        }

        private Transfer CreateService()
        {
            var service = new Transfer();
            service.Url = ServiceUrl.Create(_server, DefaultResource);
            // Credentials are read at call time, so setting WebServiceCredentials affects every
            // later call; when it is null, the proxy keeps its defaults.
            if (WebServiceCredentials != null)
            {
                WebServiceCredentials.ApplyTo(service);
            }
            return service;
        }
    }
}
