/*
 * Exposes InfoPath form templates held in SharePoint as a content type that can be listed and
 * exported but not imported. GetList and Contains get template URLs from SharepointFacade on every
 * call. Export builds a download URL from the location's base URI and the content id's name,
 * fetches it with WebClient, and passes the response stream to InfoPathContentItem.Deserialize.
 * Import throws, and CanImport returns false on both of its paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    public class InfoPathWsContentType : ContentTypeBase<InfoPathWsContentLocation>
    {
        private readonly Format[] _fileFormats;

        public InfoPathWsContentType()
        {
            // The formats are looked up once per instance from the InfoPath type id and reused by
            // FileFormats.
            _fileFormats = ContentTypeFormats.GetFormatsFromContentTypeId(ContentTypeIds.InfoPath);
        }

        public override ContentTypeId TypeId
        {
            get { return ContentTypeIds.InfoPath; }
        }

        public override Format[] FileFormats
        {
            get { return _fileFormats; }
        }

        public override IContentItem CreateItem()
        {
            return new InfoPathContentItem();
        }

        /// <summary>
        /// Converting a root node is not supported: a null argument gives ArgumentNullException and
        /// any other value gives InvalidOperationException.
        /// </summary>
        public override IContentItem CreateItem(IRootnode rootnode)
        {
            if (rootnode == null)
            {
                throw new ArgumentNullException("rootnode");
            }

            throw new InvalidOperationException(string.Format("Cannot convert objects of type {0} to {1}",
                                                              rootnode.GetType().Name,
                                                              typeof (InfoPathContentItem).Name));
        }

        public override IContentItem Export(ContentId contentId, InfoPathWsContentLocation location, Credentials credentials)
        {
            if (contentId == null)
            {
                throw new ArgumentNullException("contentId");
            }

            if (location == null)
            {
                throw new ArgumentNullException("location");
            }

            // The credentials are stored on the caller's content id object before the item is
            // built from it.
            contentId.Credentials = credentials;
            var contentItem = new InfoPathContentItem(contentId);

            var uriBuilder = new StringBuilder();

            uriBuilder.Append(location.BaseUri);

            // Joins the two parts with exactly one slash. For example, base "root/" with name
            // "lib/Forms/template.xsn" gives "root/lib/Forms/template.xsn", and a name that
            // already starts with "/" is appended as it is.
            if (uriBuilder[uriBuilder.Length-1] == '/')
            {
                uriBuilder.Remove(uriBuilder.Length-1, 1);
            }

            if (!contentId.Name.StartsWith("/"))
            {
                uriBuilder.Append('/');
            }

            uriBuilder.Append(contentId.Name);

            string uri = uriBuilder.ToString();

            using (var client = new WebClient())
            {
            Stream stream;

            try
            {
                TracingServices.ImportExport.TraceInformation("Getting InfoPath form from url: {0}", uri);
                client.Credentials = new NetworkCredential(credentials.UserName, credentials.Password);
                // The "?noredirect=true" query is added only to the request; the URL stored on the
                // item has no query.
                stream = client.OpenRead(uri + "?noredirect=true");
            }
            catch (WebException ex)
            {
                // Web, URL-format and SOAP errors are wrapped by the friendly-exception factory,
                // while any other exception propagates unchanged.
                throw OcmsFriendlyExceptionFactory.CreateException(ex);
            }
            catch (UriFormatException ex)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(ex);
            }
            catch (SoapException ex)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(ex);
            }
                
            // The response stream is disposed once the item has read it, and this happens while
            // the WebClient is still in scope.
            using (stream)
            {
                contentItem.Deserialize(stream);
            }
            }

            contentItem.InfoPathTemplateUrl = uri;

            return contentItem;
        }

        public override IEnumerable<ContentId> Import(IContentItem contentItem, InfoPathWsContentLocation location, Credentials credentials)
        {
            throw new InvalidOperationException("Cannot publish InfoPath templates");
        }

        public override bool CanImport(IContentItem contentItem, out CannotImportReasonCode reason)
        {
            // When the base class accepts the item, the reason is replaced with
            // ImportNotSupportedByOcms. Otherwise the base class's reason is kept, and in both
            // cases the method returns false.
            if (base.CanImport(contentItem, out reason))
            {
                reason = CannotImportReasonCode.ImportNotSupportedByOcms;
                return false;
            }
            return false;
        }

        public override IEnumerable<ContentId> GetList(InfoPathWsContentLocation infoPathContentLocation, string searchString, Credentials credentials)
        {


            // Because this is an iterator, the SharePoint calls happen only when enumeration
            // starts, and they run again on each new enumeration.
            List<string> infoPathTemplateUrlCollectionFromSharePoint = SharepointFacade.GetInfoPathTemplateUrlCollectionFromSharePoint(infoPathContentLocation, credentials);
            

            // An empty search string returns every template URL, while a non-empty one filters the
            // URLs below.
            if (searchString.Equals(string.Empty))
            {
                foreach (var infoPathTemplateUrl in infoPathTemplateUrlCollectionFromSharePoint)
                {
                    ContentId contentId = new ContentId(infoPathTemplateUrl, ContentTypeIds.InfoPath);

                    // The friendly name is the path segment just before the "/Forms/template.xsn"
                    // suffix; for example ".../hr/Expenses/Forms/template.xsn" gives "Expenses".
                    // The match is case-sensitive, so any other casing falls back to the full URL.
                    Match match = System.Text.RegularExpressions.Regex.Match(infoPathTemplateUrl, ".*/(?<docLibName>[^/]+)/Forms/template.xsn");
                    if(match.Success)
                    {
                        contentId.FriendlyName = match.Groups["docLibName"].Value;
                    }
                    else
                    {
                        contentId.FriendlyName = infoPathTemplateUrl;
                    }
                    yield return contentId;
                }
            }
            else
            {
                foreach (var infoPathTemplateUrl in infoPathTemplateUrlCollectionFromSharePoint)
                {
                    // Case-insensitive substring match against the whole URL, not only against the
                    // friendly name.
                    if (infoPathTemplateUrl.ToLower().Contains(searchString.ToLower()))
                    {
                        ContentId contentId = new ContentId(infoPathTemplateUrl, ContentTypeIds.InfoPath);

                        Match match = System.Text.RegularExpressions.Regex.Match(infoPathTemplateUrl, ".*/(?<docLibName>[^/]+)/Forms/template.xsn");
                        if (match.Success)
                        {
                            contentId.FriendlyName = match.Groups["docLibName"].Value;
                        }
                        else
                        {
                            contentId.FriendlyName = infoPathTemplateUrl;
                        }
                        yield return contentId;
                    }
                }
            }
        }

        /// <summary>
        /// The overload that takes a search type is not supported for this content type.
        /// </summary>
        public override IEnumerable<ContentId> GetList(InfoPathWsContentLocation infoPathContentLocation, string searchString, Credentials credentials, string searchType)
        {
            throw new NotSupportedException();
        }

        public override bool Contains(ContentId contentId, InfoPathWsContentLocation infoPathContentLocation, Credentials credentials)
        {
            List<string> infoPathTemplateUrlCollectionFromSharePoint =
                SharepointFacade.GetInfoPathTemplateUrlCollectionFromSharePoint(infoPathContentLocation, credentials);

            foreach (string infoPathTemplateUrl in infoPathTemplateUrlCollectionFromSharePoint)
            {
                // Exact, case-sensitive comparison of the id's name with each URL from a new
                // SharePoint query.
                if(contentId.Name == infoPathTemplateUrl)
                    return true;
            }
            return false;
        }
    }
}
