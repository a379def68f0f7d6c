using System;
using System.Data;
using Zenleza.Data;
using Zenleza.OC.Shared;

namespace Zenleza.DataExport
{
    /// <summary>
    /// Reads export definitions through the Export_Get_Name stored procedure.
    /// </summary>
    public class DatabaseDataLoader : IDataLoader
    {
        #region IDataLoader Members

        /// <summary>
        /// Loads an export document from the data store
        /// </summary>
        /// <param name="name">The name of the export</param>
        /// <param name="type">The type of the export (pdf/pdfxsl)</param>
        /// <param name="data">The export data</param>
        public void Load(string name, out string type, out string data)
        {
            using (IDbConnection connection = DataUtils.CreateConnection())
            using (IDataReader reader = DataUtil.ExecuteStoredProc(connection, CommandBehavior.SingleResult, "Export_Get_Name", DataUtil.CreateParameter("Name", name)))
            {
                // No row for the name raises ExportDefinitionNotFoundException; when several rows
                // come back, only the first is used.
                if (!reader.Read())
                    throw new ExportDefinitionNotFoundException("Could not find a definition for export named: \"" + name + "\" in the data store");

                // Export_Type is cast straight to string, so a NULL type in the database throws
                // InvalidCastException, while a NULL Export_Data becomes null.
                type = (string)reader["Export_Type"];
                data = reader["Export_Data"] == DBNull.Value ? null : (string)reader["Export_Data"];
            }
        }

        #endregion
    }
}
