/*
 * Serializable value pairing a data source name with the names of its data items, both held in
 * public, writable fields.
 */
using System;

namespace Zenleza.OC.Shared.Datasource
{
	[Serializable]
	public struct DataSourceAndDataItemsName
	{
		public string[] DataItemNameCollection;
		public string DataSourceName;

		public DataSourceAndDataItemsName(string dataSourceName, string[] dataitemsnamecollection)
		{
			DataSourceName = dataSourceName;
			DataItemNameCollection = dataitemsnamecollection;
		}
	}
}
