using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Data Utility for OC components.
	/// </summary>
	public static class DataUtil
	{
		static readonly object rootLock = new object();
        static string connectionString = null;
        static bool connectionStringSet = false;

        /// <summary>
        /// Gets or Sets the connection string.
        /// </summary>
        [Obsolete]
        public static string ConnectionString
        {
            // Not locked, so concurrent first reads may each load the configuration; the value
            // they store is the same.
            get { return connectionString ?? (connectionString = GetConnectionString()); }
            set { connectionString = value; connectionStringSet = value != null; }
        }

        /// <summary>
        /// Creates a new Database command?
        /// </summary>
        /// <returns>An IDbCommand Object.</returns>
        public static IDbCommand CreateCommand()
        {
            return new SqlCommand();
        }

        /// <summary>
        /// Creates a new Database command with the specified connection?
        /// </summary>
        /// <returns>An IDbCommand Object.</returns>
        public static IDbCommand CreateCommand(IDbConnection connection)
        {
            IDbCommand cmd = CreateCommand();
            cmd.Connection = connection;
            return cmd;
        }

        /// <summary>
        /// Creates a new Database command with the specified connection, command text, and command type?
        /// </summary>
        /// <returns>An IDbCommand Object.</returns>
        public static IDbCommand CreateCommand(IDbConnection connection, string commandText, CommandType commandType)
        {
            IDbCommand cmd = CreateCommand(connection);
            cmd.CommandText = commandText;
            cmd.CommandType = commandType;
            return cmd;
        }

		/// <summary>
		/// Creates a new Database command with the specified connection and store procedure name?
		/// </summary>
		/// <returns>An IDbCommand Object.</returns>
		public static IDbCommand CreateCommandStoredProc(IDbConnection connection, string storedProcName)
		{
			return CreateCommand(connection, storedProcName, CommandType.StoredProcedure);
		}

        /// <summary>
        /// Creates a new Connection Object as an IDbConnection and then opens it.
        /// </summary>
        /// <returns>An IDbConnection Object</returns>
        [Obsolete]
        public static IDbConnection CreateConnection()
        {
            //Make sure that the OC Configuration is loaded first if necessary
            if (connectionString == null)
            {
                lock (rootLock)
                {
                    //Yes - Get Connection string from the OC Configuration Section
                    if (connectionString == null)
                    {
                        connectionString = GetConnectionString();
                    }
                } //lock
            }
                
            IDbConnection cnn;
            try
            {
                cnn = new SqlConnection(connectionString);
                cnn.Open();
            }
            catch
            {
                // Clearing a configuration-loaded string on failure makes the next call read the configuration
                // again, so a corrected connection string takes effect without a restart.
                if (!connectionStringSet)
                    connectionString = null;
                throw;
            }

            return cnn;
        }

        /// <summary>
        /// Creates an output parameter?
        /// </summary>
        /// <param name="name">Name of the parameter</param>
        /// <param name="dataType">Parameter data type</param>
        /// <returns>An SP parameter</returns>
        public static IDataParameter CreateOutputParameter(string name, DbType dataType)
        {
            IDataParameter parameter = new SqlParameter();
            parameter.ParameterName = name;
            parameter.Direction = ParameterDirection.Output;
            parameter.DbType = dataType;
            
            return parameter;
        }



        /// <summary>
        /// Creates a parameter with the given value
        /// </summary>
        public static IDataParameter CreateParameter(string parameterName, object parameterValue)
        {
            IDataParameter parameter = new SqlParameter();
            parameter.ParameterName = parameterName;
            
            //Check if value is null
            if (parameterValue == null)
            {
                // ADO.NET omits a parameter whose Value is null and sends DBNull as SQL NULL,
                // hence the replacement.
                parameter.Value = DBNull.Value;
                return parameter;
            }

            parameter.Value = parameterValue;
            return parameter;
        }

        /// <summary>
        /// Create a SP Parameter with a specified data type
        /// </summary>
        public static IDataParameter CreateParameter(string parameterName, object parameterValue, DbType dataType)
        {
            IDataParameter parameter = DataUtil.CreateParameter(parameterName, parameterValue);
            parameter.DbType = dataType;
            return parameter;
        }
        

		/// <summary>
		/// Executes a database command with the specified connection, command behavior, command type, sql text and parameters.
		/// </summary>
        /// <param name="connection">The IDbConnection object to use.</param>
        /// <param name="commandBehavior">The command behavior to use.</param>
		/// <param name="commandType">The type of the command.</param>
		/// <param name="sql">The SQL text.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>An <see cref="IDataReader"/></returns>
        internal static IDataReader ExecuteCommand(IDbConnection connection, CommandBehavior commandBehavior, CommandType commandType, string sql, params IDataParameter[] parameters)
		{
			if (commandType == CommandType.StoredProcedure)
			{
				foreach (IDataParameter param in parameters)
				{
					// Mutates the caller's parameter objects. Passing the same parameter to a
					// stored procedure call twice gives "@@Name". Callers pass names without the
					// "@".
					param.ParameterName = "@" + param.ParameterName;
				}
			}

			using (IDbCommand cmd = DataUtil.CreateCommand())
			{
				cmd.Connection = connection;
                
                // if the connection is closed - open it now
                if (connection.State == ConnectionState.Closed)
                    connection.Open();

				//Set the sql text
				cmd.CommandText = sql;

				//Set the commandtype
				cmd.CommandType = commandType;

				//Add the parameters
				foreach (IDataParameter param in parameters)
				{
					cmd.Parameters.Add(param);
				}

                //Execute SQL
				IDataReader theDataReader = cmd.ExecuteReader(commandBehavior);
				// The reader outlives the disposed command. It stays usable because the connection
				// remains open, unless commandBehavior is CloseConnection and the reader is
				// closed.
				return theDataReader;
			}	
		}

        /// <summary>
        /// Executes a database command with the specified connection, command type, sql text and parameters.
        /// </summary>
        /// <param name="connection">The IDbConnection object to use.</param>
        /// <param name="commandType">The type of the command.</param>
        /// <param name="sql">The SQL text.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The number of rows affected.</returns>
        private static int ExecuteCommandNonQuery(IDbConnection connection, CommandType commandType, string sql, params IDataParameter[] parameters)
        {
            if (commandType == CommandType.StoredProcedure)
            {
                foreach (IDataParameter param in parameters)
                {
                    param.ParameterName = "@" + param.ParameterName;
                }
            }

            using (IDbCommand cmd = DataUtil.CreateCommand())
            {
                // Unlike ExecuteCommand, this does not open a closed connection; the caller must
                // pass an open one.
                cmd.Connection = connection;

                //Set the sql text
                cmd.CommandText = sql;

                //Set the commandtype
                cmd.CommandType = commandType;

                //Add the parameters
                foreach (IDataParameter param in parameters)
                {
                    cmd.Parameters.Add(param);
                }

                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Executes a database command as a scalar and returns an object back.
        /// </summary>
        /// <param name="commandType">The type of the command.</param>
        /// <param name="sql">The SQL text.</param>
        /// <param name="parameters">The parameters for the command.</param>
        /// <returns>A <see cref="object"/></returns>
        [Obsolete]
        internal static object ExecuteCommandScalar(CommandType commandType, string sql, params IDataParameter[] parameters)
        {
            using (IDbConnection connection = DataUtil.CreateConnection())
            {
                return DataUtil.ExecuteCommandScalar(connection, commandType, sql, parameters);
            }
        }
        internal static object ExecuteCommandScalar(IDbConnection connection, CommandType commandType, string sql, params IDataParameter[] parameters)
        {
            if (commandType == CommandType.StoredProcedure)
            {
                foreach (IDataParameter param in parameters)
                {
                    param.ParameterName = "@" + param.ParameterName;
                }
            }

            using (IDbCommand cmd = DataUtil.CreateCommand())
            {
                cmd.Connection = connection;

                //Set the sql text
                cmd.CommandText = sql;

                //Set the commandtype
                cmd.CommandType = commandType;

                //Add the parameters
                foreach (IDataParameter param in parameters)
                {
                    cmd.Parameters.Add(param);
                }

                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Executes a regular SQL sentance that does not return data from the database.
        /// </summary>
        /// <param name="sql">The sql string to execute.</param>
        /// <returns>The number of rows affected.</returns>
        [Obsolete]
        public static int ExecuteSqlNonQuery(string sql, params IDataParameter[] parameters)
        {
            using (IDbConnection connection = DataUtil.CreateConnection())
            {
                return ExecuteCommandNonQuery(connection, CommandType.Text, sql, parameters);
            }
        }
        public static int ExecuteSqlNonQuery(IDbConnection connection, string sql, params IDataParameter[] parameters)
        {
            return ExecuteCommandNonQuery(connection, CommandType.Text, sql, parameters);
        }

        /// <summary>
        /// Executes an ad-hoc SQL statement and returns an IDataReader containing the return values.
        /// </summary>
        /// <param name="sql">Sql statement to execute.</param>
        /// <returns>An DataReader containing the result of the SQL statement</returns>
        [Obsolete]
        public static IDataReader ExecuteSqlReader(string sql, params IDataParameter[] parameters)
        {
            IDbConnection connection = DataUtil.CreateConnection();
            try
            {
                // CloseConnection makes closing the reader close the connection.
                return DataUtil.ExecuteSqlReader(connection, CommandBehavior.CloseConnection, sql, parameters);
            }
            catch (Exception)
            {
                connection.Close();
                throw;
            }
        }
        public static IDataReader ExecuteSqlReader(IDbConnection connection, CommandBehavior behavior, string sql, params IDataParameter[] parameters)
        {
            return DataUtil.ExecuteCommand(connection, behavior, CommandType.Text, sql, parameters);
        }

        /// <summary>
        /// Executes a SQL sentance as a scalar object.
        /// </summary>
        /// <param name="sql">The sql string to execute.</param>
        /// <param name="parameters">Any parameters to the sql command.</param>
        /// <returns>A <see cref="object"/></returns>
        [Obsolete]
        public static object ExecuteSqlScalar(string sql, params IDataParameter[] parameters)
        {
            using (IDbConnection connection = CreateConnection())
            {
                return DataUtil.ExecuteSqlScalar(connection, sql, parameters);
            }
        }
        public static object ExecuteSqlScalar(IDbConnection connection, string sql, params IDataParameter[] parameters)
        {
            return DataUtil.ExecuteCommandScalar(connection, CommandType.Text, sql, parameters);
        }

        /// <summary>
        /// This method is obsolete, please use Zenleza.OC.Shared.DataUtil.ExecuteStoredProc(IDbConnection connection, CommandBehavior commandBehavior,string procedureName, params IDataParameter[] parameters)
        /// </summary>
        [Obsolete("This method is obsolete, please use Zenleza.OC.Shared.DataUtil.ExecuteStoredProc(IDbConnection connection, CommandBehavior commandBehavior,string procedureName, params IDataParameter[] parameters)")]
        public static IDataReader ExecuteStoredProc(string procedureName, params IDataParameter[] parameters)
        {
            IDbConnection cnn = DataUtil.CreateConnection();
            IDataReader reader;

            try
            {
                // CloseConnection makes closing the reader close cnn. On failure no reader exists,
                // so the connection is closed here before rethrowing.
                reader = ExecuteStoredProc(cnn, CommandBehavior.CloseConnection, procedureName, parameters);
            }
            catch (Exception)
            {
                cnn.Close();
                throw;
            }

            return reader;
        }

        /// <summary>
        /// Executes a stored procedure with the specified parameters.
        /// </summary>
        /// <param name="procedureName">The name of the procedure to run.</param>
        /// <param name="parameters">Parameters for the Procedure.</param>
        /// <returns>An <see cref="IDataReader"/>.</returns>
        public static IDataReader ExecuteStoredProc(IDbConnection connection, CommandBehavior commandBehavior, string procedureName, params IDataParameter[] parameters)
        {
            return DataUtil.ExecuteCommand(connection, commandBehavior, CommandType.StoredProcedure, procedureName, parameters);
        }

        /// <summary>
        /// Executes a stored procedure which doesn't return any data (Where the return value of the SP is -1)...
        /// </summary>
        /// <returns>An <see cref="int"/> representing the number of affected rows.</returns>
        [Obsolete]
        public static int ExecuteStoredProcNonQuery(string procedureName, params IDataParameter[] parameters)
        {
            using (IDbConnection connection = DataUtil.CreateConnection())
            {
                return ExecuteCommandNonQuery(connection, CommandType.StoredProcedure, procedureName, parameters);
            }
        }
        public static int ExecuteStoredProcNonQuery(IDbConnection connection, string procedureName, params IDataParameter[] parameters)
        {
            return ExecuteCommandNonQuery(connection, CommandType.StoredProcedure, procedureName, parameters);
        }

        /// <summary>
        /// Executes a stored procedure as a scalar object.
        /// </summary>
        /// <param name="procedureName">The stored procedure to execute.</param>
        /// <param name="parameters">Any parameters to the stored procedure.</param>
        /// <returns>A <see cref="object"/></returns>
        [Obsolete]
        public static object ExecuteStoredProcScalar(string procedureName, params IDataParameter[] parameters)
        {
            using (IDbConnection connection = DataUtil.CreateConnection())
            {
                return DataUtil.ExecuteStoredProcScalar(connection, procedureName, parameters);
            }
        }
        public static object ExecuteStoredProcScalar(IDbConnection connection, string procedureName, params IDataParameter[] parameters)
        {
            // Adds "@" unconditionally, with the same mutation and double-prefix rule as
            // ExecuteCommand.
            foreach (IDataParameter param in parameters)
            {
                param.ParameterName = "@" + param.ParameterName;
            }

            using (IDbCommand cmd = DataUtil.CreateCommand())
            {
                cmd.Connection = connection;

                //Set the sql text
                cmd.CommandText = procedureName;

                //Set the commandtype
                cmd.CommandType = CommandType.StoredProcedure;

                //Add the parameters
                foreach (IDataParameter param in parameters)
                {
                    cmd.Parameters.Add(param);
                }

                //Execute SQL
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Retrieves the Connection String from the OC Configuration Section.
        /// </summary>
        /// <returns>The connection string. Throws if the connection string is not configured.</returns>
        private static string GetConnectionString()
        {
            string connectionString = OcConfiguration.Instance.ConfigurationSection.ConnectionString;

            // Only null is rejected; an empty string passes and fails later, when the connection
            // is opened.
            if (connectionString == null)
            {
                throw new ConfigurationErrorsException(string.Format("Configuration Error: No connection string has been configured."));
            }
            else
            {
                return connectionString;
            }
        }
        /// <summary>
        /// Converts an int value to a nullable object, where -1 is null.
        /// </summary>
        public static object IntToObject(int val)
        {
            // -1 is the null marker: IntToObject(-1) gives null, which CreateParameter stores as
            // DBNull. IntToObject(5) gives a boxed 5.
            return val == -1 ? null : (object)val;
        }
    }
}
