/*
 * Talks to an OC server's SOAP services for the designer: Login records the server and a security
 * token, and the transfer service then downloads, uploads and lists questionnaire and project
 * resources. CreateServiceUrl builds each endpoint URL from a transport, a resource path and a
 * port held in fields. Transfer calls read _server and _ocTransferSecurityToken, so Login has to
 * run first, and they read Credentials for Windows-authentication settings, so it has to be set as
 * well. The download, upload, list and login paths turn web, URI and SOAP errors into friendly
 * exceptions through OcmsFriendlyExceptionFactory. Each transfer-service call runs with the
 * synchronization context cleared.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Business.OcAdminTransfer;
using Zenleza.OC.Core.Builders;
using Zenleza.OC.Interview;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Shared.Util;
using Zenleza.OC.Core;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using UnauthorizedAccessException = Zenleza.OC.Design.Common.Exceptions.UnauthorizedAccessException;
using XmlDictionary = Zenleza.OC.Shared.Util.XmlDictionary;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    internal class OcFacade
    {
        /// <summary>
        /// These service paths are relative to the server. CreateServiceUrl puts the transport and
        /// host in front of them, and also the port unless it is 80.
        /// </summary>
        internal const string OCLoginServiceDefaultResource = "OC4/Admin/Security.asmx";
        internal const string OCScriptServiceDefaultResource = "OC4/Scripts.asmx";
        internal const string OCTransferServiceDefaultResource = "OC4/Admin/Transfer.asmx";
        internal const string OCWebServiceDefaultResource = "OC4/Oc.asmx";
        internal const string OCParametersDefaultResource = "OC4/Admin/ServerParameters.asmx";

        #region Private fields

        /// <summary>
        /// The transfer client builders and UploadResource read the Windows-authentication flags
        /// from this field without a null check, so it must be set before those calls. Login takes
        /// credentials as an argument but does not store them here.
        /// </summary>
        private Credentials _credentials;
        /// <summary>
        /// Port 80 is left out of the URLs that CreateServiceUrl builds; any other port is written
        /// into them.
        /// </summary>
        private int _ocLoginPort = 80;
        private string _ocLoginResource = OCLoginServiceDefaultResource;
        private string _ocLoginTransport = "HTTP";
        private bool _ocLoginUseImpersonationForRequests;
        private string _ocScriptResource = OCScriptServiceDefaultResource;
        private string _ocScriptTransport = "HTTP";
        private bool _ocScriptUseImpersonationForRequests;
        private string _ocParametersResource = OCParametersDefaultResource;
        private string _ocParametersTransport = "HTTP";
        private bool _ocParametersUseImpersonationForRequests;
        private string _ocTransferResource = OCTransferServiceDefaultResource;
        private string _ocTransferTransport = "HTTP";
        private int _ocTransferPort = 80;
        /// <summary>
        /// Null until a Login succeeds, and reset to null when the login service reports a non-zero
        /// error code. GetResourceList refuses to run while it is null; the download and upload
        /// calls send whatever it holds.
        /// </summary>
        private string _ocTransferSecurityToken;
        private string _ocWebServiceresource = OCWebServiceDefaultResource;
        private string _ocWebServiceTransport = "HTTP";
        /// <summary>
        /// Holds the last non-zero error code returned by the login service, or 0 if none was
        /// recorded. GetResourceList puts it into the exception it throws when there is no token.
        /// </summary>
        private int _errorCode;
        /// <summary>
        /// Login sets this before it fetches the token, so the value changes even when that login
        /// then fails.
        /// </summary>
        private string _server;

        #endregion

        #region Public Properties

        public Credentials Credentials
        {
            get { return _credentials; }
            set { _credentials = value; }
        }

        public string OcTransferTransport
        {
            get { return _ocTransferTransport; }
            set { _ocTransferTransport = value; }
        }

        public string OcTransferResource
        {
            get { return _ocTransferResource; }
            set { _ocTransferResource = value; }
        }

        public int OcTransferPort
        {
            get { return _ocTransferPort; }
            set { _ocTransferPort = value; }
        }

        public string OcScriptTransport
        {
            get { return _ocScriptTransport; }
            set { _ocScriptTransport = value; }
        }

        public string OcScriptResource
        {
            get { return _ocScriptResource; }
            set { _ocScriptResource = value; }
        }

        public bool OcScriptUseImpersonationForRequests
        {
            get { return _ocScriptUseImpersonationForRequests; }
            set { _ocScriptUseImpersonationForRequests = value; }
        }

        public string OcParametersResource
        {
            get { return _ocParametersResource; }
            set { _ocParametersResource = value; }
        }

        public string OcParametersTransport
        {
            get { return _ocParametersTransport; }
            set { _ocParametersTransport = value; }
        }

        public bool OcParametersUseImpersonationForRequests
        {
            get { return _ocParametersUseImpersonationForRequests; }
            set { _ocParametersUseImpersonationForRequests = value; }
        }

        public string Server
        {
            get { return _server; }
            set { _server = value; }
        }

        public string OcLoginResource
        {
            get { return _ocLoginResource; }
            set { _ocLoginResource = value; }
        }

        public string OcLoginTransport
        {
            get { return _ocLoginTransport; }
            set { _ocLoginTransport = value; }
        }

        public int OcLoginPort
        {
            get { return _ocLoginPort; }
            set { _ocLoginPort = value; }
        }

        public bool OcLoginUseImpersonationForRequests
        {
            get { return _ocLoginUseImpersonationForRequests; }
            set { _ocLoginUseImpersonationForRequests = value; }
        }

        public string OCWebServiceResource
        {
            get { return _ocWebServiceresource; }
            set { _ocWebServiceresource = value; }
        }

        public string OcWebServiceTransport
        {
            get { return _ocWebServiceTransport; }
            set { _ocWebServiceTransport = value; }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Builds a transfer-service client from the transfer transport, resource and port fields.
        /// The binding comes from the "TransferSoap" configuration entry. If that lookup throws
        /// KeyNotFoundException, a default binding is built instead, with the received-message and
        /// string-content limits raised to 65,536,000.
        /// </summary>
        private TransferSoapClient CreateOcAdminTransferWebservice(string server)
        {
            BasicHttpBinding bind;

            try
            {
                bind = new BasicHttpBinding("TransferSoap");
            }
            catch (KeyNotFoundException)
            {
                bind = new BasicHttpBinding();
                bind.MaxReceivedMessageSize = 65536000;
                bind.ReaderQuotas = new XmlDictionaryReaderQuotas { MaxStringContentLength = 65536000 };
            }
            
           
            // Both callers pass _server, so the endpoint follows the server that Login last
            // recorded.
            var wsdl = new TransferSoapClient(bind, new EndpointAddress(CreateServiceUrl(server, _ocTransferTransport, _ocTransferResource, _ocTransferPort)));

            // With Windows authentication, the binding sends Windows credentials at transport
            // level with no message security. An explicit NetworkCredential is set only when the
            // current Windows user is not to be used; otherwise the client keeps its default
            // Windows credential.
            if (_credentials.UseWindowsAuthentication)
            {
                bind.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                bind.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
                if (!_credentials.UseCurrentWindowsUser)
                {
                    wsdl.ClientCredentials.Windows.ClientCredential = new NetworkCredential(_credentials.UserName, _credentials.Password, _credentials.Domain);
                }
            }

            return wsdl;
        }

        /// <summary>
        /// Makes a transfer call without the caller's synchronization context. Mono's WCF client
        /// waits for an asynchronous request whose end Mono's HttpWebRequest may post to that
        /// context; on the window's thread, blocked in that wait, it never ran and the call timed out.
        /// </summary>
        private static T WithoutSynchronizationContext<T>(Func<T> call)
        {
            // The previous context is captured first and restored in the finally block, so the
            // caller gets it back even when the call throws.
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                return call();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        public static string CreateServiceUrl(string server, string transport, string resource, int port)
        {
            return port == 80 ? String.Format("{0}://{1}/{2}", transport, server, resource) : String.Format("{0}://{1}:{3}/{2}", transport, server, resource, port);
        }

        #region download resource

        /// <summary>
        /// Requests exactly one named resource of the given type, without its nested resources.
        /// </summary>
        private static ResourceRequestDescriptor CreateResourceRequestDescriptor(string resourceName, string resourceType)
        {
            return new ResourceRequestDescriptor
                                            {
                                                ResourceName = resourceName,
                                                ResourceType = resourceType,
                                                IncludeNestedResources = false
                                            };
        }

        #endregion

        #region Upload document

        /// <summary>
        /// Serializes the questionnaire through QuestionnaireXmlBuilder and wraps the inner XML of
        /// the resulting document in the upload envelope.
        /// </summary>
        private static XmlDocument CreateUploadDocument(Zenleza.OC.Interview.Questionnaire.Questionnaire questionnaire)
        {
            var questionnaireXmlNode = new QuestionnaireXmlBuilder().GenerateXmlDocument(questionnaire);
            return CreateUploadDocument(questionnaireXmlNode.InnerXml);
        }

        /// <summary>
        /// Produces &lt;resources&gt;&lt;resource
        /// type="questionnaire"&gt;…&lt;/resource&gt;&lt;/resources&gt; with the given markup as
        /// the resource's content. Setting InnerXml parses that markup, so malformed input throws
        /// XmlException here, before UploadResource and its exception mapping are reached.
        /// </summary>
        private static XmlDocument CreateUploadDocument(string resourceXml)
        {
            var doc = new XmlDocument();
            var resources = doc.CreateElement("resources");
            doc.AppendChild(resources);
            var resourceElement = doc.CreateElement("resource");
            resources.AppendChild(resourceElement);
            resourceElement.SetAttribute("type", "questionnaire");
            resourceElement.InnerXml = resourceXml;

            return doc;
        }

        #endregion

        /// <summary>
        /// Downloads one resource through the transfer service and returns the first resource
        /// element of the reply, or null when there is none. A SOAP error that the factory maps to
        /// a missing project or questionnaire also yields null. A FaultException, in contrast,
        /// becomes a not-found exception chosen by resource type, so callers must handle both a
        /// null result and a thrown not-found error.
        /// </summary>
        private XmlNode DownloadServerResource(string resourceName, string resourceType)
        {
            XElement resources;
            try
            {
                var request = new[] { CreateResourceRequestDescriptor(resourceName, resourceType) };
                var service = CreateOcAdminTransferWebservice(_server);

                resources = WithoutSynchronizationContext(() => service.DownloadResource(_ocTransferSecurityToken, request));
            }
            catch (FaultException faultEx)
            {
                throw CreateDownloadServerResouceException(faultEx, resourceName, resourceType);
            }
            catch (WebException webEx)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(webEx);
            }
            catch (UriFormatException uriEx)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(uriEx);
            }
            catch (System.Web.Services.Protocols.SoapException soapEx)
            {
                var friendlyException = OcmsFriendlyExceptionFactory.CreateException(soapEx);
                // Only the two not-found cases turn into a null result; every other friendly
                // exception is rethrown.
                if (friendlyException is ProjectNotFoundException || friendlyException is QuestionnaireNotFoundException)
                    return null;

                throw friendlyException;
            }
            catch (XmlException xmlEx)
            {
                throw new InvalidQuestionnaireException(xmlEx);
            }

            // The reply XElement is parsed again into an XmlDocument so that an XmlNode can be
            // returned. The "//resource" query searches the whole reply and takes the first match.
            var doc = new XmlDocument();
            doc.LoadXml(resources.ToString());
            return doc.SelectSingleNode("//resource");
        }

        #region Exceptions

        /// <summary>
        /// Maps a download fault to QuestionnaireNotFoundException or ProjectNotFoundException
        /// according to the resource type. Any other type throws ArgumentException from here, which
        /// then propagates out of DownloadServerResource instead of the original fault.
        /// </summary>
        private static OcmsFriendlyException CreateDownloadServerResouceException(FaultException exception, string resourceName, string resourceType)
        {
            switch (resourceType)
            {
                case "questionnaire":
                    return new QuestionnaireNotFoundException(resourceName, null, exception);
                case "project":
                    return new ProjectNotFoundException(resourceName, exception);
                default:
                    throw new ArgumentException(string.Format("Cannot create friendly exception for resource type '{0}'. " +
                                                               "Only types 'questionnaire' and 'project' are supported.",
                                                               resourceType));
            }
        }

        #endregion

        /// <summary>
        /// Uploads a resources envelope through a channel from its own ChannelFactory. It uses the
        /// same binding fallback and the same Windows-credential handling as
        /// CreateOcAdminTransferWebservice. A null result from the server is replaced with an empty
        /// array, so callers never receive null.
        /// </summary>
        private ResourceDescriptor[] UploadResource(XmlElement dom)
        {
            try
            {
                var url = CreateServiceUrl(_server, _ocTransferTransport, _ocTransferResource, _ocTransferPort);

                BasicHttpBinding bind;
                try
                {
                    bind = new BasicHttpBinding("TransferSoap");
                }
                catch (KeyNotFoundException)
                {
                    bind = new BasicHttpBinding();
                    bind.MaxReceivedMessageSize = 65536000;
                    bind.ReaderQuotas = new XmlDictionaryReaderQuotas { MaxStringContentLength = 65536000 };
                }
                System.Diagnostics.Trace.WriteLine(bind.OpenTimeout);
                var factory = new ChannelFactory<TransferSoapChannel>(bind, new EndpointAddress(url));

                if (_credentials.UseWindowsAuthentication)
                {
                    bind.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                    bind.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
                    if (!_credentials.UseCurrentWindowsUser)
                    {
                        factory.Credentials.Windows.ClientCredential = new NetworkCredential(_credentials.UserName, _credentials.Password, _credentials.Domain);
                    }
                }

                // Create a channel.
                var client = factory.CreateChannel();

                // The element is serialized and parsed again into an XElement for the request
                // body. GetResourceList checks for a token before calling, but this path sends
                // whatever _ocTransferSecurityToken holds, null included.
                var body = new UploadResourceRequestBody(_ocTransferSecurityToken, XElement.Parse(dom.OuterXml));
                var response = WithoutSynchronizationContext(() => client.UploadResource(new UploadResourceRequest(body)));

                return response.Body.UploadResourceResult ?? new ResourceDescriptor[] { };
            }
            catch (WebException webEx)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(webEx);
            }
            catch (UriFormatException uriEx)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(uriEx);
            }
            catch (System.Web.Services.Protocols.SoapException soapEx)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(soapEx);
            }
            catch (FaultException fe)
            {
                // Unlike the download path, faults here are not mapped by resource type; all of
                // them go through the generic factory.
                throw OcmsFriendlyExceptionFactory.CreateException(fe);
            }
            catch (XmlException xmlEx)
            {
                throw new InvalidQuestionnaireException(xmlEx);
            }
        }

        #region Resource List

        /// <summary>
        /// Prefers the metadata-aware list operations and falls back to the plain list when the
        /// server rejects them with a FaultException. The metadata filter is used only when metadata
        /// is also given.
        /// </summary>
        private IEnumerable<ResourceInfo> GetResourceList(string searchString, string resourceType, IEnumerable<string> metadata, IEnumerable<string> metadataFilter)
        {
            // Without a token from a successful Login, the call fails before contacting the
            // server. The exception carries _errorCode, which is the last non-zero login code or
            // 0.
            if (_ocTransferSecurityToken == null)
            {
                var ex = new UnauthorizedAccessException(_server, _errorCode.ToString());
                throw OcmsFriendlyExceptionFactory.CreateException(ex);
            }

            ResourceDescriptor[] resources = null;
            try
            {
                TransferSoapClient service = CreateOcAdminTransferWebservice(_server);

                // Example: metadata {"Owner"} with null filters calls GetResourceList1, and adding
                // filters {"x"} calls GetResourceList2. If either one raises a FaultException, the
                // plain list is fetched instead and the requested metadata is dropped.
                if (metadata != null)
                {
                    try
                    {
                        // Pass metadata to the service
                        var wsData = new ArrayOfString();
                        wsData.AddRange(metadata);

                        var wsFilters = new ArrayOfString();

                        if (metadataFilter == null)
                            resources = WithoutSynchronizationContext(() => service.GetResourceList1(_ocTransferSecurityToken, resourceType, searchString, wsData));
                        else
                        {
                            wsFilters.AddRange(metadataFilter);
                            resources = WithoutSynchronizationContext(() => service.GetResourceList2(_ocTransferSecurityToken, resourceType, searchString, wsData, wsFilters));
                        }
                    }
                    catch (FaultException)
                    {
                        resources = WithoutSynchronizationContext(() => service.GetResourceList(_ocTransferSecurityToken, resourceType, searchString));
                    }
                }
                else
                {
                    // A FaultException from this plain call, or from the fallback call above, is
                    // not caught by the handlers below and reaches the caller unchanged.
                    resources = WithoutSynchronizationContext(() => service.GetResourceList(_ocTransferSecurityToken, resourceType, searchString));
                }
            }
            catch (WebException webEx)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(webEx);
            }
            catch (UriFormatException uriEx)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(uriEx);
            }
            catch (System.Web.Services.Protocols.SoapException soapEx)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(soapEx);
            }
            catch (XmlException xmlEx)
            {
                throw new InvalidQuestionnaireException(xmlEx);
            }

            // Every handler above rethrows, so this point is reached only after a service call has
            // returned.
            return ConvertResourceListToInfo(resources);
        }

        /// <summary>
        /// Copies descriptors into ResourceInfo values in the server's order and wraps each
        /// descriptor's metadata in an XmlDictionary. Example: names "Survey1", null and
        /// "OCMS_Preview_42" give a one-item list holding Survey1. StartsWith here is
        /// case-sensitive, so "ocms_preview_42" would be kept.
        /// </summary>
        private static List<ResourceInfo> ConvertResourceListToInfo(ResourceDescriptor[] resources)
        {
            var result = new List<ResourceInfo>();

            for (var i = 0; i < resources.Length; i++)
            {
                // Preview questionnaires are left out of the list
                if (resources[i].Name != null && !resources[i].Name.StartsWith("OCMS_Preview"))
                {
                    result.Add(new ResourceInfo(resources[i].Name, resources[i].Text, resources[i].Description,
                                                    new XmlDictionary(resources[i].Metadata)));
                }
            }

            return result;
        }

        #endregion region

        #region Internal/Public methods

        /// <summary>
        /// Gets a questionnare. 
        /// </summary>
        /// <param name="questionnaireName">Name of the questionnaire</param>
        public Zenleza.OC.Interview.Questionnaire.Questionnaire GetQuestionnaire(string questionnaireName)
        {
            // A null resource means either the server reported the questionnaire missing through a
            // SOAP error or the reply had no resource element. A FaultException surfaces here as
            // QuestionnaireNotFoundException instead.
            XmlNode resource = DownloadServerResource(questionnaireName, "questionnaire");

            if (resource == null)
            {
                return null;
            }

            var qdb = new QuestionnaireXmlBuilder();
            return qdb.GetFromXml(resource);
        }

        
        /// <summary>
        /// Uploads the questionnaire as a single questionnaire resource and returns the server's
        /// descriptors, or an empty array. It relies on an earlier Login for the server and the
        /// token.
        /// </summary>
        public ResourceDescriptor[] Save(Zenleza.OC.Interview.Questionnaire.Questionnaire questionnaire)
        {
            XmlDocument doc = CreateUploadDocument(questionnaire);

            return UploadResource(doc.DocumentElement);
        }

        /// <summary>
        /// Retrieves a list of ALL questionnaires from all projects with a name matching the given
        /// WHERE condition.
        /// </summary>
        /// <param name="searchString">Like filter.</param>
        /// <returns></returns>
        public IEnumerable<ResourceInfo> GetQuestionnaireList(string searchString)
        {
            return GetResourceList(searchString, "questionnaire", null, null);
        }

        /// <summary>
        /// Retrieves a list of ALL questionnaires from all projects with a name matching the given
        /// WHERE condition.
        /// </summary>
        /// <param name="searchString">Like filter.</param>
        /// <param name="metadata"> </param>
        /// <returns></returns>
        public IEnumerable<ResourceInfo> GetQuestionnaireList(string searchString, string[] metadata)
        {
            return GetResourceList(searchString, "questionnaire", metadata, null);
        }

        /// <summary>
        /// Retrieves a list of ALL questionnaires from all projects with a name matching the given
        /// WHERE condition.
        /// </summary>
        /// <param name="searchString">Like filter.</param>
        /// <param name="metadata"> </param>
        /// <param name="filters"> </param>
        /// <returns></returns>
        public IEnumerable<ResourceInfo> GetQuestionnaireList(string searchString, string[] metadata, string[] filters)
        {
            return GetResourceList(searchString, "questionnaire", metadata, filters);
        }

        #endregion

        #region Projects
        /// <summary>
        /// Uploads a project to the server 
        /// </summary>
        /// <param name="project">The updated version of the project</param>
        public ResourceDescriptor[] Save(Core.Project project)
        {
            // The one-argument overload always publishes.
            return Save(project, true);
        }

        /// <summary>
        /// Uploads a project to the server 
        /// </summary>
        /// <param name="project">The updated version of the project</param>
        /// <param name="publish"></param>
        public ResourceDescriptor[] Save(Core.Project project, bool publish)
        {
            // Builds <resources><resource type="project" publish="…">, where XmlConvert writes the
            // flag as lowercase "true" or "false". XmlProjectWriter then fills the resource
            // element before the envelope is uploaded.
            XmlDocument doc = new XmlDocument();
            XmlElement resources = doc.CreateElement("resources");
            doc.AppendChild(resources);

            XmlElement resourceElement = XmlUtil.AddChildElement(resources, "resource");
            resourceElement.SetAttribute("type", "project");
            resourceElement.SetAttribute("publish", XmlConvert.ToString(publish));

            var writer = new XmlProjectWriter();
            writer.Save(project, resourceElement);

            return UploadResource(doc.DocumentElement);
        }

        /// <summary>
        /// Download the .ocx file from the server.
        /// </summary>
        public Core.Project GetProject(string projectName)
        {
            // Null from the download means the project was reported missing. A reply that has no
            // Project element is treated as an error instead.
            XmlNode resource = DownloadServerResource(projectName, "project");

            if (resource == null)
            {
                return null;
            }

            // "//resource/Project" starts at the document root even though it runs on the resource
            // node, so it finds the first Project under any resource element in the reply.
            XmlNode projectNode = resource.SelectSingleNode("//resource/Project");
            if (projectNode == null)
            {
                throw new ApplicationException("The process engine did not return any projects.");
            }

            var reader = new XmlProjectReader();
            return reader.Load(projectNode);
        }

        /// <summary>
        /// These project-list overloads mirror the questionnaire ones, using the resource type
        /// "project".
        /// </summary>
        public IEnumerable<ResourceInfo> GetProjectList(string searchString)
        {
            return GetResourceList(searchString, "project", null, null);
        }

        public IEnumerable<ResourceInfo> GetProjectList(string searchString, string[] metadata)
        {
            return GetResourceList(searchString, "project", metadata, null);
        }

        public IEnumerable<ResourceInfo> GetProjectList(string searchString, string[] metadata, string[] filters)
        {
            return GetResourceList(searchString, "project", metadata, filters);
        }

        #endregion

        #region Login and logout

        ///<summary>
        ///Validates the users credentials agains the OC server given during initialization.
        ///</summary>        
        ///<param name="server">Name of the server that the connection parameters refer to.</param>
        ///<param name="credentials">User name, password and other login information</param>
        ///<exception cref="OcmsFriendlyException">If the credentials are not valid or the server is not recognized as an OCMS server 
        /// an exception will be raised.</exception>
        public string Login(string server, Credentials credentials)
        {
            // The server is stored before the token is fetched, so a failed login still changes
            // it. The credentials argument is only passed on and is not stored in Credentials.
            _server = server;

            string tokenFromSecurityService;
            // When impersonation is set for login requests, the fixed token is used and the login
            // service is not contacted at all.
            if (OcLoginUseImpersonationForRequests)
            {
                tokenFromSecurityService = GetSecurityTokenForWindowsSecurityWithoutCallingObsoleteService();
            }
            else
            {
                tokenFromSecurityService = GetSecurityTokenFromSecurityService(server, credentials);
            }
            // When the login service reports an error code, GetSecurityTokenFromSecurityService
            // throws, so only a valid token is stored here.
            _ocTransferSecurityToken = tokenFromSecurityService;

            return tokenFromSecurityService;
        }

        /// <summary>
        /// Returns a constant token without any network call. Login's impersonation path and the
        /// Windows-authentication path below both use it.
        /// </summary>
        private static string GetSecurityTokenForWindowsSecurityWithoutCallingObsoleteService()
        {
            return "WinDelegation:OUTOFBANDPAYLOAD==";
        }

        /// <summary>
        /// Asks the login web service, at the configured login transport, resource and port, for a
        /// token. For Windows-authentication credentials it returns the constant token instead and
        /// never calls the service. A non-zero error code clears the stored token, records the code
        /// in _errorCode and throws an unauthorized exception built by the friendly-exception
        /// factory.
        /// </summary>
        private string GetSecurityTokenFromSecurityService(string server, Credentials credentials)
        {
            string tokenFromSecurityService;
            var ocLoginService = new Zenleza.OC.Design.Interview.Business.OcAdminSecurity.Security
                                     {
                                         Url = CreateServiceUrl(server, _ocLoginTransport, _ocLoginResource, _ocLoginPort)
                                     };
            int errorCode;
            try
            {
                // errorCode starts at 0 so that the Windows path, which sets no code, passes the
                // check below.
                errorCode = 0;
                tokenFromSecurityService = credentials.UseWindowsAuthentication
                                               ? GetSecurityTokenForWindowsSecurityWithoutCallingObsoleteService()
                                               : ocLoginService.Login(credentials.UserName, credentials.Password, out errorCode);
                if (errorCode != 0)
                {
                    _ocTransferSecurityToken = null;
                    _errorCode = errorCode;
                    throw OcmsFriendlyExceptionFactory.CreateException(new UnauthorizedAccessException(server, errorCode.ToString()));
                }
            }
            catch (WebException webEx)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(webEx);
            }
            catch (UriFormatException uriEx)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(uriEx);
            }
            catch (System.Web.Services.Protocols.SoapException soapEx)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(soapEx);
            }
            catch (XmlException xmlEx)
            {
                throw new InvalidQuestionnaireException(xmlEx);
            }
            catch (InvalidOperationException)
            {
                // An InvalidOperationException from anywhere in the try block is reported as
                // ServerNotFoundException, and the original exception is not attached.
                throw new ServerNotFoundException();
            }

            return tokenFromSecurityService;
        }

        #endregion

        #endregion

        /// <summary>
        /// Fetches the input parameter names offered by a datasource. It uses the transfer location
        /// and credentials of the content environment's default questionnaire store, not the
        /// facade's server fields. That store must be a RuntimeContentStore of OcWsContentLocation;
        /// any other store, or none, throws InvalidCastException. The store's credentials overwrite
        /// Credentials, and later transfer calls on this facade then use them. The binding is a
        /// default BasicHttpBinding without the "TransferSoap" configuration or raised limits, and
        /// no exceptions are translated.
        /// </summary>
        public string[] GetListOfInputParamsFromDataSources(OcRuntimeContentEnvironment contentEnvironment, string datasource, string prefixInput)
        {
            // Get information from OC needed for communication over the web service transfer.
            var defaultQuestionnaireStore = contentEnvironment.GetDefaultContentStore(ContentTypeIds.Questionnaire);

            // Currently just for OC4 server it will be working
            var ocRuntimeStore = defaultQuestionnaireStore as RuntimeContentStore<OcWsContentLocation>;
            if (ocRuntimeStore == null)
            {
                throw new InvalidCastException("Invalid Content environment.");
            }

            var wsContentLocation = ocRuntimeStore.Location.GetTransferServiceLocation();
            var endpoint = wsContentLocation.GetUri();
   
            // Server properties
            Credentials = ocRuntimeStore.Credentials;

            var bind = new BasicHttpBinding();
            var factory = new ChannelFactory<TransferSoapChannel>(bind, new EndpointAddress(endpoint));

            if (Credentials.UseWindowsAuthentication)
            {
                bind.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                bind.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
                if (!Credentials.UseCurrentWindowsUser)
                {
                    factory.Credentials.Windows.ClientCredential = new NetworkCredential(Credentials.UserName, Credentials.Password, Credentials.Domain);
                }
            }
            
            // Create a channel.
            var client = factory.CreateChannel();

            var datasourceRequestBody = new GetListOfInputParamsFromDataSourcesRequestBody(datasource, prefixInput);
            var datasourceResponse = WithoutSynchronizationContext(() => client.GetListOfInputParamsFromDataSources(new GetListOfInputParamsFromDataSourcesRequest(datasourceRequestBody)));
            return datasourceResponse.Body.GetListOfInputParamsFromDataSourcesResult.ToArray();
        }

        private static class XmlUtil
        {
            /// <summary>
            /// Creates an element named childName, appends it as the parent's last child and
            /// returns it. A document parent creates the element itself; any other parent must
            /// already belong to a document.
            /// </summary>
            public static XmlElement AddChildElement(XmlNode parent, string childName)
            {
                // Document doesnt know about owner document
                if (parent is XmlDocument)
                {
                    var newElement = (parent as XmlDocument).CreateElement(childName);
                    parent.AppendChild(newElement);
                    return newElement;
                }

                var el = parent.OwnerDocument.CreateElement(childName);
                parent.AppendChild(el);

                return el;
            }
        }
    }
}
