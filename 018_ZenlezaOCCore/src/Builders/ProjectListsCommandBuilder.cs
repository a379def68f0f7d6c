/*
 * Builds and runs one SQL query that lists projects with chosen Project columns and chosen project
 * variables, and turns the result into a DataTable with one row per project. The constructor
 * checks the names for duplicates and builds the command at once: CreateCommand joins the column
 * list, an optional project ID list, parameterized filters, an optional query statement and an
 * ORDER BY on ProjectId. The left join returns one row per variable of a project, so GetData
 * merges consecutive rows with the same ProjectId into a single DataRow. Dispose releases the
 * command, and the reader closes the connection when it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.ProjectSearcher;

namespace Zenleza.OC.Core.Builders
{
	internal sealed class ProjectListsCommandBuilder :  IDisposable
	{
		/// <summary>
		/// Always selected and always ordered on, because GetData groups rows by this column.
		/// </summary>
		private const string PrjProjectIdColumnName = "ProjectId";

		private static void ThrowDuplicateNameException(string s)
		{
			throw new InvalidOperationException(string.Format("The column {0} is specified more than once, which is not allowed.", s.ToUpper()));
		}

		private const string PvVariableNameColumnName = "VariableName";
		private const string PvVariableValueColumnName = "VariableValue";

		/// <summary>
		/// {0} is the column list, {1} is empty, " WHERE" or " WHERE (p.ProjectID IN (...))", {2}
		/// is empty or the other conditions with a leading " AND " or space, and {3} is the ORDER
		/// BY.
		/// </summary>
		private const string QueryTemplate = "SELECT {0} FROM Project AS p Left JOIN ProjectVariables AS pv " +
			"ON p.ProjectID = pv.ProjectId{1}{2} {3}";

		private readonly IDbCommand _cmd;
		private readonly string[] _columnNames;
		/// <summary>
		/// Used only as a set; values stay null. The comparer makes "Name" and "NAME" count as the
		/// same column.
		/// </summary>
		private readonly Dictionary<string, object> _columnNameDic = new Dictionary<string, object>(CaseInsensitiveEqualityComparer.Default);
		private readonly IDbConnection _con;
		private readonly ColumnFilter[] _filters;
		private readonly string _projectIdList;
		private readonly string[] _projectVariableNames;
		private readonly QueryStatement _queryStatement;
		/// <summary>
		/// Filters whose ColumnName is in this set are treated as project variables rather than
		/// Project columns.
		/// </summary>
		private readonly Dictionary<string, object> _pvNameDic = new Dictionary<string, object>(CaseInsensitiveEqualityComparer.Default);
		private bool _isDisposed = false;

		/// <summary>
		/// The IDs are joined into a comma list, for example {3, 17} gives "3,17"; null or empty
		/// gives null, which means no ID restriction.
		/// </summary>
		public ProjectListsCommandBuilder(long[] projectIds, string[] columnNames, string[] projectVariableNames, ColumnFilter[] filters, IDbConnection connection)
			: this(CreateProjectIdList(projectIds), columnNames, projectVariableNames, filters, connection)
		{
		}

		public ProjectListsCommandBuilder(string projectIdList, string[] columnNames, string[] projectVariableNames, ColumnFilter[] filters, QueryStatement queryStatement, IDbConnection connection)
		{
			_projectIdList = projectIdList;
			_columnNames = columnNames;
			_projectVariableNames = projectVariableNames;
			_filters = filters;
			_queryStatement = queryStatement;

			if (columnNames != null)
			{
				foreach (var s in columnNames)
				{
					// A repeated name in any letter case throws before the command is built.
					if (_columnNameDic.ContainsKey(s))
						ThrowDuplicateNameException(s);
					_columnNameDic.Add(s, null);
				}
			}

			if (projectVariableNames != null)
			{
				foreach (var s in projectVariableNames)
				{
					// A variable name may repeat neither a column name nor another variable name.
					if (_columnNameDic.ContainsKey(s) || _pvNameDic.ContainsKey(s))
						ThrowDuplicateNameException(s);
					_pvNameDic.Add(s, null);
				}
			}

			_con = connection;
			// Parameters are added to the command here, once; GetData only executes it.
			_cmd = CreateCommand();
		}

		public ProjectListsCommandBuilder(string projectIdList, string[] columnNames, string[] projectVariableNames, ColumnFilter[] filters, IDbConnection connection)
			: this(projectIdList, columnNames, projectVariableNames, filters, null, connection)
		{
		}

		public DataTable GetData()
		{
			var resultTable = BuildDataTable(_columnNames, _projectVariableNames);

			// With neither column nor variable names there are no columns, and no query is run.
			if (resultTable.Columns.Count < 1) return resultTable;
			using (var reader = CreateReader())
			{
				long currentProjectId = -1;
				DataRow currentRow = null;
				// CreateColumns always selects ProjectId, either added by itself or as one of the
				// requested columns.
				var pidOrdinal =
					reader.GetOrdinal(PrjProjectIdColumnName);
				var pvNameOrdinal = -1;
				// The variable columns are selected whenever variable names are given.
				if (_projectVariableNames != null)
					pvNameOrdinal = reader.GetOrdinal(PvVariableNameColumnName);
				var pvValueOrdinal = -1;
				if (_projectVariableNames != null)
					pvValueOrdinal = reader.GetOrdinal(PvVariableValueColumnName);
				var fieldCount = reader.FieldCount;
				while (reader.Read())
				{
					//If this is the first row or we're on a different project.
					if (((long)reader.GetValue(pidOrdinal)).CompareTo(currentProjectId) != 0)
					{
						currentRow = resultTable.NewRow();
						for (var i = 0; i != fieldCount; i++)
						{
							var name = reader.GetName(i);
							if (name == PvVariableNameColumnName || name == PvVariableValueColumnName) continue; //We deal with PVs later.
							// ProjectId is selected even when it was not requested, and it is
							// skipped here because the table has no column for it.
							if (!resultTable.Columns.Contains(name)) continue; //It's an extra.  Don't add to table.
							currentRow[name] = reader.GetValue(i);
						}
						currentProjectId = (long)reader.GetValue(pidOrdinal);
						resultTable.Rows.Add(currentRow);
					}

					// A project with no variables has a null VariableName from the left join. The
					// join returns all variables of a project, so names that were not requested
					// fail the Contains check and are dropped.
					if (pvNameOrdinal != -1 && !Convert.IsDBNull(reader[pvNameOrdinal]))
					{
						var varName = reader.GetString(pvNameOrdinal);
						if (pvValueOrdinal != -1 && resultTable.Columns.Contains(varName) && currentRow != null)
							currentRow[varName] = reader.GetValue(pvValueOrdinal);
					}
				}
			}
			return resultTable;
		}

		private static string CreateProjectIdList(long[] prjIds)
		{
			string result = null;

			if (prjIds != null && prjIds.Length > 0)
			{
				var idStrings = new string[prjIds.Length];
				for (var i = 0; i != prjIds.Length; i++)
				{
					// Example: {3, 17} becomes "3,17"; NormalizeProjectIdList later parses this
					// list again.
					idStrings[i] = prjIds[i].ToString();
				}
				result = string.Join(",", idStrings);
			}
			return result;
		}

		/// <summary>
		/// Columns are added in order, Project columns first and then variables; columns added by
		/// name alone are typed string, so reader values are stored converted to string.
		/// </summary>
		private static DataTable BuildDataTable(IEnumerable<string> columnNames, IEnumerable<string> projectVariableNames)
		{
			var result = new DataTable();
			if (columnNames != null)
			{
				foreach (var name in columnNames)
				{
					CheckForDuplicateColumnName(result, name);
					result.Columns.Add(name);
				}
			}

			if (projectVariableNames != null)
			{
				foreach (var name in projectVariableNames)
				{
					CheckForDuplicateColumnName(result, name);
					result.Columns.Add(name);
				}
			}

			return result;
		}

		/// <summary>
		/// Checks for duplicates between the two lists as well, since both go into one table.
		/// </summary>
		private static void CheckForDuplicateColumnName(DataTable table, string name)
		{
			if (table.Columns.Contains(name))
				throw new InvalidOperationException("It is not supported to specify more than one column "+
					"with the same name. The name " + name + " has already been added. Check that _columnNames and "+
					"projectVariable names do not contain duplicate values.");
		}

		private IDbCommand CreateCommand()
		{
			var cmd = DataUtil.CreateCommand();
			var columnsClause = CreateColumns();
			// The command has to be passed in because filters add their parameters to it while the
			// clause text is built.
			var whereClause = CreateWhereClause(cmd);
			var orderClause = CreateOrderBy();
			var prjClause = String.IsNullOrEmpty(_projectIdList) ? string.Empty : string.Format(" (p.ProjectID IN ({0}))", NormalizeProjectIdList(_projectIdList));
			// The project clause and the other conditions are joined with AND after one WHERE;
			// with no conditions at all the WHERE is left out.
			if (whereClause.Length > 0) whereClause = (prjClause.Length > 0 ? " AND " : " ") + whereClause;
			if (prjClause.Length > 0 || whereClause.Length > 0) prjClause = " WHERE" + prjClause;
			var text = string.Format(QueryTemplate, columnsClause, prjClause, whereClause, orderClause);
			cmd.CommandText = text;
			cmd.Connection = _con;
			return cmd;
		}

		/// <summary>
		/// Each part is parsed as a long and written back in invariant form, so only integers reach
		/// the SQL text; a part that is not a number throws FormatException.
		/// </summary>
		private static string NormalizeProjectIdList(string projectIdList)
		{
			var parts = projectIdList.Split(',');
			var ids = new string[parts.Length];
			for (var i = 0; i != parts.Length; i++)
			{
				ids[i] = long.Parse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			}
			return string.Join(",", ids);
		}

		private static string QuoteIdentifier(string name)
		{
			// A closing bracket inside the name is doubled, so "a]b" becomes "[a]]b]".
			return "[" + name.Replace("]", "]]") + "]";
		}

		private static string CreateOrderBy()
		{
			// GetData's grouping depends on this ordering.
			return "Order By p." + PrjProjectIdColumnName;
		}

		private string CreateWhereClause(IDbCommand cmd)
		{
			// Filters come first and then the query statement; the second part adds " AND " only
			// when the first wrote something.
			var sb = new StringBuilder();
			AppendFilters(sb, cmd);
			AppendQueryStatement(sb);
			return sb.ToString();
		}

		private void AppendQueryStatement(StringBuilder sb)
		{
			if (_queryStatement == null) return;
			if (sb.Length > 0) sb.Append(" AND ");
			sb.Append("(");
			// The SQL from ToSql is inserted as it stands, without parameters.
			sb.Append(_queryStatement.ToSql());
			sb.Append(")");
		}

		private void AppendFilters(StringBuilder sb, IDbCommand cmd)
		{
			// All filters are joined with AND inside one pair of parentheses. Parameter names
			// carry the filter index (@f0, @n0, @f1...), so they stay unique within the command.
			if (_filters == null || _filters.Length < 1) return;
			if (sb.Length > 0) sb.Append(" AND ");
			sb.Append("(");
			for (int i = 0; i != _filters.Length; i++)
			{
				var f = _filters[i];
				IDataParameter p = null;
				var columnName = GetQualifiedColumnName(f);
				var parameterName = "@f" + i.ToString(CultureInfo.InvariantCulture);
				var isVariable = _pvNameDic.ContainsKey(f.ColumnName);
				if (isVariable && cmd != null)
				{
					// The variable name is passed as a parameter, and the subquery replaces
					// pv.VariableValue from GetQualifiedColumnName.
					var np = DataUtil.CreateParameter("@n" + i.ToString(CultureInfo.InvariantCulture), f.ColumnName);
					// The value is read per project, so the other variable rows of the join stay.
					columnName = "(SELECT pv2." + PvVariableValueColumnName + " FROM ProjectVariables AS pv2 WHERE pv2.ProjectId = p.ProjectID AND pv2." + PvVariableNameColumnName + " = " + np.ParameterName + ")";
					cmd.Parameters.Add(np);
				}
				// LIKE patterns are built from MatchExpression. Example: "abc" gives "abc%" for
				// BeginsWith, "%abc%" for Contains and "%abc" for EndsWith. EqualTo also uses
				// LIKE, with no wildcards added.
				var comparison = f.Filter.NegativeMatchType ? "NOT Like" : "LIKE";
				if (f.Filter.MatchType == QueryFilterMatchType.BeginsWith)
				{
					p = DataUtil.CreateParameter(parameterName, f.Filter.MatchExpression + "%");
				}
				else if (f.Filter.MatchType == QueryFilterMatchType.Contains)
				{
					p = DataUtil.CreateParameter(parameterName, "%" + f.Filter.MatchExpression + "%");
				}
				else if (f.Filter.MatchType == QueryFilterMatchType.EndsWith)
				{
					p = DataUtil.CreateParameter(parameterName, "%" + f.Filter.MatchExpression);
				}
				else if (f.Filter.MatchType == QueryFilterMatchType.EqualTo)
				{
					p = DataUtil.CreateParameter(parameterName, f.Filter.MatchExpression);
				}
				else if (f.Filter.MatchType == QueryFilterMatchType.GreaterThan)
				{
					// The ordering comparisons replace the LIKE text and throw when negation is
					// asked for.
					if (f.Filter.NegativeMatchType)
						throw new InvalidOperationException("A negative match type is not supported for a match type of GreateThan.");
					comparison = ">";
					p = DataUtil.CreateParameter(parameterName, f.Filter.MatchExpression);
				}
				else if (f.Filter.MatchType == QueryFilterMatchType.GreaterThanOrEqualTo)
				{
					if (f.Filter.NegativeMatchType)
						throw new InvalidOperationException("A negative match type is not supported for a match type of GreaterThanOrEqualTo.");
					comparison = ">=";
					p = DataUtil.CreateParameter(parameterName, f.Filter.MatchExpression);
				}
				else if (f.Filter.MatchType == QueryFilterMatchType.IsNull)
				{
					// IsNull writes its condition directly, for example "NOT(p.[Name] IS NULL)",
					// and leaves p null so that the block below adds nothing.
					sb.Append(string.Format("{0}({1} IS NULL)", f.Filter.NegativeMatchType ? "NOT" : string.Empty, columnName));
				}
				else if (f.Filter.MatchType == QueryFilterMatchType.LessThan)
				{
					if (f.Filter.NegativeMatchType)
						throw new InvalidOperationException("A negative match type is not supported for a match type of LessThan.");
					comparison = "<";
					p = DataUtil.CreateParameter(parameterName, f.Filter.MatchExpression);
				}
				else if (f.Filter.MatchType == QueryFilterMatchType.LessThanOrEqualTo)
				{
					if (f.Filter.NegativeMatchType)
						throw new InvalidOperationException("A negative match type is not supported for a match type of LessThanOrEqualTo.");
					comparison = "<=";
					p = DataUtil.CreateParameter(parameterName, f.Filter.MatchExpression);
				}

				// Only match types that created a parameter get a "column comparison @fN"
				// condition here.
				if (cmd != null && p != null)
				{
					sb.Append(string.Format("{0} {1} {2}", columnName, comparison, p.ParameterName));
					cmd.Parameters.Add(p);
				}

				if (i < _filters.Length - 1)
					sb.Append(" AND ");
			}
			sb.Append(")");
		}

		private string GetQualifiedColumnName(ColumnFilter cf)
		{
			// Filters on a requested project variable read its value from pv, and all others from p.
			return _pvNameDic.ContainsKey(cf.ColumnName) ? "pv." + PvVariableValueColumnName : "p." + QuoteIdentifier(cf.ColumnName);
		}

		/// <summary>
		/// Example: columns {"Name"} with variables gives
		/// "p.ProjectId,p.[Name],pv.VariableName,pv.VariableValue". If ProjectId is among the
		/// columns, in any case, it is not added a second time.
		/// </summary>
		private string CreateColumns()
		{
			var b = new List<string>();
			if (_columnNames != null)
			{
				if (!_columnNameDic.ContainsKey(PrjProjectIdColumnName))
				{
					b.Add("p." + PrjProjectIdColumnName);
				}
				foreach (var c in _columnNames)
				{
					b.Add("p." + QuoteIdentifier(c));
				}
			}
			else
			{
				b.Add("p." + PrjProjectIdColumnName);
			}
			if (_projectVariableNames != null)
			{
				b.Add("pv." + PvVariableNameColumnName);
				b.Add("pv." + PvVariableValueColumnName);
			}
			return string.Join(",", b.ToArray());
		}

		private IDataReader CreateReader()
		{
			if (_cmd == null) return null;
			// CloseConnection makes disposing the reader, at the end of GetData's using block,
			// also close the connection.
			return _cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
		}


		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The finalizer passes false, so the command is disposed only on an explicit Dispose; a
		/// second call does nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			try
			{
				if (disposing)
				{
					if ( _cmd != null ) _cmd.Dispose();
				}
			}
			finally
			{
				_isDisposed = true;
			}

		}
		~ProjectListsCommandBuilder()
		{
		    Dispose(false);
		}
		#endregion
	}
}
