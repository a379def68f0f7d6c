/*
 * Exposes server configurations as a content type reached through a web-service location, handing
 * every transfer to ServerConfigurationProvider. Export and Contains fetch a configuration by name
 * using the location's transport, server name, port and resource. Import writes an OcConfigXml
 * back by server name and item name. Listing is not offered, and no item can be built from a node
 * tree, so CreateItem with a rootnode always throws.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    internal class OcConfigXmlWsContentType : ContentTypeBase<WsContentLocation>
    {
        private readonly Format[] _fileFormats;

        public OcConfigXmlWsContentType()
        {
            _fileFormats = ContentTypeFormats.GetFormatsFromContentTypeId(ContentTypeIds.OcConfigXml);
        }

        public override ContentTypeId TypeId
        {
            get { return ContentTypeIds.OcConfigXml; }
        }

        public override IContentItem CreateItem()
        {
            return new OcConfigXml();
        }

        public override IContentItem CreateItem(IRootnode rootnode)
        {
            if (rootnode == null)
            {
                throw new ArgumentNullException("rootnode");
            }

            throw new InvalidOperationException(string.Format("Cannot convert objects of type {0} to {1}", rootnode.GetType().Name, typeof (OcConfigXml).Name));
        }

        public override Format[] FileFormats
        {
            get { return _fileFormats; }
        }

        public override IContentItem Export(ContentId contentId, WsContentLocation location, Credentials credentials)
        {
            if (contentId == null) throw new ArgumentNullException("contentId");
            if (location == null) throw new ArgumentNullException("location");

            var getConfigXml = ServerConfigurationProvider.GetConfigurationFromServer(contentId.Name , location.Transport, location.ServerName, location.Port, location.Resource, credentials);
            // A missing configuration is reported as ServerConfigurationNotFoundException, naming
            // the configuration and the server, rather than as null.
            if (getConfigXml == null)
            {
                throw new ServerConfigurationNotFoundException(contentId.Name, location.ServerName);
            }
            return new OcConfigXml(contentId, getConfigXml);

        }

        public override IEnumerable<ContentId> Import(IContentItem contentItem, WsContentLocation location, Credentials credentials)
        {
            if (contentItem == null) throw new ArgumentNullException("contentItem");
            if (location == null) throw new ArgumentNullException("location");

            // The item must be an OcConfigXml or the cast throws. Only the location's server name
            // is passed on, and ConfigXml is passed as it stands, even when null.
            var xml = (OcConfigXml) contentItem;
            ServerConfigurationProvider.PutConfigurationToServer(location.ServerName, contentItem.Name, xml.ConfigXml, credentials);
            // Writing a configuration yields no further ids, so the list is empty.
            return new ContentId[]{};
        }
    
        /// <summary>
        /// Server configurations are read by name only; the server offers no list of them.
        /// </summary>
        public override IEnumerable<ContentId> GetList(WsContentLocation location, string searchString, Credentials credentials)
        {
            throw new NotSupportedException();
        }

        public override bool Contains(ContentId contentId, WsContentLocation location, Credentials credentials)
        {
            if (contentId == null)
            {
                throw new ArgumentNullException("contentId");
            }
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }

            // Existence is tested by fetching the whole configuration. A null result means absent
            // and gives false, whereas Export throws in that case.
            var getConfigXml = ServerConfigurationProvider.GetConfigurationFromServer(contentId.Name , location.Transport, location.ServerName, location.Port, location.Resource, credentials);
            return !(getConfigXml == null);
        }
    }
}
