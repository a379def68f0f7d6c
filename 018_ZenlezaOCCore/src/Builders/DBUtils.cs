/*
 * Groups database type constants: identifiers map to DbType.Int64 and tokens to DbType.Binary.
 */
using System.Data;

namespace Zenleza.OC.Core.Builders
{
    internal class DBUtils
    {
        public const DbType IdDbType = DbType.Int64;
        public const DbType TokenDbType = DbType.Binary;

        private DBUtils()
        {
        }
    }
}
