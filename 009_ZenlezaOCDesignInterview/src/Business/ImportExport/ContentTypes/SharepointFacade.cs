/*
 * Collects InfoPath template URLs from SharePoint by two routes. For each configured site, the
 * Lists service returns the list collection, and lists whose DocTemplateUrl ends in
 * forms/template.xsn are kept. At the base URI, the Webs service returns content types in the
 * InfoPath group, and each one's DocumentTemplate TargetName is added. Login prepares each SOAP
 * proxy with its URL and either network credentials or a forms-authentication cookie. Results from
 * both routes are appended to one list without removing duplicates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Xml;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Business.SharePointListsService;
using Zenleza.OC.Design.Interview.Business.SharePointWebsService;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    internal static class SharepointFacade
    {
        internal static List<string> GetInfoPathTemplateUrlCollectionFromSharePoint(InfoPathWsContentLocation infoPathContentLocation, Credentials credentials)
        {
            var infoPathTemplates = new List<string>();

            // The list-based URLs come first, in site order, followed by the paths from the
            // content types.
            foreach (var site in infoPathContentLocation.Sites)
            {
                GetInfoPathForms(infoPathContentLocation.BaseUri, site, credentials, infoPathTemplates);
            }

            // Webs is called at the base URI with an empty site, and integrated security is always
            // used here.
            var webs = Login(new Webs(), SharepointServices.Webs, true, infoPathContentLocation.BaseUri, credentials.UserName, credentials.Password);
            XmlNode contentTypes = webs.GetContentTypes();

            TracingServices.ImportExport.TraceData(TraceEventType.Verbose, 0, new TraceXmlNode(contentTypes));

            var contentTypeIds = GetContentTypeIds(contentTypes);
            var templatePaths = GetTemplatePaths(webs, contentTypeIds);
            infoPathTemplates.AddRange(templatePaths);

            return infoPathTemplates;
        }

        private static void GetInfoPathForms(string baseUri, string site, Credentials credentials, List<string> infoPathTemplates)
        {
            // Each site gets its own Lists proxy, which also uses integrated security.
            var lists = Login(new Lists(), SharepointServices.Lists, site, true, baseUri, credentials.UserName, credentials.Password);

            try
            {
                XmlNode listCollectionNode = lists.GetListCollection();

                TracingServices.ImportExport.TraceData(TraceEventType.Verbose, 0, new TraceXmlNode(listCollectionNode));

                ParseInfoPathTemplates(listCollectionNode, infoPathTemplates);
            }
            catch (WebException ex)
            {
                HttpWebResponse webResponse = ex.Response as HttpWebResponse;

                // A 403 (forbidden) response is retried once.
                if (webResponse != null && webResponse.StatusCode == HttpStatusCode.Forbidden)
                {
                    try
                    {
                        // The retry reuses the same proxy, and a second failure is wrapped. Errors
                        // without an HTTP response, or with a status other than 403, are wrapped
                        // at once, and exceptions other than WebException, such as those raised by
                        // parsing, pass through unchanged.
                        XmlNode retryListCollectionNode = lists.GetListCollection();

                        TracingServices.ImportExport.TraceData(TraceEventType.Verbose, 0, new TraceXmlNode(retryListCollectionNode));

                        ParseInfoPathTemplates(retryListCollectionNode, infoPathTemplates);
                        return;
                    }
                    catch (WebException retryEx)
                    {
                        throw OcmsFriendlyExceptionFactory.CreateException(retryEx);
                    }
                }
                throw OcmsFriendlyExceptionFactory.CreateException(ex);
            }
        }

        /// <summary>
        /// With an empty site, the service URL points directly under the base URI.
        /// </summary>
        private static T Login<T>(T service, SharepointServices serviceType, bool integratedSecurity, string baseUri, string username, string password) where T : System.Web.Services.Protocols.SoapHttpClientProtocol
        {
            return Login(service, serviceType, "", integratedSecurity, baseUri, username, password);
        }

        private static T Login<T>(T service, SharepointServices serviceType, string site, bool integratedSecurity, string baseUri, string username, string password) where T : System.Web.Services.Protocols.SoapHttpClientProtocol
        {

            if (service == null)
            {
                throw new ArgumentNullException("service");
            }

            // With integrated security, the proxy only gets its URL and a NetworkCredential.
            // Otherwise the Authentication service logs in with its own cookie container so that
            // the issued cookie can be captured.
            if (integratedSecurity)
            {
                service.Url = SharepointServiceUriBuilder.GetServiceUri(baseUri, site, serviceType);
                service.Credentials = new NetworkCredential(username, password);
            }
            else
            {
                var sharepointAuth = new SharePointAuthenticationService.Authentication();
                sharepointAuth.Url = SharepointServiceUriBuilder.GetServiceUri(baseUri, site, SharepointServices.Authentication);
                sharepointAuth.CookieContainer = new CookieContainer();

                service.Url = SharepointServiceUriBuilder.GetServiceUri(baseUri, site, serviceType);

                SharePointAuthenticationService.LoginResult result = sharepointAuth.Login(username, password);

                // An error code of 0 means success; any other code raises
                // UnauthorizedAccessException carrying the base URI and the code.
                if (result.ErrorCode == 0)
                {
                    var cookieAuth = new Cookie();
                    var cookieCollection = sharepointAuth.CookieContainer.GetCookies(new Uri(sharepointAuth.Url));

                    // The cookie is looked up by the name the login result reports, among the
                    // cookies stored for the authentication service URL.
                    cookieAuth = cookieCollection[result.CookieName];

                    // Assign the CookieContainer to the Web SVC class using auth COOKIE
                    service.CookieContainer = new CookieContainer();
                    // The proxy gets a new container holding only the authentication cookie.
                    service.CookieContainer.Add(cookieAuth);
                }
                else
                {
                    throw new Design.Common.Exceptions.UnauthorizedAccessException(baseUri, result.ErrorCode.ToString());
                }
            }
            return service;
        }

        private static List<string> GetContentTypeIds(XmlNode contentTypes)
        {
            var nsManager = new XmlNamespaceManager(new NameTable());
            nsManager.AddNamespace("t", "http://schemas.microsoft.com/sharepoint/soap/");

            var contentTypeIds = new List<string>();
            // The relative path matches ContentType children of the returned node whose Group is
            // 'Microsoft Office InfoPath' and takes their ID attributes; the t prefix maps to the
            // SharePoint SOAP namespace.
            XmlNodeList infoPathContentTypeIdNodes = contentTypes.SelectNodes(@"t:ContentType[@Group='Microsoft Office InfoPath']/@ID", nsManager);

            if (infoPathContentTypeIdNodes != null)
            {
                foreach (XmlAttribute idAttribute in infoPathContentTypeIdNodes)
                {
                    contentTypeIds.Add(idAttribute.Value);
                }
            }
            return contentTypeIds;
        }

        private static List<string> GetTemplatePaths(Webs webs, IEnumerable<string> contentTypeIds)
        {
            var nsManager = new XmlNamespaceManager(new NameTable());
            nsManager.AddNamespace("t", "http://schemas.microsoft.com/sharepoint/soap/");

            var templatePaths = new List<string>();

            foreach (string contentTypeId in contentTypeIds)
            {
                // This makes one extra web-service call for each InfoPath content type id.
                XmlNode contentType = webs.GetContentType(contentTypeId);

                TracingServices.ImportExport.TraceData(TraceEventType.Verbose, 0, new TraceXmlNode(contentType));

                // Content types without a DocumentTemplate TargetName attribute add nothing.
                var path = (XmlAttribute)contentType.SelectSingleNode("t:DocumentTemplate/@TargetName", nsManager);
                if (path != null)
                {
                    templatePaths.Add(path.Value);
                }
            }

            return templatePaths;
        }

        private static void ParseInfoPathTemplates(XmlNode node, List<string> infoPathTemplates)
        {
            // local-name() matches List elements at any depth, whatever their namespace.
            XmlNodeList lists = node.SelectNodes("//*[local-name()='List']");

            if (lists != null)
            {
                foreach (XmlNode list in lists)
                {
                    string url = list.Attributes["DocTemplateUrl"].Value;
                    // Case-insensitive suffix test, so for example ".../Forms/Template.XSN" is
                    // also kept.
                    if (url.ToLower().EndsWith("forms/template.xsn"))
                    {
                        infoPathTemplates.Add(url);
                    }
                }
            }
        }
    }
}
