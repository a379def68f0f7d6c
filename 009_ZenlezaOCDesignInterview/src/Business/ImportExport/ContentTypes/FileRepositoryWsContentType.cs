using System.Collections.Generic;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.FileService;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using System;
using System.Web.Services.Protocols;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    /// <summary>
    /// Allows for stream of files to and from a WS location that has the Web service Fileservice.asmx.
    /// </summary>
    class FileRepositoryWsContentType : ContentTypeBase<WsContentLocation>
    {
        #region IContentType Members

        /// <summary>
        /// Gets the type id.
        /// </summary>
        /// <value>The type id.</value>
        public override ContentTypeId TypeId
        {
            // Items of this type and the formats below share this one type id.
            get { return ContentTypeIds.FileRepositoryFile; }
        }

        /// <summary>
        /// Creates the item.
        /// </summary>
        /// <returns></returns>
        public override IContentItem CreateItem()
        {
            return new FileRepositoryContentItem();
        }

        /// <summary>
        /// Creates the item.
        /// </summary>
        /// <returns></returns>
        public override IContentItem CreateItem(Interface.Nodes.IRootnode rootnode)
        {
            // Repository files are raw bytes with no questionnaire tree, so they cannot be built
            // from a root node.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Gets the file formats.
        /// </summary>
        /// <value>The file formats.</value>
        public override Format[] FileFormats
        {
            get { return ContentTypeFormats.GetFormatsFromContentTypeId(ContentTypeIds.FileRepositoryFile); }
        }

        /// <summary>
        /// Exports the specified item.
        /// </summary>
        /// <param name="contentId"></param>
        /// <param name="location">The location.</param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public override IContentItem Export(ContentId contentId, WsContentLocation location, Credentials credentials)
        {
            // Each call builds its own proxy aimed at the location's URI; the credentials argument
            // is not passed on to the service.
            FileService.FileService fileService = new FileService.FileService { Url = location.GetUri() };

            try
            {
                byte[] data = fileService.Download(contentId.Name);
                return new FileRepositoryContentItem(contentId, data);
            }
            catch(SoapException ex)
            {
                // The service reports a missing file only through the SOAP fault text, so a
                // missing file gives null while any other fault is rethrown.
                if (ex.Message.IndexOf("Could not find file") > -1)
                    return null;

                throw;
            }

        }

        /// <summary>
        /// Imports the specified content item.
        /// </summary>
        /// <param name="contentItem">The content item.</param>
        /// <param name="location">The location.</param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public override IEnumerable<ContentId> Import(IContentItem contentItem, WsContentLocation location, Credentials credentials)
        {
            // The cast throws InvalidCastException for any other item type; within the batch
            // Import this becomes a failed result for that item.
            FileRepositoryContentItem fileRepositoryContentItem = (FileRepositoryContentItem)contentItem;

            FileService.FileService fileService = new FileService.FileService { Url = location.GetUri() };
            fileService.Upload(contentItem.Name, fileRepositoryContentItem.GetFileData());

            // An upload yields no further content ids, so an empty array is returned.
            return new ContentId[0];
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="location"></param>
        /// <param name="searchString">The search string.</param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public override IEnumerable<ContentId> GetList( WsContentLocation location, string searchString, Credentials credentials )
        {
            FileService.FileService fileService = new FileService.FileService();
            fileService.Url = location.GetUri();

            // The search always starts at the root "/" and covers all subdirectories.
            FileProperties[] FileProp = fileService.FileSearch( "/", searchString, SearchOption.AllDirectories );

            foreach ( FileProperties prop in FileProp )
            {
                // The full path is the id name, so it can go straight back to Download or Exists;
                // the short name is only used for display.
                ContentId id = new ContentId( prop.FullName, ContentTypeIds.FileRepositoryFile );
                id.FriendlyName = prop.Name;
                // The last write time is shown as text in the current culture, so the result
                // depends on the machine's culture settings.
                id.Description = prop.LastWriteTime.ToString();

                yield return id;
            }
        }

        /// <summary>
        /// The search-type overload is not supported for this location.
        /// </summary>
        public override IEnumerable<ContentId> GetList( WsContentLocation location, string searchString, Credentials credentials, String searchType )
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines whether the specified content id exists in the specified location.
        /// </summary>
        /// <param name="contentId">The content id.</param>
        /// <param name="location">The location.</param>
        /// <param name="credentials"></param>
        /// <returns>
        /// 	<c>true</c> if the specified content id exists; otherwise, <c>false</c>.
        /// </returns>
        public override bool Contains(ContentId contentId, WsContentLocation location, Credentials credentials)
        {
            FileService.FileService fileService = new FileService.FileService { Url = location.GetUri() };

            return fileService.Exists( contentId.Name );
        }

        #endregion
    }
}
