/*
 * Looks up entries in a list of named drop-down data sources, selecting one source by name and an
 * entry by key.
 */
namespace Zenleza.OC.Shared.Datasource
{
	#region Using directives.

	using System.Collections;
    using System.Collections.Generic;

	#endregion

	#region Summary
	#endregion
	public interface IDatasourceFacade
	{
		#region Public methods
		/// <summary>
		/// The sources the lookup methods below choose from by name.
		/// </summary>
		IList<IDynamicDropDownDataSource> DataSource { get; }

        IDictionary<string, string> GetValueFromKey(string datasourceName, string keyValue);

		DataSourceNameValue[] GetDatasourceReturnItemFromKey(string datasourceName, string keyValue);

		string GetDisplayItemText(string datasourceName, string keyValue);

		#endregion		
	}
}
