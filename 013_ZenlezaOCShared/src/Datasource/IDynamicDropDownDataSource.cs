/*
 * Describes a named drop-down data source that returns display items, with or without parameters,
 * and exposes per-item attributes by key.
 */
namespace Zenleza.OC.Shared.Datasource
{
#region Using directives.

using System.Collections;
using System.Collections.Generic;
	#endregion

	#region Summary
	#endregion
	public interface IDynamicDropDownDataSource
	{
		#region Public methods

		DataSourceDisplayItem[] GetDisplayItems();

		/// <summary>
		/// Parameter names can be listed with GetInputParameterNames before the dictionary is
		/// built.
		/// </summary>
		DataSourceDisplayItem[] GetDisplayItems(IDictionary<string, string> parameter);

		#endregion

		#region Public properties

		string DataSourceName { get; set; }

		#endregion	

        #region Public Funtions
		IEnumerable<string> GetAttributeNames();

        /// <summary>
        /// Attribute names for the keys of this dictionary can be listed with GetAttributeNames.
        /// </summary>
        IDictionary<string, string> GetItemAttributes(string key);

		IEnumerable<string> GetInputParameterNames();
        #endregion
	}
}
