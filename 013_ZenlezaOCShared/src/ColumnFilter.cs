/*
 * A serializable pairing of a column name with a QueryFilter. The parameterless constructor leaves
 * both null, and either one can be reassigned later.
 */
using System;

namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Summary description for ColumnFilter.
	/// </summary>
	[Serializable]
	public class ColumnFilter
	{
		private string columnName;
		private QueryFilter filter;

		public ColumnFilter() : this(null, null)
		{
		}

		public ColumnFilter(string columnName, QueryFilter filter)
		{
			this.columnName = columnName;
			this.filter = filter;
		}

		public string ColumnName
		{
			get { return this.columnName; }
			set { this.columnName = value; }
		}

		public QueryFilter Filter
		{
			get { return this.filter; }
			set { this.filter = value; }
		}
	}
}
