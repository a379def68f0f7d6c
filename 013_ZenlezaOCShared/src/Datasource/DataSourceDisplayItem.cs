/*
 * Serializable value pairing a lookup key with its display text. Because it is a struct, setting a
 * property changes only that copy.
 */
using System;

namespace Zenleza.OC.Shared.Datasource
{
	[Serializable]
	public struct DataSourceDisplayItem
	{
		private string _key;
		private string _displayItem;

		public DataSourceDisplayItem(string key, string displayItem)
		{
			_key = key;
			_displayItem = displayItem;
		}

		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}

		public string DisplayItem
		{
			get { return _displayItem; }
			set { _displayItem = value; }
		}
	}
}
