/*
 * Describes a named, typed content item with an id. It returns content ids from Analyze,
 * serializes to and from streams, clones itself, and exposes its root node and embedded items.
 */
using System.Collections.Generic;
using System.IO;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
	/// <summary>
	/// Identifiers a node item
	/// </summary>
	public interface IContentItem
	{
		string Name { get; }

        ContentTypeId TypeId { get; }

		ContentId Id { get; }

		IEnumerable<ContentId> Analyze();

		Stream Serialize();

		void Serialize(Stream stream);

		void Deserialize(Stream data);

		void Deserialize(ContentId id, Stream data);

        IContentItem Clone();

		List<IContentItem> GetEmbeddedContentItems(IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider);
		IRootnode GetRootnode();
	}

}
