using System;
using System.Collections.Generic;
using System.IO;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Interface.Nodes;


namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    /// <summary>
    /// Base class for content types.
    /// </summary>
    /// <typeparam name="TLocationType"></typeparam>
    public abstract class ContentTypeBase<TLocationType> : IContentType<TLocationType>
        where TLocationType : ContentLocation, new()
    {
        #region IContentType Members

        /// <summary>
        /// Gets the type id.
        /// </summary>
        /// <value>The type id.</value>
        public abstract ContentTypeId TypeId { get; }

        /// <summary>
        /// Creates the item.
        /// </summary>
        /// <returns></returns>
        public abstract IContentItem CreateItem();

        /// <summary>
        /// Creates the item.
        /// </summary>
        /// <returns></returns>
        public abstract IContentItem CreateItem(IRootnode rootnode);

        /// <summary>
        /// Creates the item.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public IContentItem CreateItem(Stream stream)
        {
            // Builds an empty item of this type first, so the stream is read by the concrete
            // item's own Deserialize override.
            IContentItem result = CreateItem();
            result.Deserialize(stream);
            return result;
        }

        /// <summary>
        /// Creates the item.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        public IContentItem CreateItem( ContentId id, Stream stream )
        {
            // The id is handed to the item's Deserialize rather than set here, so the item keeps
            // the id given by the caller.
            IContentItem result = CreateItem();
            result.Deserialize( id, stream );
            return result;
        }


        /// <summary>
        /// Gets the file formats.
        /// </summary>
        /// <value>The file formats.</value>
        public abstract Format[] FileFormats { get; }

        /// <summary>
        /// Gets the default file format.
        /// </summary>
        /// <value>The default file format.</value>
        public Format DefaultFileFormat
        {
            // The first entry of FileFormats is the default; an empty array gives null rather than
            // an index error.
            get { return ( FileFormats.Length == 0 ? null : FileFormats[ 0 ] ); }
        }

        /// <summary>
        /// Exports the specified item.
        /// </summary>
        /// <param name="contentId">The content id.</param>
        /// <param name="location">The location.</param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public abstract IContentItem Export( ContentId contentId, TLocationType location, Credentials credentials );

        /// <summary>
        /// Imports the specified items.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="location">The location.</param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public virtual List<SaveItemResult> Import( List<IContentItem> items, TLocationType location, Credentials credentials )
        {
            #region Defaults

            // Only a null list is rejected; an empty list returns an empty result list, and null
            // entries inside the list are not checked.
            if ( items == null )
            {
                throw new ArgumentNullException( "items", "items is null" );
            }

            #endregion Defaults

            List<SaveItemResult> importedItems = new List<SaveItemResult>();
            // Results come back in the same order as the items, with exactly one result for each
            // item.
            foreach ( IContentItem item in items )
            {
                SaveItemResult saveItemResult = new SaveItemResult( item.Id );
                // A failure on one item is recorded on its result and the loop goes on, so one bad
                // item never stops the rest of the batch.
                try
                {
                    // The ids returned by the single-item Import are dropped here; only success or
                    // failure is kept.
                    Import( item, location, credentials );

                    saveItemResult.Result = true;
                }
                catch ( Exception ex )
                {
                    saveItemResult.Result = false;
                    saveItemResult.Exception = ex;
                }
                importedItems.Add( saveItemResult );
            }

            return importedItems;
        }

        /// <summary>
        /// Imports the specified content item.
        /// </summary>
        /// <param name="contentItem">The content item.</param>
        /// <param name="location">The location.</param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public abstract IEnumerable<ContentId> Import( IContentItem contentItem, TLocationType location, Credentials credentials );

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="location"></param>
        /// <param name="searchString">The search string.</param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public abstract IEnumerable<ContentId> GetList( TLocationType location, string searchString, Credentials credentials );

        /// <summary>
        /// Gets the list of one export type. Content types without export types ignore the type.
        /// </summary>
        public virtual IEnumerable<ContentId> GetList( TLocationType location, string searchString, Credentials credentials, String searchType )
        {
            return GetList( location, searchString, credentials );
        }

        /// <summary>
        /// Determines whether the specified content item can be imported.
        /// </summary>
        /// <param name="contentItem">The content item.</param>
        /// <param name="reason">The reason.</param>
        /// <returns>
        /// 	<c>true</c> if the specified content item can be imported; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool CanImport( IContentItem contentItem, out CannotImportReasonCode reason )
        {
            // Only the type id is compared; an item of the same type is always accepted unless an
            // override adds more checks.
            if ( contentItem.TypeId != this.TypeId )
            {
                reason = CannotImportReasonCode.UnsupportedContentTypeId;
                return false;
            }

            reason = CannotImportReasonCode.None;
            return true;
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
        public abstract bool Contains( ContentId contentId, TLocationType location, Credentials credentials );

        /// <summary>
        /// Exports the specified identifiers.
        /// </summary>
        /// <param name="contentIds">The identifiers.</param>
        /// <param name="location">The location.</param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public virtual IEnumerable<IContentItem> Export( IEnumerable<ContentId> contentIds, TLocationType location, Credentials credentials )
        {
            // Runs lazily: nothing is exported until the caller enumerates, and each id gives
            // exactly one export call, so a missing item can show up as a null entry.
            foreach ( ContentId id in contentIds )
            {
                yield return ( Export( id, location, credentials ) );
            }
        }

        #endregion
    }
}
