/*
 * Defines a named content environment that imports and exports items of one type by ContentId and
 * also serves as a service provider. Import reports success as a bool, and GetList can add a
 * search type filter.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.ImportExport;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
	public interface IContentEnvironment<TItemType> : IServiceProvider
	{
		string Name { get; }

		bool Import(TItemType item, QueryOverrideContentItem queryOverride);

		TItemType Export(ContentId contentId);

		bool Contains(ContentId contentId);
        
        IEnumerable<ContentId> GetList(ContentTypeId typeId, string searchText);

		IEnumerable<ContentId> GetList(ContentTypeId typeId, string searchText, string searchTypeFilter);

		string GetLocation(ContentId resource);
	}
}
