/*
 * Moves scripts between the application and a remote script web service. Export fetches one script
 * by name, the two Import overloads upload one script or a batch, and GetList and Contains query
 * the service by name and language. Each private helper, and the batch Import, builds its own
 * Scripts proxy with a URL from CreateServiceUrl and applies the same Windows-authentication
 * choice from the credentials. Web, URI, SOAP and XML failures from the service calls are turned
 * into friendly exception types. No proxy or connection is kept between calls; the only field is
 * the format array fixed at construction. Listing is deferred, so the list call runs only when its
 * results are enumerated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.OcScriptService;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Credentials=Zenleza.OC.Design.Common.Credentials;
using SoapException=System.Web.Services.Protocols.SoapException;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    internal class ScriptWsContentType : ContentTypeBase<WsContentLocation>
    {
        /// <summary>
        /// Looked up once per instance from the Script content type id and returned unchanged by
        /// FileFormats, so every caller of this instance gets the same array.
        /// </summary>
        private readonly Format[] _fileFormats;


        public ScriptWsContentType()
        {
            _fileFormats = ContentTypeFormats.GetFormatsFromContentTypeId(ContentTypeIds.Script);
        }


        #region IContentType Members

        public override ContentTypeId TypeId
        {
            get { return ContentTypeIds.Script; }
        }

        public override Format[] FileFormats
        {
            get { return _fileFormats; }
        }


        /// <summary>
        /// Returns an empty item, unlike Export, which builds one from a script fetched from the
        /// server.
        /// </summary>
        public override IContentItem CreateItem()
        {
            return new ScriptContentItem();
        }

        /// <summary>
        /// Yields null when GetScript reports the script as missing. Only when a script is found
        /// are the credentials written onto the caller's contentId, and that same contentId object
        /// is wrapped by the returned item.
        /// </summary>
        public override IContentItem Export(ContentId contentId,
                                            WsContentLocation location,
                                            Credentials credentials)
        {
            IScript script = GetScript(contentId.Name,
                                       location,
                                       credentials);
            if (script == null)
            {
                return null;
            }
            contentId.Credentials = credentials;
            return new ScriptContentItem(script,
                                         contentId);
        }


        /// <summary>
        /// The cast means any item that is not a ScriptContentItem fails with InvalidCastException
        /// before the server is contacted. Save runs first, so the item's id gets the credentials
        /// only if the upload, and the compile check for CSharp scripts, did not throw.
        /// </summary>
        public override IEnumerable<ContentId> Import(IContentItem contentItem,
                                                      WsContentLocation location,
                                                      Credentials credentials)
        {
            IScript script = ((ScriptContentItem) contentItem).GetScript();
            Save(script,
                 location,
                 credentials);
            contentItem.Id.Credentials = credentials;

            return new ContentId[] {}; // In this content type all data are loaded through the server.
        }
        
        
        /// <summary>
        /// Batch save: every script goes to the server in one PutScripts call, compiled only when
        /// every script's language is "CSharp", and the server's compile results are copied onto the
        /// returned list by position.
        /// </summary>
        public override List<SaveItemResult> Import(List<IContentItem> items, WsContentLocation location,
                                                     Credentials credentials)
        {
            // This proxy setup matches the one in Save, GetScript and GetScriptList: when
            // UseWindowsAuthentication is false, no credentials are set on the proxy at all.
            Scripts service = new Scripts { Url = CreateServiceUrl(location.ServerName, location.Transport, location.Resource, location.Port) };
            if (credentials.UseWindowsAuthentication)
                if (credentials.UseCurrentWindowsUser)
                    service.UseDefaultCredentials = true;
                else
                {
                    // An empty domain is handed to NetworkCredential as null rather than as an
                    // empty string.
                    string domain = string.IsNullOrEmpty(credentials.Domain)
                                        ? null
                                        : credentials.Domain;
                    service.Credentials = new NetworkCredential(credentials.UserName,
                                                          credentials.Password,
                                                          domain);
                }
            // Both arrays are filled in one loop, so index i names the same item in each; the
            // compile results below rely on this pairing to be matched back by position.
            ScriptData[] scripts = new ScriptData[items.Count];
            List<SaveItemResult> result = new List<SaveItemResult>(items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                // The cast throws for any item of another type, and that happens before any server
                // call.
                IScript script = ((ScriptContentItem) items[i]).GetScript();

                // Create script data object to be serialized via the web service.
                scripts[i] = new ScriptData
                       {
                           Name = script.Name, Language = script.Language, Code = script.Content
                       };
                // Each result starts with the item's id only; Result and Message are filled from
                // the server reply below.
                result.Add(new SaveItemResult(items[i].Id));
            }
            // Save the scripts to the server (via web service) and compile them when all are "CSharp".
            bool compile = scripts.All(s => string.Equals(s.Language, "CSharp", StringComparison.OrdinalIgnoreCase));
            // With an empty list, All returns true, so compile is true and an empty array is sent.
            // One "VB" script among ten "CSharp" ones turns compilation off for the whole batch.
            CompileResult[] compileResults = service.PutScripts(scripts, compile);
            // The j-th compile result goes to the j-th item. If the server returns fewer results
            // than items were sent, the remaining items keep the values they were given at
            // construction.
            for(int j = 0; j < compileResults.Length; j++)
            {
                result[j].Result = compileResults[j].Success;
                result[j].Message = compileResults[j].Message;
            }
            return result;
        }
        
        
        
        #endregion

        #region IContentItemList Members

        public override IEnumerable<ContentId> GetList(WsContentLocation location,
                                                       string searchString,
                                                       Credentials credentials)
        {
            ContentTypeId contentTypeId = TypeId;
            // The list call and the projection are both deferred, so connection errors surface
            // when the caller enumerates, not here. Only CSharp scripts are listed, and each
            // resulting ContentId carries the credentials passed to this method.
            return GetScriptList(searchString,
                                 "CSharp",
                                 location,
                                 credentials).
                Select(info => new ContentId(info.Name,
                                             contentTypeId)
                                   {
                                       FriendlyName = info.Text,
                                       Description = info.Description,
                                       Credentials = credentials
                                   });
        }

        /// <summary>
        /// The service filter matches names that contain the search text, so the result is narrowed
        /// to an exact, case-insensitive match. A lookup of "Age" may return "Age" and "AgeGroup",
        /// and only "Age" or "AGE" makes this true. Any forces enumeration, so the service is
        /// called inside this method.
        /// </summary>
        public override bool Contains(ContentId contentId,
                                      WsContentLocation location,
                                      Credentials credentials)
        {
            // Null credentials or a null location are rejected before any proxy is built.
            if (credentials == null)
                throw new ArgumentNullException("credentials");
            if (location == null)
                throw new ArgumentNullException("location");
            return GetScriptList(contentId.Name,
                                 "CSharp",
                                 location,
                                 credentials).
                Any(info => string.Equals(info.Name,
                                          contentId.Name,
                                          StringComparison.InvariantCultureIgnoreCase));
        }

        
        #endregion

        /// <summary>
        /// Conversion from a node tree is not supported for scripts. A null node gives
        /// ArgumentNullException, and any other node gives InvalidOperationException naming the
        /// node's type and ScriptContentItem.
        /// </summary>
        public override IContentItem CreateItem(IRootnode rootnode)
        {
            if (rootnode == null)
                throw new ArgumentNullException("rootnode");
            throw new InvalidOperationException(string.Format("Cannot convert objects of type {0} to {1}",
                                                              rootnode.GetType().Name,
                                                              typeof (ScriptContentItem).Name));
        }

        /// <summary>
        /// Uploads a single script. For CSharp only (compared case-insensitively), it then compiles
        /// the script by name in a second call, and a failed compile is raised as an
        /// UnspecifiedFriendlyException carrying the server's message.
        /// </summary>
        private static void Save(IScript script,
                                 WsContentLocation location,
                                 Credentials credentials)
        {
            Scripts service = new Scripts
                                  {
                                      Url = CreateServiceUrl(location.ServerName,
                                                             location.Transport,
                                                             location.Resource,
                                                             location.Port)
                                  };
            if (credentials.UseWindowsAuthentication)
                if (credentials.UseCurrentWindowsUser)
                    service.UseDefaultCredentials = true;
                else
                {
                    string domain = string.IsNullOrEmpty(credentials.Domain)
                                        ? null
                                        : credentials.Domain;
                    service.Credentials = new NetworkCredential(credentials.UserName,
                                                                credentials.Password,
                                                                domain);
                }
            ScriptData scriptData = new ScriptData
                                        {
                                            Code = script.Content,
                                            Language = script.Language,
                                            Name = script.Name
                                        };
            // Web, URI and SOAP errors go through OcmsFriendlyExceptionFactory, and XML errors
            // become InvalidQuestionnaireException; exceptions of any other type propagate
            // unchanged.
            try
            {
                // Server does not allow compiling of scripts with language different from "CSharp". Setting "compile = false" to avoid exception.
                bool compile = string.Equals(script.Language, "CSharp", StringComparison.OrdinalIgnoreCase);
                service.PutScripts(new[]
                                       {
                                           scriptData
                                       },
                                   compile);
                // After the put, a second call compiles the script by name, using only the name
                // sent in scriptData. A script that does not compile is reported with the server's message.
                if (compile)
                {
                    ScriptIdentifier identifier = new ScriptIdentifier {Name = scriptData.Name};
                    // One identifier is sent, so only the first result is read.
                    CompileResult compileResult = service.Compile(new[] {identifier})[0];
                    if (!compileResult.Success)
                    {
                        // The server message becomes an InvalidOperationException, which is
                        // wrapped as the inner exception of the friendly one.
                        throw new UnspecifiedFriendlyException(new InvalidOperationException(compileResult.Message));
                    }
                }
            }
            catch (WebException e)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(e);
            }
            catch (UriFormatException e)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(e);
            }
            catch (SoapException e)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(e);
            }
            catch (XmlException xmlException)
            {
                throw new InvalidQuestionnaireException(xmlException);
            }
        }

        /// <summary>
        /// Fetches one script by name and has three outcomes. A SOAP error whose message contains
        /// the not-found text yields null. An empty reply throws ScriptNotFoundException. Otherwise
        /// the first returned entry becomes a Script built from its language, code and name. Other
        /// failures are converted as in Save.
        /// </summary>
        private static IScript GetScript(string scriptName,
                                         WsContentLocation location,
                                         Credentials credentials)
        {
            Scripts service = new Scripts
                                  {
                                      Url = CreateServiceUrl(location.ServerName,
                                                             location.Transport,
                                                             location.Resource,
                                                             location.Port)
                                  };
            if (credentials.UseWindowsAuthentication)
                if (credentials.UseCurrentWindowsUser)
                    service.UseDefaultCredentials = true;
                else
                {
                    string domain = string.IsNullOrEmpty(credentials.Domain)
                                        ? null
                                        : credentials.Domain;
                    service.Credentials = new NetworkCredential(credentials.UserName,
                                                                credentials.Password,
                                                                domain);
                }
            ScriptIdentifier identifier = new ScriptIdentifier
                                              {Name = scriptName};
            ScriptData[] scriptData;
            try
            {
                scriptData = service.GetScripts(new ScriptIdentifier[]
                                                    {identifier});
            }
            catch (WebException e)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(e);
            }
            catch (UriFormatException e)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(e);
            }
            catch (SoapException e)
            {
                // The not-found case is recognised only through this case-sensitive substring of
                // the SOAP message; any other wording is converted to a friendly exception
                // instead.
                if (e.Message.IndexOf("Script error - can't find script") > -1)
                {
                    return null;
                }
                throw OcmsFriendlyExceptionFactory.CreateException(e);
            }
            catch (XmlException xmlException)
            {
                throw new InvalidQuestionnaireException(xmlException);
            }

            if (scriptData.Length == 0)
            {
                throw new ScriptNotFoundException(scriptName);
            }

            // Entries after the first are ignored.
            return new Script(scriptData[0].Language,
                              scriptData[0].Code,
                              null,
                              scriptData[0].Name);
        }

        /// <summary>
        /// Because this is an iterator, the proxy is built and GetList is called only on the first
        /// MoveNext, and exceptions are raised at that point. The name filter uses a Contains
        /// match. A language filter with an exact match is added only when language is non-null;
        /// otherwise null is passed in its place. Each returned item becomes a ResourceInfo built
        /// from its name, its language and an empty string.
        /// </summary>
        private static IEnumerable<ResourceInfo> GetScriptList(string searchString,
                                                               string language,
                                                               WsContentLocation location,
                                                               Credentials credentials)
        {
            Scripts scriptService = new Scripts
                                        {
                                            Url = CreateServiceUrl(
                                                location.ServerName,
                                                location.Transport,
                                                location.Resource,
                                                location.Port)
                                        };
            if (credentials.UseWindowsAuthentication)
                if (credentials.UseCurrentWindowsUser)
                    scriptService.UseDefaultCredentials = true;
                else
                {
                    string domain = string.IsNullOrEmpty(credentials.Domain)
                                        ? null
                                        : credentials.Domain;
                    scriptService.Credentials = new NetworkCredential(credentials.UserName,
                                                                      credentials.Password,
                                                                      domain);
                }
            // A Contains match means a search for "Age" also brings back "AgeGroup" and "MyAge";
            // whatever searchString holds is passed through unchanged.
            QueryFilter scriptFilter = new QueryFilter
                                           {
                                               MatchExpression = searchString,
                                               MatchType = QueryFilterMatchType.Contains
                                           };
            QueryFilter languageFilter = null;
            if (language != null)
            {
                languageFilter = new QueryFilter
                                     {
                                         MatchExpression = language,
                                         MatchType = QueryFilterMatchType.EqualTo
                                     };
            }
            ScriptListItem[] scriptList;
            try
            {
                scriptList = scriptService.GetList(scriptFilter,
                                                   null,
                                                   languageFilter,
                                                   false);
            }
            catch (WebException e)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(e);
            }
            catch (UriFormatException e)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(e);
            }
            catch (SoapException e)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(e);
            }
            catch (XmlException xmlException)
            {
                throw new InvalidQuestionnaireException(xmlException);
            }

            foreach (ScriptListItem script in scriptList)
            {
                yield return new ResourceInfo(script.Name,
                                              script.Language,
                                              string.Empty);
            }
        }

        /// <summary>
        /// Builds the pattern transport, "://", server, an optional ":" plus port, then "/" plus
        /// resource. The port is left out only when it is 80, whatever the transport. For example,
        /// port 8080 inserts ":8080" after the server, while "https" with port 443 still inserts
        /// ":443". The format places argument 3 (the port) before argument 2 (the resource).
        /// </summary>
        private static string CreateServiceUrl(string server,
                                               string transport,
                                               string resource,
                                               int port)
        {
            if (port != 80)
                return string.Format("{0}://{1}:{3}/{2}",
                                     transport,
                                     server,
                                     resource,
                                     port);
            return string.Format("{0}://{1}/{2}",
                                 transport,
                                 server,
                                 resource);
        }
    }
}
