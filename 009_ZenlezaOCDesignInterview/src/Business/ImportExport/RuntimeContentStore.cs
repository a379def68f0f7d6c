using System;
using System.Collections.Generic;
using System.Data;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Interface.ImportExport.Stores;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    /// <summary>
    /// This class handles the exporting and importing of <see cref="RuntimeContentItem{TContent}"/>.
    /// </summary>
    /// <typeparam name="TContentLocation"></typeparam>
    [Serializable()]
    public class RuntimeContentStore<TContentLocation> : IRuntimeContentStore, IContentStore where TContentLocation : ContentLocation, new()
    {
        private readonly string _contentTypeIdName;
        private TContentLocation _location;
        private Credentials _credentials;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeContentStore{TContentLocation}"/> class.
        /// </summary>
        /// <param name="contentType">Type of the content.</param>
        /// <param name="location">The location.</param>
        /// <param name="credentials">The credentials.</param>
        public RuntimeContentStore(ContentTypeId contentType, TContentLocation location, Credentials credentials)
        {
            // All three arguments are required here. The Location and Credentials setters below
            // have no such check and can later set them back to null.
            if (contentType == null)
                throw new ArgumentNullException("contentType");
            if (location == null)
                throw new ArgumentNullException("location");
            if (credentials == null)
                throw new ArgumentNullException("credentials");
            
            // Only the type name is kept. Each call rebuilds the type id from it with
            // CreateContentTypeId, so the store holds no ContentTypeId instance of its own.
            _contentTypeIdName = contentType.ContentTypeName;

            _location = location;
            _credentials = credentials;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public IContentItem GetItem(ContentId id)
        {
            ContentTypeId contentTypeId = ContentTypeId.CreateContentTypeId(_contentTypeIdName);
            // Determine the type
            IContentType<TContentLocation> contentType = (IContentType<TContentLocation>)ContentTypeFacade.GetContentType(contentTypeId);
            // The trace comes after the type lookup, so a failed lookup or cast throws before
            // anything is logged.
            TracingServices.ImportExport.TraceInformation("Getting {2}: {0} from {1}", id.Name, _location.GetServerName(), _contentTypeIdName);
            return contentType.Export(id, _location, _credentials);
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <param name="contentIds">The content ids.</param>
        /// <returns></returns>
        public IEnumerable<IContentItem> GetItems(IEnumerable<ContentId> contentIds)
        {
            ContentTypeId contentTypeId = ContentTypeId.CreateContentTypeId(_contentTypeIdName);
            // Determine the type
            IContentType<TContentLocation> contentType = (IContentType<TContentLocation>)ContentTypeFacade.GetContentType(contentTypeId);
            return contentType.Export(contentIds, _location, _credentials);
        }

        /// <summary>
        /// Saves the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public IEnumerable<ContentId> SaveItem(IContentItem item)
        {
            ContentTypeId contentTypeId = ContentTypeId.CreateContentTypeId(_contentTypeIdName);
            // Determine the type
            IContentType<TContentLocation> contentType = (IContentType<TContentLocation>)ContentTypeFacade.GetContentType(contentTypeId);
            TracingServices.ImportExport.TraceInformation("Saving {2}: {0} to {1}", item.Name, _location.GetServerName(), _contentTypeIdName);

            return contentType.Import(item, _location, _credentials);
        }

        /// <summary>
        /// Saves a list of items to the store
        /// </summary>
        /// <param name="contentTypeId">The type that all items in the list should be.</param>
        /// <param name="items">The list of items</param>
        /// <returns>A list of results - a result for each of the imported items.</returns>
        public List<SaveItemResult> SaveItems(ContentTypeId contentTypeId, List<IContentItem> items)
        {
            if (contentTypeId == null)
                throw new ArgumentNullException("contentTypeId", "contentTypId is null");
            if (items == null)
                throw new ArgumentNullException("items", "items is null");

            foreach (IContentItem item in items)
            {
                // A null entry stops the batch here, before the type lookup or the import, so
                // nothing is saved.
                if (item == null)
                {
                    throw new NullReferenceException("An item was null in the items list");
                }
                // Every item is checked before anything is imported, so a single wrong-typed item
                // rejects the whole batch and none of it reaches the server.
                if (item.TypeId != contentTypeId)
                {
                    throw new ConstraintException("Item '" + item.Id + "' was type " + item.TypeId + " but type " + contentTypeId + " was exptected");
                }
            }

            // The lookup uses the type id passed in, not the one this store was built with. The
            // check above only ties the items to that argument, so a batch of another type still
            // reaches the import.
            IContentType<TContentLocation> contentType = (IContentType <TContentLocation>)ContentTypeFacade.GetContentType(contentTypeId);
            if (contentType == null)
            {
                throw new NullReferenceException("contentType is null");
            }


            // The list object itself is passed as the first format argument, so the trace shows
            // its type name rather than the item names.
            TracingServices.ImportExport.TraceInformation("Saving {2}: {0} to {1}", items, _location.GetServerName(), _contentTypeIdName);

            return contentType.Import(items, _location, _credentials);
        }

        /// <summary>
        /// Determines whether this instance can save the specified content item.
        /// </summary>
        /// <param name="item">The content item.</param>
        /// <param name="reason">Gives the reason why the item cannot be imported</param>
        /// <returns>
        ///   <c>true</c> if this instance can save the specified content item; otherwise, <c>false</c>.
        /// </returns>
        public bool CanSave(IContentItem item, out CannotImportReasonCode reason)
        {
            ContentTypeId contentTypeId = ContentTypeId.CreateContentTypeId(_contentTypeIdName);
            // Determine the type
            IContentType<TContentLocation> contentType = (IContentType<TContentLocation>)ContentTypeFacade.GetContentType(contentTypeId);
            // No type check happens here, and reason gets its value from CanImport. The item is
            // not sent to the server.
            return contentType.CanImport(item, out reason);
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <param name="typeId">The type id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public IEnumerable<ContentId> GetList(ContentTypeId typeId, string filter)
        {
            // Any other type id yields an empty sequence rather than an error. Because this is an
            // iterator, the type check and the lookup only run when the caller first enumerates
            // the result, not at the call itself.
            if (typeId == ContentTypeId.CreateContentTypeId(_contentTypeIdName))
            {
                IContentType<TContentLocation> contentType = (IContentType<TContentLocation>)ContentTypeFacade.GetContentType(ContentTypeId.CreateContentTypeId(_contentTypeIdName));
                IEnumerable<ContentId> contents = contentType.GetList(_location, filter, _credentials);
                foreach (ContentId content in contents)
                {
                    yield return content;
                }
            }
        }

        /// <summary>
        /// Lists every item of this store's own content type at the current location.
        /// </summary>
        public IEnumerable<ContentId> GetFullList()
        {
            IContentType<TContentLocation> contentType = (IContentType<TContentLocation>)ContentTypeFacade.GetContentType(ContentTypeId.CreateContentTypeId(_contentTypeIdName));
            // A null filter is passed to mean no filtering. Unlike GetList, this has no type check
            // and runs as soon as it is called.
            return contentType.GetList(_location, null, _credentials);
        }

        /// <summary>
        /// Determines whether the specified content id contains content.
        /// </summary>
        /// <param name="contentId">The content id.</param>
        /// <returns>
        /// 	<c>true</c> if the specified content id contains content; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(ContentId contentId)
        {
            // contentId is needed both for the trace message and for the lookup on the server.
            if (contentId==null)
                throw new ArgumentNullException("contentId");
            IContentType<TContentLocation> contentType = (IContentType<TContentLocation>)ContentTypeFacade.GetContentType(ContentTypeId.CreateContentTypeId(_contentTypeIdName));
            TracingServices.ImportExport.TraceInformation("Checking whether the {2} {0} exists on {1}.", contentId.Name, _location.GetServerName(), _contentTypeIdName);
            return contentType.Contains(contentId, _location, _credentials);
        }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        public TContentLocation Location
        {
            get { return _location; }
            // Later calls use the new location, since every method reads the field at call time.
            set { _location = value; }
        }

        /// <summary>
        /// Gets or sets the credentials.
        /// </summary>
        /// <value>The credentials.</value>
        public Credentials Credentials
        {
            get { return _credentials; }
            // Later calls use the new credentials, since every method reads the field at call
            // time.
            set { _credentials = value; }
        }

        /// <summary>
        /// Gets the type id.
        /// </summary>
        /// <value>The type id.</value>
        public ContentTypeId TypeId
        {
            get
            {
                // A new id is created on every read, built from the name taken at construction.
                return ContentTypeId.CreateContentTypeId(_contentTypeIdName);
            }
        }


        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <returns></returns>
        public ContentLocation GetLocation()
        {
            // Returns the current value of the settable Location property, typed as the base
            // ContentLocation.
            return Location;
        }


        
        public IEnumerable<ContentId> GetList(ContentTypeId typeId, string filter, string filterType)
        {
            // As in the two-argument overload, a mismatched type id yields nothing, and nothing
            // runs until the sequence is enumerated.
            if (typeId == ContentTypeId.CreateContentTypeId(_contentTypeIdName))
            {
                IContentType<TContentLocation> contentType = (IContentType<TContentLocation>)ContentTypeFacade.GetContentType(ContentTypeId.CreateContentTypeId(_contentTypeIdName));
                IEnumerable<ContentId> contents = contentType.GetList(_location, filter, _credentials, filterType);
                foreach (ContentId content in contents)
                {
                    yield return content;
                }
            }
        }
    }
}
