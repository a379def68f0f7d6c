/*
 * Opens a SQL Server connection using Globals.ConnectionString and returns it already open. The
 * caller owns it and must dispose it.
 */
using System.Data;
using System.Data.SqlClient;

namespace Zenleza.DataExport
{
    public class DataUtils
    {
        public static IDbConnection CreateConnection()
        {
            var retval = new SqlConnection(Globals.ConnectionString);
            retval.Open();
            return retval;
        }
    }
}
