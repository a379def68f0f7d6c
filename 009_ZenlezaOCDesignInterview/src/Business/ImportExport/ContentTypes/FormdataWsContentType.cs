/*
 * Moves form-data export definitions between the client and an export server administration web
 * service, as the web-service content type for the Formdata type id. Export, Import, GetList and
 * Contains each create their own ExportServerAdminService, point its Url at the location's URI and
 * set authentication from the Credentials, then dispose it when done. Export reads definitions by
 * name and wraps each in a FormdataDefinition carrying the server's name, type, data and
 * questionnaire UID. Import writes one back as create-or-update, and GetList and Contains query
 * names by search text. Export and Import rethrow network, URI and SOAP failures through
 * OcmsFriendlyExceptionFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.ExportServerAdmin;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    internal class FormdataWsContentType : ContentTypeBase<WsContentLocation>
    {
        private readonly Format[] _fileFormats;

        public FormdataWsContentType()
        {
            _fileFormats = ContentTypeFormats.GetFormatsFromContentTypeId(ContentTypeIds.Formdata);
        }

        public override ContentTypeId TypeId
        {
            get { return ContentTypeIds.Formdata; }
        }

        public override Format[] FileFormats
        {
            get { return _fileFormats; }
        }

        public override IContentItem CreateItem()
        {
            return new FormdataDefinition();
        }

        /// <summary>
        /// Always throws: a null rootnode gives ArgumentNullException, and any other rootnode gives
        /// InvalidOperationException, since no conversion from a node tree is offered.
        /// </summary>
        public override IContentItem CreateItem(IRootnode rootnode)
        {
            if (rootnode == null)
            {
                throw new ArgumentNullException("rootnode");
            }

            throw new InvalidOperationException(string.Format("Cannot convert objects of type {0} to {1}", rootnode.GetType().Name, typeof (DataExportDefinition).Name));
        }

        public override IContentItem Export(ContentId contentId, WsContentLocation location, Credentials credentials)
        {
            using (var ws = new ExportServerAdminService())
            {
                ws.Url = location.GetUri();
                // Unlike Import and the first GetList, only UseDefaultCredentials is set here,
                // taken from UseWindowsAuthentication.
                ws.UseDefaultCredentials = credentials.UseWindowsAuthentication;

                try
                {
                    var def = ws.GetDefinition(contentId.Name);
                    var formdataDefinition = new FormdataDefinition(def.Name, def.Type, def.Data, contentId) {QuestionnaireUid = def.QuestionnaireUid};
                    // The caller's ContentId, which was also passed to the new definition, is
                    // given the credentials used for this read.
                    contentId.Credentials = credentials;

                    return formdataDefinition;
                }
                catch (System.Net.WebException e) {throw OcmsFriendlyExceptionFactory.CreateException(e);}
                catch (UriFormatException e) {throw OcmsFriendlyExceptionFactory.CreateException(e);}
                catch (System.Web.Services.Protocols.SoapException e)
                {
                    // A SOAP fault whose message contains this text means the name is absent, and
                    // Export reports that as null instead of an exception; any other SOAP fault is
                    // converted like the network errors.
                    if (e.Message.IndexOf("Could not find Data Export Definition with ID") > -1 )
                    {
                        return null;
                    }
                    throw OcmsFriendlyExceptionFactory.CreateException(e);
                }

            }
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the caller starts enumerating, not even the
        /// web-service call or the credential assignment. The service is disposed when enumeration
        /// ends or the enumerator is disposed, and all names are fetched in one GetDefinitions
        /// call.
        /// </summary>
        public override IEnumerable<IContentItem> Export(IEnumerable<ContentId> contentIds, WsContentLocation location, Credentials credentials)
        {
            using (var ws = new ExportServerAdminService())
            {
                ws.Url = location.GetUri();
                ws.UseDefaultCredentials = credentials.UseWindowsAuthentication;

                IEnumerable<DataExportDefinition> definitions;
                try
                {
                    foreach (var contentId in contentIds)
                    {
                        contentId.Credentials = credentials;
                    }
                    // contentIds is enumerated again below for each returned definition, so it
                    // must be a sequence that can be enumerated repeatedly.
                    definitions = ws.GetDefinitions(contentIds.Select(id => id.Name).ToArray(), true).Cast<DataExportDefinition>();
                }
                catch (System.Net.WebException e) {throw OcmsFriendlyExceptionFactory.CreateException(e);}
                catch (UriFormatException e) {throw OcmsFriendlyExceptionFactory.CreateException(e);}
                catch (System.Web.Services.Protocols.SoapException e) {throw OcmsFriendlyExceptionFactory.CreateException(e);}

                foreach (var def in definitions)
                {
                    var name = def.Name;
                    // Reuses the caller's ContentId whose Name equals the returned name exactly,
                    // case-sensitive. If none matches, a fresh Formdata id is made, and if two
                    // requested ids share the name, SingleOrDefault throws
                    // InvalidOperationException.
                    var contentId = contentIds.Where(id => id.Name == name).SingleOrDefault() ??
                                   new ContentId(def.Name, ContentTypeIds.Formdata);

                    yield return new FormdataDefinition(def.Name, def.Type, def.Data, contentId) {QuestionnaireUid = def.QuestionnaireUid};
                }
            }
        }

        /// <summary>
        /// Works as create-or-update: it reads the existing definition by the item's name,
        /// overwrites its Type, Data and QuestionnaireUid with the item's values, and saves it. The
        /// item must be a FormdataDefinition, or the cast throws InvalidCastException.
        /// </summary>
        public override IEnumerable<ContentId> Import(IContentItem contentItem, WsContentLocation location, Credentials credentials)
        {
            FormdataDefinition formdata = (FormdataDefinition) contentItem;
            using (var ws = new ExportServerAdminService())
            {
                ws.Url = location.GetUri();
                // With Windows authentication, either the current user's identity is used or a
                // NetworkCredential is built from the stored user name, password and domain;
                // without it, no credentials are set.
                if (credentials.UseWindowsAuthentication)
                {
                    if (credentials.UseCurrentWindowsUser)
                    {
                        ws.UseDefaultCredentials = credentials.UseWindowsAuthentication;
                    }
                    else
                    {
                        ws.Credentials = new System.Net.NetworkCredential(credentials.UserName, credentials.Password,credentials.Domain);
                    }
                }
                DataExportDefinition def;
                try
                {
                    def = ws.GetDefinition(contentItem.Name);
                }
                catch (System.Web.Services.Protocols.SoapException)
                {
                    // A SOAP fault on lookup is taken to mean the name does not exist yet, so a
                    // new definition holding only the name is filled in and saved.
                    def = new DataExportDefinition{Name = contentItem.Name};
                }
                def.Type = formdata.Type;
                def.Data = formdata.Data;
                def.QuestionnaireUid = formdata.QuestionnaireUid;
                try
                {
                    ws.Save(def);
                }
                catch (System.Net.WebException e) {throw OcmsFriendlyExceptionFactory.CreateException(e);}
                catch (UriFormatException e) {throw OcmsFriendlyExceptionFactory.CreateException(e);}
                catch (System.Web.Services.Protocols.SoapException e) {throw OcmsFriendlyExceptionFactory.CreateException(e);}

            }
            // Reached only after Save succeeds. An empty list is returned because saving a
            // definition yields no further ids.
            contentItem.Id.Credentials = credentials;
            return new ContentId[] {};
        }

        /// <summary>
        /// Lazy like the batch Export: the service is contacted on first enumeration. Each match
        /// becomes a ContentId whose FriendlyName holds the definition's type and whose Version
        /// holds its questionnaire UID.
        /// </summary>
        public override IEnumerable<ContentId> GetList(WsContentLocation location, string searchString, Credentials credentials)
        {
            using (var ws = new ExportServerAdminService())
            {
                ws.Url = location.GetUri();
                if (credentials.UseWindowsAuthentication)
                {
                    if (credentials.UseCurrentWindowsUser)
                    {
                        ws.UseDefaultCredentials = credentials.UseWindowsAuthentication;
                    }
                    else
                    {
                        ws.Credentials = new System.Net.NetworkCredential(credentials.UserName, credentials.Password,
                                                                          credentials.Domain);
                    }
                }

                var names = ws.GetExportNamesLike(searchString);
                foreach (var name in names)
                {
                    var contentId = new ContentId(name.Name, TypeId);
                    contentId.FriendlyName = name.Type;
                    contentId.Credentials = credentials;
                    contentId.Version = name.QuestionnaireUID;
                    yield return contentId;
                }
            }
        }

        public override IEnumerable<ContentId> GetList(WsContentLocation location, string searchString, Credentials credentials, string searchType)
        {
            using (var ws = new ExportServerAdminService())
            {
                ws.Url = location.GetUri();
                ws.UseDefaultCredentials = credentials.UseWindowsAuthentication;

                // Lists names of exports of type "Report" that match searchString. The resulting
                // ids carry only name and type id, with no credentials, friendly name or version.
                var names = ws.GetNamesWithExportTypeFilter("Report", searchString);

                foreach (var name in names)
                {
                    var contentId = new ContentId(name, TypeId);
                    yield return contentId;
                }
            }
        }

        public override bool Contains(ContentId contentId, WsContentLocation location, Credentials credentials)
        {
            using (var ws = new ExportServerAdminService())
            {
                ws.Url = location.GetUri();
                ws.UseDefaultCredentials = credentials.UseWindowsAuthentication;

                var names = ws.GetExportNamesLike(contentId.Name);
                foreach (var name in names)
                {
                    // Only a whole-name match that ignores case under the invariant culture
                    // counts, e.g. "sales" matches "Sales" but not "Sales2".
                    if (String.Equals(name.Name, contentId.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
