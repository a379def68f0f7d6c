/*
 * Serializable name/value pair; DatasourceFacade returns arrays of these.
 */
using System;

namespace Zenleza.OC.Shared.Datasource
{
	[Serializable]
	public struct DataSourceNameValue
	{
		public string Name {get;set;}

		public string Value { get; set; }
	}
}
