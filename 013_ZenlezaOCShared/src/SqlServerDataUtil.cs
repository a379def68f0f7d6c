/*
 * Wraps a SQL Server connection string and builds ADO.NET connections, commands and parameters,
 * returned as interface types. It runs text or stored-procedure commands as readers, non-queries
 * or scalars. Most public Execute methods come in pairs: one opens its own connection through
 * CreateConnection() and calls the other, which takes the caller's connection. The work ends in
 * ExecuteCommand, ExecuteCommandNonQuery or ExecuteCommandScalar. Stored-procedure paths pass
 * parameters through PrepareParameters first. Scalar and non-query overloads dispose the
 * connection they opened before returning. Reader overloads instead hand that connection to the
 * reader through CommandBehavior.CloseConnection. Overloads that take a connection never open or
 * close it, so they expect it already open, as CreateConnection() returns it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;

namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Utility methods for working with Microsoft SQL Server.
	/// </summary>
	[Obsolete("This class is not fully implemented yet. Dont use it. KLM")]
	internal class SqlServerDataUtil
	{
		/// <summary>
		/// The only state this class holds; every connection from CreateConnection is built from
		/// it.
		/// </summary>
		private readonly string connectionString;

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlServerDataUtil"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <exception cref="System.ArgumentNullException">connectionString!</exception>
		public SqlServerDataUtil(string connectionString)
		{
			// Null is rejected here rather than when the first connection is made; an empty string
			// is still accepted.
			if (connectionString == null)
			{
				throw new ArgumentNullException("connectionString");
			}

			this.connectionString = connectionString;
		}

		/// <summary>
		/// Creates a command.
		/// </summary>
		/// <returns>
		/// A data command.
		/// </returns>
		public IDbCommand CreateCommand()
		{
			// Base of all command creation: a SqlCommand with no connection, text or parameters,
			// typed as IDbCommand.
			return new SqlCommand();
		}

		/// <summary>
		/// Creates a command.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <returns>
		/// A data command.
		/// </returns>
		public IDbCommand CreateCommand(IDbConnection connection)
		{
			// Each overload builds on the previous one, so CreateCommandStoredProc runs down
			// through all three.
			IDbCommand command = CreateCommand();
			command.Connection = connection;

			return command;
		}

		/// <summary>
		/// Creates a command.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="commandText">The command text.</param>
		/// <param name="commandType">Type of the command.</param>
		/// <returns>
		/// A data command.
		/// </returns>
		public IDbCommand CreateCommand(IDbConnection connection, string commandText, CommandType commandType)
		{
			IDbCommand command = CreateCommand(connection);
			command.CommandText = commandText;
			command.CommandType = commandType;

			return command;
		}

		/// <summary>
		/// Creates a command for a stored procedure.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="storedProcName">Name of the stored proc.</param>
		/// <returns>
		/// A DB command.
		/// </returns>
		public IDbCommand CreateCommandStoredProc(IDbConnection connection, string storedProcName)
		{
			// Parameter names are not touched here; the "@" prefix is added only on the Execute
			// paths.
			return CreateCommand(connection, storedProcName, CommandType.StoredProcedure);
		}

		/// <summary>
		/// Creates a new SQL connection.
		/// </summary>
		/// <returns>
		/// The newly created connection.
		/// </returns>
		public IDbConnection CreateConnection()
		{
			// The parameterless overload returns an already opened connection. Every Execute
			// overload without a connection argument relies on that.
			return CreateConnection(true);
		}

		/// <summary>
		/// Creates a new SQL connection.
		/// </summary>
		/// <param name="open">Show if the connection should be oppened.</param>
		/// <returns>
		/// The newly created connection.
		/// </returns>
		public IDbConnection CreateConnection(bool open)
		{
			// A new SqlConnection is made on each call; the caller owns it and must close or
			// dispose it.
			SqlConnection connection = new SqlConnection(connectionString);
			if (open)
			{
				connection.Open();
			}

			return connection;
		}

		/// <summary>
		/// Creates a output parameter.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="dataType">Type of the data.</param>
		/// <returns>A data parameter.</returns>
		public IDataParameter CreateOutputParameter(string name, DbType dataType)
		{
			// An output parameter carries no value in; its Value is read from the parameter object
			// after the command has run.
			IDataParameter parameter = CreateParameter();

			parameter.ParameterName = name;
			parameter.Direction = ParameterDirection.Output;
			parameter.DbType = dataType;

			return parameter;
		}

		/// <summary>
		/// Creates a data parameter.
		/// </summary>
		/// <returns>
		/// A data parameter instance
		/// </returns>
		public IDataParameter CreateParameter()
		{
			// Base parameter factory on which the other CreateParameter overloads and
			// CreateOutputParameter build.
			return new SqlParameter();
		}

		/// <summary>
		/// Creates a data parameter.
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="parameterValue">The parameter value.</param>
		/// <returns>
		/// A data parameter instance
		/// </returns>
		public IDataParameter CreateParameter(string parameterName, object parameterValue)
		{
			IDataParameter parameter = CreateParameter();
			parameter.ParameterName = parameterName;

			// ADO.NET sends DBNull.Value, not a C# null, as SQL NULL. For example,
			// CreateParameter("@id", null) yields a parameter whose value is DBNull.Value.
			if (parameterValue == null)
			{
				parameter.Value = DBNull.Value;
			}
			else
			{
				parameter.Value = parameterValue;
			}

			return parameter;
		}

		/// <summary>
		/// Creates a data parameter.
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="parameterValue">The parameter value.</param>
		/// <param name="dataType">Type of the data.</param>
		/// <returns>
		/// A data parameter instance
		/// </returns>
		public IDataParameter CreateParameter(string parameterName, object parameterValue, DbType dataType)
		{
			IDataParameter parameter = CreateParameter(parameterName, parameterValue);
			// DbType is set after the value, so the explicit type replaces the one the parameter
			// inferred from the value.
			parameter.DbType = dataType;

			return parameter;
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="commandBehavior">The command behavior.</param>
		/// <param name="commandType">Type of the command.</param>
		/// <param name="sql">The SQL.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>A DataReader.</returns>
		internal IDataReader ExecuteCommand(IDbConnection connection, CommandBehavior commandBehavior, 
			CommandType commandType, string sql, params IDataParameter[] parameters)
		{
			// Only stored-procedure calls get the "@" prefix. Text SQL keeps parameter names
			// exactly as given, so they must match the placeholders in the statement.
			if (commandType == CommandType.StoredProcedure)
			{
				PrepareParameters(parameters);
			}

			// The using block disposes only the command. The returned reader keeps the connection
			// busy until the reader is closed.
			using (IDbCommand command = CreateCommand())
			{
				command.Connection = connection;
				command.CommandText = sql;
				command.CommandType = commandType;

				foreach (IDataParameter parameter in parameters)
				{
					command.Parameters.Add(parameter);
				}

				// commandBehavior decides who closes the connection: with CloseConnection, closing
				// the reader also closes the connection.
				return command.ExecuteReader(commandBehavior);
			}
		}

		/// <summary>
		/// Prepare parameters for calling stored procs.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		private void PrepareParameters(IDataParameter[] parameters)
		{
			// This changes the caller's parameter objects in place, so "id" becomes "@id" and
			// stays so after the call. Names that already start with "@" are left alone, so
			// repeated calls never double the prefix.
			foreach (IDataParameter parameter in parameters)
			{
				if (!parameter.ParameterName.StartsWith("@"))
				{
					parameter.ParameterName = "@" + parameter.ParameterName;
				}
			}
		}

		/// <summary>
		/// Executes the command non query.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="commandType">Type of the command.</param>
		/// <param name="sql">The SQL.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The value returned by ExecuteNonQeury.</returns>
		internal int ExecuteCommandNonQuery(IDbConnection connection, CommandType commandType, string sql, params IDataParameter[] parameters)
		{
			if (commandType == CommandType.StoredProcedure)
			{
				PrepareParameters(parameters);
			}

			using (IDbCommand command = CreateCommand())
			{
				command.Connection = connection;
				command.CommandText = sql;
				command.CommandType = commandType;

				foreach (IDataParameter parameter in parameters)
				{
					command.Parameters.Add(parameter);
				}

				// Returns the row count from ExecuteNonQuery; for statements that report no row
				// count, ADO.NET returns -1.
				return command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Executes a scalar commanmd.
		/// </summary>
		/// <param name="commandType">Type of the command.</param>
		/// <param name="sql">The SQL.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The value returned by the Execute Scalar</returns>
		internal object ExecuteCommandScalar(CommandType commandType, string sql, params IDataParameter[] parameters)
		{
			// Opens, uses and disposes its own connection; the scalar is read before the
			// connection closes.
			using (IDbConnection connection = CreateConnection())
			{
				return ExecuteCommandScalar(connection, commandType, sql, parameters);
			}
		}

		/// <summary>
		/// Executes the command scalar.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="commandType">Type of the command.</param>
		/// <param name="sql">The SQL.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The value returned by the Execute Scalar</returns>
		internal object ExecuteCommandScalar(IDbConnection connection, CommandType commandType, string sql, params IDataParameter[] parameters)
		{
			if (commandType == CommandType.StoredProcedure)
			{
				PrepareParameters(parameters);
			}

			using (IDbCommand command = CreateCommand())
			{
				command.Connection = connection;
				command.CommandText = sql;
				command.CommandType = commandType;

				foreach (IDataParameter parameter in parameters)
				{
					command.Parameters.Add(parameter);
				}

				// ExecuteScalar returns the first column of the first row, or null when there are
				// no rows; a SQL NULL in that cell comes back as DBNull.Value.
				return command.ExecuteScalar();
			}
		}

		/// <summary>
		/// Executes a SQL statement.
		/// </summary>
		/// <param name="sql">The SQL.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The value returned by the ExecuteNonQuery</returns>
		public int ExecuteSqlNonQuery(string sql, params IDataParameter[] parameters)
		{
			// Each call opens and disposes its own connection. The connection overload below lets
			// several statements reuse one connection.
			using (IDbConnection connection = CreateConnection())
			{
				return ExecuteCommandNonQuery(connection, CommandType.Text, sql, parameters);
			}
		}

		/// <summary>
		/// Executes a SQL statement.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="sql">The SQL.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The value returned by the ExecuteNonQuery</returns>
		public int ExecuteSqlNonQuery(IDbConnection connection, string sql, params IDataParameter[] parameters)
		{
			return ExecuteCommandNonQuery(connection, CommandType.Text, sql, parameters);
		}

		/// <summary>
		/// Executes a SQL statement.
		/// </summary>
		/// <param name="sql">The SQL.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>A DataReader</returns>
		public IDataReader ExecuteSqlReader(string sql, params IDataParameter[] parameters)
		{
			// The connection is not in a using block because the returned reader must keep it
			// open. CloseConnection passes ownership to the reader, so the caller must close the
			// reader to release the connection.
			IDbConnection connection = CreateConnection();

			try
			{
				return ExecuteSqlReader(connection, CommandBehavior.CloseConnection, sql, parameters);
			}
			catch (Exception)
			{
				// If the command fails before a reader exists, nothing owns the connection, so it
				// is closed here and the original exception is rethrown.
				connection.Close();
				throw;
			}
		}

		/// <summary>
		/// Executes a SQL statement.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="behavior">The behavior.</param>
		/// <param name="sql">The SQL.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>A DataReader</returns>
		public IDataReader ExecuteSqlReader(IDbConnection connection, CommandBehavior behavior, string sql, params IDataParameter[] parameters)
		{
			// The caller chooses the behavior; without CloseConnection, the caller keeps the duty
			// of closing the connection.
			return ExecuteCommand(connection, behavior, CommandType.Text, sql, parameters);
		}

		/// <summary>
		/// Executes a SQL statement.
		/// </summary>
		/// <param name="sql">The SQL.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The value returned by the command's ExecuteScalar</returns>
		public object ExecuteSqlScalar(string sql, params IDataParameter[] parameters)
		{
			using (IDbConnection connection = CreateConnection())
			{
				return ExecuteSqlScalar(connection, sql, parameters);
			}
		}

		/// <summary>
		/// Executes a SQL statement.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="sql">The SQL.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The value returned by the command's ExecuteScalar</returns>
		public object ExecuteSqlScalar(IDbConnection connection, string sql, params IDataParameter[] parameters)
		{
			return ExecuteCommandScalar(connection, CommandType.Text, sql, parameters);
		}

		/// <summary>
		/// Executes a stored procedure.
		/// </summary>
		/// <param name="procedureName">Name of the procedure.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>A DataReader</returns>
		public IDataReader ExecuteStoredProc(string procedureName, params IDataParameter[] parameters)
		{
			// Same ownership pattern as ExecuteSqlReader(string, ...): the returned reader holds
			// the connection until the reader is closed.
			IDataReader reader;
			IDbConnection connection = CreateConnection();

			try
			{
				reader = ExecuteStoredProc(connection, CommandBehavior.CloseConnection, procedureName, parameters);
			}
			catch (Exception)
			{
				connection.Close();
				throw;
			}

			return reader;
		}

		/// <summary>
		/// Executes a stored procedure.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="commandBehavior">The command behavior.</param>
		/// <param name="procedureName">Name of the procedure.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>A DataReader</returns>
		public IDataReader ExecuteStoredProc(IDbConnection connection, CommandBehavior commandBehavior, string procedureName, params IDataParameter[] parameters)
		{
			// CommandType.StoredProcedure makes ExecuteCommand add "@" to parameter names and send
			// procedureName as the command text.
			return ExecuteCommand(connection, commandBehavior, CommandType.StoredProcedure, procedureName, parameters);
		}

		/// <summary>
		/// Executes a stored procedure.
		/// </summary>
		/// <param name="procedureName">Name of the procedure.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The value returned by the ExecuteNonQuery</returns>
		public int ExecuteStoredProcNonQuery(string procedureName, params IDataParameter[] parameters)
		{
			// The connection is disposed after the call, but output parameter values stay readable
			// on the parameter objects the caller passed in.
			using (IDbConnection connection = CreateConnection())
			{
				return ExecuteCommandNonQuery(connection, CommandType.StoredProcedure, procedureName, parameters);
			}
		}

		/// <summary>
		/// Executes a stored procedure.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="procedureName">Name of the procedure.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The value returned by the ExecuteNonQuery</returns>
		public int ExecuteStoredProcNonQuery(IDbConnection connection, string procedureName, params IDataParameter[] parameters)
		{
			return ExecuteCommandNonQuery(connection, CommandType.StoredProcedure, procedureName, parameters);
		}

		/// <summary>
		/// Executes stored procedure scalar.
		/// </summary>
		/// <param name="procedureName">Name of the procedure.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The object that the procedures Execute Scalar function returned.</returns>
		public object ExecuteStoredProcScalar(string procedureName, params IDataParameter[] parameters)
		{
			// Delegates to the connection overload inside a using block, so the connection closes
			// once the scalar has been read.
			using (IDbConnection connection = CreateConnection())
			{
				return ExecuteStoredProcScalar(connection, procedureName, parameters);
			}
		}

		/// <summary>
		/// Executes stored procedure scalar.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="procedureName">Name of the procedure.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The object that the procedures Execute Scalar function returned.</returns>
		public object ExecuteStoredProcScalar(IDbConnection connection, string procedureName, params IDataParameter[] parameters)
		{
			// Unlike the text overloads, this method builds its command itself instead of going
			// through ExecuteCommandScalar, but it applies the same "@" prefixing and parameter
			// steps.
			PrepareParameters(parameters);

			using (IDbCommand command = CreateCommand())
			{
				command.Connection = connection;
				command.CommandText = procedureName;
				command.CommandType = CommandType.StoredProcedure;


				foreach (IDataParameter parameter in parameters)
				{
					command.Parameters.Add(parameter);
				}

				return command.ExecuteScalar();
			}
		}		
		
		/// <summary>
		/// Converts Int to object where -1 is null.
		/// </summary>
		/// <param name="val">The value.</param>
		public object IntToObject(int val)
		{
			// -1 stands for "no value". IntToObject(-1) returns null, and passing that to
			// CreateParameter sends SQL NULL; IntToObject(7) returns a boxed 7.
			if (val == -1)
			{
				return null;
			}
			return val;
		}
	}
}
