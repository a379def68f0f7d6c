/*
 * Writes log entries to the database through the lib_LogInsert stored procedure and reads a
 * project's entries back through LogGetByProjectID. Both paths go through DataUtil and take a
 * connection built from the configured connection string. Writes swallow every database error.
 * Reads turn database nulls into defaults through the private Get helpers.
 */
using System;
using System.Data;

namespace Zenleza.OC.Shared.Logging
{
	/// <summary>
	/// A logger that saves log entries in the database.
	/// </summary>
	public static class DbLogReaderWriter
	{
		private class DBUtils
		{
			public const DbType IdDbType = DbType.Int64;
			public const DbType TokenDbType = DbType.Binary;

			private DBUtils()
			{
			}
		}

        private const int WriteToLogFailedID = 1;
		private const string WriteToLogFailedName = "Write to Log Failed";

		/// <summary>
		/// Logs only when both logonID and workflowInstanceId are non-null, and otherwise returns
		/// silently. itemID must be null or a boxed long, because the (long?) unboxing throws for
		/// any other type, such as a boxed int.
		/// </summary>
		public static void WriteLogMessage(string logonID, string type, string message, Guid transactionID, long? workflowInstanceId, object itemID)
		{
			if (logonID != null && workflowInstanceId != null)
			{
				long parsedLogonID;
				// The TryParse result is ignored, so a non-numeric logonID such as "abc" is logged
				// as user 0.
				Int64.TryParse(logonID, out parsedLogonID);
				WriteLogMessage(parsedLogonID, type, message, transactionID, workflowInstanceId, (long?) itemID);
			}
		}

		public static void WriteLogMessage(long? logonID, string type, string message, Guid transactionID, long? workflowInstanceId, long? itemID)
		{
			try
			{
				// The connection comes from the configuration and is disposed afterwards. Null
				// arguments become DBNull through CreateParameter, and each parameter name gets an
				// "@" prefix before the call.
				DataUtil.ExecuteStoredProcNonQuery(
					"lib_LogInsert", 
					DataUtil.CreateParameter("UserID", logonID, DBUtils.IdDbType),
					DataUtil.CreateParameter("WorkflowInstanceId", workflowInstanceId, DBUtils.IdDbType),
					DataUtil.CreateParameter("ItemID", itemID, DBUtils.IdDbType), 
					DataUtil.CreateParameter("TransactionID", transactionID, DbType.Guid),
					DataUtil.CreateParameter("Type", type, DbType.String),
					DataUtil.CreateParameter("Message", message));
			}
			catch (Exception)
			{
				// ignore, better to have server running than to have logging
			}
		}


		public static OcInternalLogEntry[] GetLogEntries(object projectID)
		{
			using (IDbConnection connection = DataUtil.CreateConnection())
			{
				if (connection.State == ConnectionState.Closed)
					connection.Open();

				System.Collections.ArrayList list = new System.Collections.ArrayList();
				using (IDataReader reader = DataUtil.ExecuteStoredProc(connection, CommandBehavior.Default, "LogGetByProjectID", DataUtil.CreateParameter("Project_ID", projectID, DbType.Int64)))
				{
					while (reader.Read())
					{
						// The reader columns must hold Int64 ids, and TransactionID must hold a
						// non-null Guid, or these casts throw.
						list.Add(new OcInternalLogEntry(GetLong(reader["UserID"]), GetLong(reader["ProjectID"]), 
							GetLong(reader["ItemID"]), GetDate(reader["Time"]), GetString(reader["Type"]), 
							GetString(reader["Message"]), (Guid)reader["TransactionID"]));
					}
				}
				return (OcInternalLogEntry[])list.ToArray(typeof(OcInternalLogEntry));
			}
		}

		/// <summary>
		/// -1 marks a missing id, for example a log row with no ItemID.
		/// </summary>
		private static long GetLong(object val)
		{
			if (val == null)
				return -1;
			if (val == DBNull.Value)
				return -1;
			return (long)val;
		}

		private static string GetString(object val)
		{
			if (val == DBNull.Value)				
				return null;
			return (string)val;
		}

		/// <summary>
		/// A missing time falls back to the current UTC time, not to a fixed value.
		/// </summary>
		private static DateTime GetDate(object val)
		{
			if (val == null)
				return DateTime.UtcNow;
			if (val == DBNull.Value)
				return DateTime.UtcNow;
			return (DateTime)val;
		}
	}
}
