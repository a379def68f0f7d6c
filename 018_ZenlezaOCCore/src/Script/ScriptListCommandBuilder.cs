/*
 * Opens a database connection, builds a command that lists scripts, and runs it during
 * construction, so the reader is ready as soon as the object exists. With no filters it calls a
 * stored procedure; otherwise it builds a parameterized SELECT that joins each non-null filter
 * with AND as a LIKE or NOT LIKE on a pattern. The command and reader stay available through
 * properties until disposal, which releases the connection, command and reader together.
 */
using System;
using System.Text;
using System.Data;

using Zenleza.OC.Shared; 

namespace Zenleza.OC.Core.Script
{
	internal sealed class ScriptListCommandBuilder : IDisposable
	{
		/// <summary>
		/// Type name passed to ObjectDisposedException by the property getters.
		/// </summary>
		private static string name = typeof(ScriptListCommandBuilder).Name;

		private const string GetScriptsStoredProcName = "GetScripts";

		private IDbCommand cmd;
		private QueryFilter codeFilter;
		private IDbConnection con;
		private bool getAllVersions;
		private bool isDisposed;
		private QueryFilter languageFilter;
		private IDataReader reader;
		private QueryFilter scriptNameFilter;

		#region Public Constructors
		public ScriptListCommandBuilder(QueryFilter scriptNameFilter, QueryFilter codeFilter, QueryFilter languageFilter)
		{
			this.scriptNameFilter = scriptNameFilter;
			this.codeFilter = codeFilter;
			this.languageFilter = languageFilter;
			this.getAllVersions = false;

			// Order matters: the command needs the connection, and the reader needs the command,
			// so the query runs right here.
			this.con = CreateConnection();
			this.cmd = CreateCommand();
			this.reader = CreateReader();
		}

		public ScriptListCommandBuilder(QueryFilter scriptNameFilter, 
		                                QueryFilter codeFilter, 
		                                QueryFilter languageFilter, 
		                                bool getAllVersions)
		{
			this.scriptNameFilter = scriptNameFilter;
			this.codeFilter = codeFilter;
			this.languageFilter = languageFilter;
			this.getAllVersions = getAllVersions;

			this.con = CreateConnection();
			this.cmd = CreateCommand();
			this.reader = CreateReader();
		}

		#endregion

		#region Public Properties

		public IDbCommand SelectCommand
		{
			get 
			{
				// Once disposed, both getters throw rather than hand out a released command.
				if (isDisposed) 
					throw new ObjectDisposedException(name);

				return cmd;
			}
		}

		public IDataReader Reader
		{
			get 
			{
				if (isDisposed) 
					throw new ObjectDisposedException(name);

				return reader;
			}
		}

		#endregion

		#region Private Member Function
		private IDbConnection CreateConnection()
		{
			return DataUtil.CreateConnection();
		}

		private IDbCommand CreateCommand()
		{
			if ((scriptNameFilter == null) && (codeFilter == null) && (languageFilter == null))
			{
				// All three filters null means no WHERE clause is needed, so the stored procedure
				// returns the unfiltered list.
				return DataUtil.CreateCommandStoredProc(con, GetScriptsStoredProcName);
			}

			// Need to create a SELECT clause with parameters

			IDbCommand cmd = DataUtil.CreateCommand();
			StringBuilder selectTextBuilder = new StringBuilder();

			selectTextBuilder.Append("SELECT ScriptID, ScriptName, ScriptLanguage from Scripts WHERE ");
			// Decides whether " AND " goes before the next condition; conditions follow in the
			// order name, language, code.
			bool selectStatementAlreadyBegan = false;

			if (scriptNameFilter != null)
			{
				AppendFilter(cmd, "ScriptName", scriptNameFilter, selectTextBuilder);
				selectStatementAlreadyBegan = true;
			}

			if (languageFilter != null)
			{
				if (selectStatementAlreadyBegan) selectTextBuilder.Append(" AND ");

				AppendFilter(cmd, "ScriptLanguage", languageFilter, selectTextBuilder);
				selectStatementAlreadyBegan = true;
			}

			if (codeFilter != null)
			{
				if (selectStatementAlreadyBegan) selectTextBuilder.Append(" AND ");

				AppendFilter(cmd, "Script", codeFilter, selectTextBuilder);
			}

			// AppendFilter leaves a trailing space, so this gives for example "... WHERE
			// (ScriptName LIKE @ScriptName) ORDER BY ScriptName;".
			selectTextBuilder.Append("ORDER BY ScriptName;");

			cmd.CommandText = selectTextBuilder.ToString();
			// The command from DataUtil.CreateCommand() is created without a connection, so it is
			// attached here.
			cmd.Connection = con;

			return cmd;
		}

		private IDataReader CreateReader()
		{
			// Leaves the reader null when there is no command.
			if (cmd == null) return null;

			// CloseConnection makes closing the reader also close the connection.
			return cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}

		private void AppendFilter(IDbCommand cmd, string columnName, QueryFilter queryFilter, StringBuilder selectTextBuilder)
		{
			// NegativeMatchType turns each pattern match into an exclusion.
			string negativeWhereExpression = (queryFilter.NegativeMatchType ? "NOT LIKE" : "LIKE");

			IDataParameter param = null;

			switch (queryFilter.MatchType)
			{
				case QueryFilterMatchType.BeginsWith:
					// Example: BeginsWith with "Inv" sets @ScriptName to "Inv%" and appends
					// "(ScriptName LIKE @ScriptName) ".
					param = DataUtil.CreateParameter("@" + columnName, queryFilter.MatchExpression + "%");
					break;

				case QueryFilterMatchType.Contains:
					param = DataUtil.CreateParameter("@" + columnName, "%" + queryFilter.MatchExpression + "%");
					break;
				    
				case QueryFilterMatchType.EndsWith:
					param = DataUtil.CreateParameter("@" + columnName, "%" + queryFilter.MatchExpression);
					break;

				case QueryFilterMatchType.EqualTo:
					param = DataUtil.CreateParameter("@" + columnName, queryFilter.MatchExpression);
					break;

				default:
					throw new NotSupportedException(string.Format("The match type {0} is not supported when querying scripts. Please, only use one of the following types: " +
						"QueryFilterMatchType.BeginsWith, QueryFilterMatchType.Contains, QueryFilterMatchType.EndsWith, QueryFilterMatchType.EqualTo.",
						((QueryFilterMatchType)queryFilter.MatchType).ToString()));
			}

			// The parameter name is "@" plus the column, so each column can carry only one filter.
			selectTextBuilder.Append(string.Format("({0} {1} {2}) ", columnName, negativeWhereExpression, param.ParameterName));

			cmd.Parameters.Add(param);
		}

		#endregion

		#region Dispose
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// A repeated Dispose does nothing.
			if (isDisposed) return;

			try
			{
				if (disposing)
				{
					if (con != null)
						con.Dispose();
					
					if (cmd != null)
						cmd.Dispose();

					if (reader != null)
						reader.Dispose();
				}
			}
			finally
			{
				// Set in finally so the object counts as disposed even if releasing a resource
				// throws.
				isDisposed = true;
			}
		}

		~ScriptListCommandBuilder()
		{
			// Passes false so the finalizer does not touch managed objects that may already be
			// finalized.
			Dispose(false);
		}
		#endregion
	}
}
