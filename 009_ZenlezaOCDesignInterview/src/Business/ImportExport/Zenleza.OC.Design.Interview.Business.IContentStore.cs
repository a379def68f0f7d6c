/*
 * Defines a store for content items of one type id. It covers single and batch get and save,
 * filtered and full listing, membership checks, credentials and a location.
 */
using System.Collections.Generic;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Interface.ImportExport;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
	public interface IContentStore
	{
		IContentItem GetItem(ContentId id);

        IEnumerable<IContentItem> GetItems(IEnumerable<ContentId> contentIds);

        /// <summary>
        /// Saves the item to the specified location and returns the identifiers of any embedded contentitems).
        /// </summary>
        IEnumerable<ContentId> SaveItem(IContentItem item);

		/// <summary>
		/// Unlike SaveItem, the batch save returns SaveItemResult entries instead of embedded
		/// content ids.
		/// </summary>
		List<SaveItemResult> SaveItems(ContentTypeId contentTypeId, List<IContentItem> items);

        /// <summary>
        /// The reason is returned through a CannotImportReasonCode out parameter, and that enum
        /// includes a None member.
        /// </summary>
        bool CanSave(IContentItem item, out CannotImportReasonCode reason);

	    IEnumerable<ContentId> GetList(ContentTypeId typeId, string filter);

		IEnumerable<ContentId> GetList(ContentTypeId typeId, string filter, string filterType);

        IEnumerable<ContentId> GetFullList();

		bool Contains(ContentId contentId);

		Credentials Credentials { get; set; }
		ContentTypeId TypeId { get; }

		Business.ImportExport.Locations.ContentLocation GetLocation();
	}
}
