/*
 * Reads, writes, lists and deletes export definitions in the Export table. Single reads, name
 * listing and saves go through stored procedures, while the name search and delete use inline
 * parameterized SQL. Reads fill a DataExportDefinition field by field. Save chooses insert or
 * update from the id and sends the binary stamp back as an optimistic concurrency token, so a
 * definition should be loaded, changed and saved with its stamp kept. Each method creates its own
 * connection.
 */
namespace Zenleza.DataExport.Admin
{
    using System;
    using System.Data;
    using Zenleza.Data;
    using Zenleza.OC.Shared;
    using System.Data.SqlClient;
    
    /// <summary>
    /// Serializes DataExportDefinitions to/from the database
    /// </summary>
    public class DataExportDefinitionDatabaseHandler
    {
        /// <summary>
        /// Gets a DataExportDefinition
        /// </summary>
        /// <param name="id">an Export id</param>
        /// <returns>Returns a DataExportDefinition</returns>        
        public DataExportDefinition GetDataExportDefinition(int id)
        {
            DataExportDefinition def = new DataExportDefinition();
            // With CommandBehavior.CloseConnection, disposing the reader also closes the
            // connection created inline here, so the finally block is what releases it.
            IDataReader reader = DataUtil.ExecuteStoredProc(DataUtils.CreateConnection(), CommandBehavior.CloseConnection, "Export_Get", new[]
            {
               DataUtil.CreateParameter("Export_ID", id)
             });
            try
            {
                // Only the first row is used; no row for the id ends in RecordNotFoundException.
                if (!reader.Read())
                {
                    throw new RecordNotFoundException("Could not find Data Export Definition with name: " + id);
                }
                // The id is copied from the argument, not read from the row.
                def._id = id;
                // Direct casts require these columns to be non-null; a database null would fail
                // the cast with InvalidCastException.
                def.Name = (string)reader["Export_Name"];
                def.Type = (string)reader["Export_Type"];
                def.Data = (string)reader["Export_Data"];
                def._stamp = (byte[])reader["Export_Stamp"];
                
                int ordinal = reader.GetOrdinal("Export_QuestionnaireUID");
                // The questionnaire column may be null and holds a GUID: null stays null,
                // otherwise the GUID's standard dashed string form is stored.
                def.QuestionnaireUid = reader.IsDBNull(ordinal) ? null : reader.GetGuid(ordinal).ToString();
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }

            return def;
        }

        /// <summary>
        /// Gets a DataExportDefinition
        /// </summary>
        /// <param name="name">an Export name</param>
        /// <returns>Returns a DataExportDefinition</returns>
        public virtual DataExportDefinition GetDataExportDefinition(string name)
        {
            DataExportDefinition def = new DataExportDefinition();
            // Same read pattern as the id lookup but keyed by name, and virtual so a subclass can
            // replace the lookup.
            IDataReader reader = DataUtil.ExecuteStoredProc(DataUtils.CreateConnection(), CommandBehavior.CloseConnection, "Export_Get_Name", new[]
                                                                                                                                 {
                                                                                                                                     DataUtil.CreateParameter("Name", name)
                                                                                                                                 });
            try
            {
                if (!reader.Read())
                {
                    throw new RecordNotFoundException("Could not find Data Export Definition with ID: " + name);
                }

                // Unlike the id overload, the id here comes from the row.
                def._id = (int)reader["Export_ID"];
                def.Name = (string)reader["Export_Name"];
                def.Type = (string)reader["Export_Type"];
                def.Data = (string)reader["Export_Data"];
                def._stamp = (byte[])reader["Export_Stamp"];
                int ordinal = reader.GetOrdinal("Export_QuestionnaireUID");
                def.QuestionnaireUid = reader.IsDBNull(ordinal) ? null : reader.GetGuid(ordinal).ToString();
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }

            return def;
        }
        
        /// <summary>
        /// Saves a DataExportDefinition
        /// </summary>
        /// <param name="def">a DataExportDefinition</param>
        /// <returns>The saved DataExportDefinition</returns>
        public DataExportDefinition Save(DataExportDefinition def)
        {
            // Id 0 (a new, unsaved object) or -1 means insert; any other id means update of an
            // existing row.
            if (def._id == -1 || def._id == 0) 
            {
                IDataParameter id = DataUtil.CreateOutputParameter("Export_ID", DbType.Int32);
                // The new id and stamp come back as output parameters; a binary output needs an
                // explicit size, here 8 bytes.
                IDbDataParameter stamp = (IDbDataParameter)DataUtil.CreateOutputParameter("Export_Stamp", DbType.Binary);
                stamp.Size = 8;

                using (var connection = DataUtils.CreateConnection())
                {
                    // Null name, type and data are sent as empty strings, and a null questionnaire
                    // UID as DBNull.
                    DataUtil.ExecuteStoredProcNonQuery(connection, "Export_Insert", new[]
                    {
                        DataUtil.CreateParameter("Export_Name", def.Name ?? string.Empty), 
                        DataUtil.CreateParameter("Export_Type", def.Type ?? string.Empty),
                        DataUtil.CreateParameter("Export_Data", def.Data ?? string.Empty),
                        def.QuestionnaireUid != null ? DataUtil.CreateParameter("Export_QuestionnaireUID", def.QuestionnaireUid) : DataUtil.CreateParameter("Export_QuestionnaireUID", DBNull.Value),
                        id, stamp                         
                    });
                }

                // Output values stay on the parameter objects after the connection is disposed, so
                // the definition receives its new id and stamp here.
                def._id = (int)id.Value;
                def._stamp = (byte[])stamp.Value;
            }
            else
            {
                // The update sends the stamp read earlier and receives a fresh one in New_Stamp.
                IDbDataParameter newStamp = (IDbDataParameter)DataUtil.CreateOutputParameter("New_Stamp", DbType.Binary);
                newStamp.Size = 8;
                
                int result;
                using (var connection = DataUtils.CreateConnection())
                {
                    result = DataUtil.ExecuteStoredProcNonQuery(connection, "Export_Update", new[]
                    {
                        DataUtil.CreateParameter("Export_ID", def._id),
                        DataUtil.CreateParameter("Export_Name", def.Name ?? string.Empty), 
                        DataUtil.CreateParameter("Export_Type", def.Type ?? string.Empty),
                        DataUtil.CreateParameter("Export_Data", def.Data ?? string.Empty),
                        DataUtil.CreateParameter("Export_Stamp", def._stamp),
                        def.QuestionnaireUid != null ? DataUtil.CreateParameter("Export_QuestionnaireUID", def.QuestionnaireUid) : DataUtil.CreateParameter("Export_QuestionnaireUID", DBNull.Value),
                        newStamp
                    });
                }

                // Any count other than 1 is treated as a conflict; the definition keeps its old
                // stamp, so it has to be reloaded before another save can succeed.
                if (result != 1)
                {
                    throw new ConcurrencyException("The record you are trying to modify has been modified by another user since you read it.");
                }

                // Keeping the new stamp lets the same object be saved again without a false
                // conflict.
                def._stamp = (byte[])newStamp.Value;
            }

            return def;
        }
        
        /// <summary>
        /// Gets the names of all Export Definitions
        /// </summary>
        /// <returns>An array of names</returns>
        public String[] GetNames()
        {
            // Null for both filters lists names without filtering by type or search string.
            return GetNames(null, null);
        }

        /// <summary>
        /// Gets the names of all Export Definitions
        /// optionally filtered by type and a search string
        /// </summary>
        /// <param name="exportType">the export type to search for</param>
        /// <param name="searchString">the search string to be compared against title</param>
        /// <returns>An array of names</returns>
        public String[] GetNames(string exportType, string searchString)
        {
            var list = new System.Collections.ArrayList();
            using (var connection = DataUtils.CreateConnection())
            {
                // Both filters are declared as NVarChar of size 50.
                var exportTypeParam = new SqlParameter("exportType", SqlDbType.NVarChar, 50);
                exportTypeParam.Value = exportType;

                var searchStringParam = new SqlParameter("searchString", SqlDbType.NVarChar, 50);
                searchStringParam.Value = searchString;
                
                // Only the first result set is expected, and only its first column is read, as a
                // string.
                IDataReader reader = DataUtil.ExecuteStoredProc(connection, CommandBehavior.SingleResult, "Export_GetNames", new[]
                {
                    exportTypeParam, searchStringParam
                });

                try
                {
                    while (reader.Read())
                    {
                        list.Add(reader.GetString(0));
                    }
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                    }
                }
            }

            // The ArrayList is turned into a typed array, empty when no rows came back.
            return (String[])list.ToArray(typeof(String));
        }

        /// <summary>
        /// Gets array of DataExportItem which hold basic information; to be used for export listings
        /// </summary>
        /// <param name="matchString">the string to match against</param>
        /// <returns>Returns an array of DataExportItem</returns>
        public DataExportItem[] GetExportNamesLike(string matchString)
        {
            var list = new System.Collections.ArrayList();

            // matchString must not be null. Underscores are escaped for LIKE: "a_b" becomes
            // "a!_b", and with ESCAPE '!' the underscore then matches itself instead of any single
            // character.
            matchString = matchString.Replace("_", "!_");
            
            using (var connection = DataUtils.CreateConnection())
            {
                // The match string is wrapped in '%' on both sides, so this is a substring search:
                // "sales" finds "Q1 sales report".
                IDbCommand cmd = DataUtil.CreateCommand(
                    connection, 
                    "SELECT Export_name, Export_type, Export_QuestionnaireUID FROM Export WHERE Export_Name LIKE '%'+@match_string+'%' ESCAPE '!' ;", 
                    CommandType.Text
                    );
                cmd.Parameters.Add(DataUtil.CreateParameter("match_string", matchString));

                using (IDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The questionnaire column is read with GetValue().ToString() and becomes
                        // null for a database null.
                        var item = new DataExportItem(
                            reader.GetString(0), 
                            reader.GetString(1), 
                            reader.IsDBNull(2) ? null : reader.GetValue(2).ToString());
                        list.Add(item);
                    }
                }
            }

            return (DataExportItem[])list.ToArray(typeof(DataExportItem));
        }

        /// <summary>
        /// Deletes a DataExportDefinition
        /// </summary>
        /// <param name="name">an Export name</param>
        public void Delete(string name)
        {
            using (var connection = DataUtils.CreateConnection())
            {
                // Removes every row with exactly this name; a name with no row is not an error,
                // since the affected count is ignored.
                IDbCommand cmd = DataUtil.CreateCommand(connection, "delete from Export where Export_Name=@name", CommandType.Text);
                cmd.Parameters.Add(DataUtil.CreateParameter("name", name));
                cmd.ExecuteNonQuery();
            }
        }
    }
}
