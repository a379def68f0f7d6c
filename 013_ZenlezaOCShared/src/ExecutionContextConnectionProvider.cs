/*
 * Supplies database connections from an execution context's service lookup, and refuses once
 * disposed.
 */
using System;
using System.Data;

namespace Zenleza.OC.Shared
{
	public class ExecutionContextConnectionProvider : IDbConnectionProvider, IDisposable
	{
		private bool _disposed;
		private IOcExecutionContext _context;

		public ExecutionContextConnectionProvider(IOcExecutionContext context)
		{
			_context = context;
		}

		#region IDbConnectionProvider Members

		/// <summary>
		/// Gets the default connection.
		/// </summary>
		public IDbConnection GetConnection()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException("Resource disposed.");
			}

			// Resolves the connection from the context on every call.
			return _context.Services.GetService<IDbConnection>();
		}

		public void CreateNewConnection(bool closeOldConnection)
		{
			// Always throws, because this provider cannot open connections itself.
			throw new NotSupportedException();
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Only drops the context reference; it closes no connection already handed out, and
		/// repeated calls do nothing.
		/// </summary>
		public void Dispose()
		{
			if (!_disposed)
			{
				_context = null;
				_disposed = true;
			}
		}

		#endregion
	}
}
