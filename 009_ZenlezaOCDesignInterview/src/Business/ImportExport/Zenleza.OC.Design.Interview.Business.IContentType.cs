/*
 * Describes a content type: its id, how items are created from a stream or a root node, and its
 * file formats. The generic form adds export, import, listing and membership checks against a
 * location of type TLocationType, and every one of those calls also takes credentials.
 */
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using System.Collections.Generic;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
	public interface IContentType
	{
		ContentTypeId TypeId { get; }

		IContentItem CreateItem(System.IO.Stream stream);

		IContentItem CreateItem(ContentId id, System.IO.Stream stream);

        IContentItem CreateItem(IRootnode rootnode);

        Format[] FileFormats { get; }

        Format DefaultFileFormat { get; }
    }

    /// <summary>
    /// The constraints require the location type to derive from ContentLocation and to have a
    /// public parameterless constructor.
    /// </summary>
    public interface IContentType<TLocationType> : IContentType where TLocationType: Business.ImportExport.Locations.ContentLocation, new()
    {
        IContentItem Export(ContentId contentId, TLocationType location, Credentials credentials);

        IEnumerable<IContentItem> Export(IEnumerable<ContentId> contentIds, TLocationType location, Credentials credentials);

        IEnumerable<ContentId> Import(IContentItem contentItem, TLocationType location, Credentials credentials);

        List<SaveItemResult> Import(List<IContentItem> items, TLocationType location, Credentials credentials);

        /// <summary>
        /// This is the only generic member that takes no location or credentials, and its reason
        /// comes back through the out parameter.
        /// </summary>
        bool CanImport(IContentItem contentItem, out CannotImportReasonCode reason);

	    bool Contains(ContentId contentId, TLocationType location, Credentials credentials);

		IEnumerable<ContentId> GetList(TLocationType location, string searchString, Credentials credentials);

		IEnumerable<ContentId> GetList(TLocationType location, string searchString, Credentials credentials, string searchType);
    }

}
