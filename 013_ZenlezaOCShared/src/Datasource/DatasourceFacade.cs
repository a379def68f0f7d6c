/*
 * Finds dropdown data sources by name and answers key lookups against them. Each facade builds one
 * StructureMap container from a registry that scans the assemblies in the application's base
 * directory and relative search path for IDynamicDropDownDataSource implementations. Every lookup
 * asks the container for all instances again and takes the first whose DataSourceName matches,
 * ignoring case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StructureMap;
using StructureMap.Configuration.DSL;
namespace Zenleza.OC.Shared.Datasource
{
	public class DatasourceFacade : IDatasourceFacade
	{
		private class DatasourceRegistry : Registry
		{
			public DatasourceRegistry()
			{
				this.Scan(x =>
				{
					var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.RelativeSearchPath);
					x.AssembliesFromPath(path);
					x.AddAllTypesOf<IDynamicDropDownDataSource>();
					x.WithDefaultConventions();
				});
			}
		}

		private readonly Container _container;

		/// <summary>
		/// Returns a new list on each read, so changing that list does not affect the container.
		/// </summary>
		public IList<IDynamicDropDownDataSource> DataSource
		{
			get { return GetRegisteredDataSources().ToList(); }
		}

		public DatasourceFacade()
		{
			_container = new Container(new DatasourceRegistry());
		}

		private IEnumerable<IDynamicDropDownDataSource> GetRegisteredDataSources()
		{
			return _container.GetAllInstances<IDynamicDropDownDataSource>();
		}

		/// <summary>
		/// Throws OCException when no source matches the name; otherwise the key is passed
		/// unchanged to that source's GetItemAttributes.
		/// </summary>
		public IDictionary<string, string> GetValueFromKey(string datasourceName, string keyValue)
		{
			IDynamicDropDownDataSource dataSource = GetRegisteredDataSources().Where(t => string.Compare(t.DataSourceName, datasourceName, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault();

			if (dataSource == null)
			{
				throw new OCException(string.Format("Could not Get value from key for datasource '{0}' because no datasources were found.", datasourceName));
			}

			return dataSource.GetItemAttributes(keyValue);
		}

		/// <summary>
		/// Flattens the attribute dictionary into name/value pairs in the dictionary's enumeration
		/// order; an unknown source name throws, as in GetValueFromKey.
		/// </summary>
		public DataSourceNameValue[] GetDatasourceReturnItemFromKey(string datasourceName, string keyValue)
		{
			IDictionary<string, string> result = GetValueFromKey(datasourceName, keyValue);

			var resultCollection = new List<DataSourceNameValue>();

			foreach (var item in result)
			{
				resultCollection.Add(new DataSourceNameValue { Name = item.Key, Value = item.Value });
			}

			return resultCollection.ToArray();
		}

		/// <summary>
		/// Returns null, without throwing, when no source matches or no display item has the key.
		/// The key comparison here is case-sensitive, unlike the name match.
		/// </summary>
		public string GetDisplayItemText(string datasourceName, string keyValue)
		{
			IDynamicDropDownDataSource dataSource = GetRegisteredDataSources().Where(t => string.Compare(t.DataSourceName, datasourceName, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault();

			if (dataSource == null)
			{
				return null;
			}

			var displayItems = dataSource.GetDisplayItems();
			return displayItems.Where(t => t.Key == keyValue).Select(t => t.DisplayItem).FirstOrDefault();
		}
	}
}
