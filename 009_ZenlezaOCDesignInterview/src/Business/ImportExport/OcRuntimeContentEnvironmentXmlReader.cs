/*
 * Builds an OcRuntimeContentEnvironment from a configuration element, using the element's
 * previewUrl attribute and then adding content stores for every Services/Service child. The type
 * attribute of each service's Location element decides which location object is built. The
 * service's comma-separated contentTypes list yields one RuntimeContentStore per type, all sharing
 * that location. The "OcWs" and "InfoPathWs" types read their URLs from child elements; any other
 * type uses the Location's url attribute and may override the passed credentials.
 */
using System.Collections.Generic;
using System.Xml;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    public static class OcRuntimeContentEnvironmentXmlReader
    {
        public static OcRuntimeContentEnvironment Read(XmlNode configNode, string environmentName, Credentials credentials)
        {
            // The element must carry a previewUrl attribute.
            var previewUrl = configNode.Attributes["previewUrl"].Value;

            var env = new OcRuntimeContentEnvironment(environmentName, previewUrl);

            foreach (XmlElement serviceNode in configNode.SelectNodes("Services/Service"))
            {
                var contentTypes = serviceNode.GetAttribute("contentTypes");
                var wsLocationNode = (XmlElement)serviceNode.SelectSingleNode("Location");
                var locationType = wsLocationNode.GetAttribute("type");
                switch (locationType)
                {
                    case "OcWs":
                        var loginUrl = wsLocationNode.SelectSingleNode("LoginUrl").InnerText;
                        var serviceUrl = wsLocationNode.SelectSingleNode("ServiceUrl").InnerText;
                        var ocWsLocation = new Locations.OcWsContentLocation(new Locations.WsContentLocation(loginUrl), new Locations.WsContentLocation(serviceUrl));
                        // Example: contentTypes "Form, View" gives two stores, for "Form" and
                        // "View", since each entry is trimmed.
                        foreach (var ct in contentTypes.Split(','))
                        {
                            var id = ct;
                            var typeId = ContentTypeId.CreateContentTypeId(id.Trim());
                            env.AddContentStore(new RuntimeContentStore<Locations.OcWsContentLocation>(typeId, ocWsLocation, credentials));
                        }
                        break;
                    case "InfoPathWs":
                        var siteAttribute = wsLocationNode.SelectSingleNode("Sites");

                        string baseUri;
                        List<string> sites = new List<string>();
                        // Without a Sites element, a single site "/" is used with a base URI
                        // derived from the ListsUrl text; otherwise the baseUri attribute of Sites
                        // and the text of each Site child are used.
                        if (siteAttribute == null)
                        {
                            baseUri = ContentTypes.SharepointServiceUriBuilder.GetBaseUri(wsLocationNode.SelectSingleNode("ListsUrl").InnerText);
                            sites.Add("/");
                        }
                        else
                        {
                            baseUri = wsLocationNode.SelectSingleNode("Sites/@baseUri").Value;
                            foreach (XmlNode site in wsLocationNode.SelectNodes("Sites/Site"))
                            {
                                sites.Add(site.InnerText);
                            }
                        }

                        var infopathLocation = new Locations.InfoPathWsContentLocation(baseUri, sites);
                        foreach (var ct in contentTypes.Split(','))
                        {
                            var typeId = ContentTypeId.CreateContentTypeId(ct.Trim());
                            env.AddContentStore(new RuntimeContentStore<Locations.InfoPathWsContentLocation>(typeId, infopathLocation, credentials));
                        }
                        break;
                    default:
                        var wsLocation = new Locations.WsContentLocation(wsLocationNode.GetAttribute("url"));

                        var credentialsNode = wsLocationNode.SelectSingleNode("AuthenticationCredentials/UserName");
                        var passwordNode = wsLocationNode.SelectSingleNode("AuthenticationCredentials/Password");
                        var domainNode = wsLocationNode.SelectSingleNode("AuthenticationCredentials/Domain");
                        // Stores for this service use the passed credentials unless the config
                        // supplies its own.
                        var tempCredentials = credentials;
                        var domain = string.Empty;
                        // Credentials are replaced only when both UserName and Password are
                        // present; Domain defaults to an empty string, and the two Windows
                        // authentication flags are copied from the passed credentials.
                        if (credentialsNode != null && passwordNode != null)
                        {
                            if (domainNode != null)
                                domain = domainNode.InnerText;

                            tempCredentials = new Credentials(
                                credentialsNode.InnerText,
                                passwordNode.InnerText,
                                domain,
                                credentials.UseWindowsAuthentication,
                                credentials.UseCurrentWindowsUser
                                );
                            // SourceIdentifier is optional and is set only on the replacement
                            // credentials.
                            var sourceNode = wsLocationNode.SelectSingleNode("AuthenticationCredentials/SourceIdentifier");
                            if (sourceNode != null)
                            {
                                tempCredentials.SourceIdentifier = sourceNode.InnerText;
                            }
                        }
                        foreach (var ct in contentTypes.Split(','))
                        {
                            var id = ct;
                            var typeId = ContentTypeId.CreateContentTypeId(id.Trim());
                            env.AddContentStore(new RuntimeContentStore<Locations.WsContentLocation>(typeId, wsLocation, tempCredentials));
                        }
                        break;
                }
            }
            return env;
        }
    }
}
