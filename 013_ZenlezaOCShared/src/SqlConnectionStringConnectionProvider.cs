/*
 * Lazily builds one SqlConnection from the stored connection string. Every GetConnection call
 * returns that same instance until CreateNewConnection replaces it.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Zenleza.OC.Shared
{
	public class SqlConnectionStringConnectionProvider : IDbConnectionProvider, IDisposable
	{
		private string _sqlConnectionString;
		private IDbConnection _connection;
		private object _getConnectionSyncRoot = new object();
		private object _newConnectionSyncRoot = new object();

		public SqlConnectionStringConnectionProvider(string sqlConnectionString)
		{
			this._sqlConnectionString = sqlConnectionString;
		}

		public IDbConnection GetConnection()
		{
			lock (_getConnectionSyncRoot)
				if (_connection == null)
					CreateNewConnection(false);
			return _connection;
		}

		public void CreateNewConnection(bool closeOldConnection)
		{
			lock (_newConnectionSyncRoot)
			{
				if (closeOldConnection && _connection != null)
					_connection.Close();
				// The new connection is created unopened; opening it is left to the caller.
				_connection = new SqlConnection(_sqlConnectionString);
			}
		}

		public void Dispose()
		{
			// Closes only a connection that is not already closed, and keeps the reference.
			if (_connection != null && _connection.State != ConnectionState.Closed)
				_connection.Close();
		}
	}
}
