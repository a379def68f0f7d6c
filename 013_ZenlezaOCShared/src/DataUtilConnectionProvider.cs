using System;
using System.Data;

namespace Zenleza.OC.Shared
{
    /// <summary>
    /// A IDbConnectionProvider implementation that wraps the DataUtil
    /// </summary>
    public class DataUtilConnectionProvider : IDbConnectionProvider, IDisposable
    {
        private IDbConnection _connection;
        private readonly object _connectionSyncRoot = new object();

        public DataUtilConnectionProvider()
        { }

        public DataUtilConnectionProvider(IDbConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Gets the object connection.
        /// </summary>
        public IDbConnection GetConnection()
        {
            if (_connection == null)
            {
                // Double-checked creation, so only one connection is opened per provider when
                // threads race.
                lock (_connectionSyncRoot)
                    if (_connection == null)
                        _connection = DataUtil.CreateConnection();
            }

            return _connection;
        }

        /// <summary>
        /// Create a new connection. If a connection exists and closeOldConnection is true the connection will be
        /// closed.
        /// </summary>
        public void CreateNewConnection(bool closeOldConnection)
        {
            // With closeOldConnection false, the previous connection is replaced but left open,
            // and its owner must close it.
            if (closeOldConnection && _connection != null)
                _connection.Close();

            _connection = DataUtil.CreateConnection();
        }

        public void Dispose()
        {
            // Only closes the current connection; connections replaced earlier are not tracked.
            if (_connection != null && _connection.State != ConnectionState.Closed)
                _connection.Close();
        }
    }
}
