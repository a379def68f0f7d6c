namespace Zenleza.OC.Shared
{
    using System;
    using System.Data;    
	#region Summary
	/// <summary>
	/// An IDbConnection wrapper that reuses existing connections.
	/// </summary>
	#endregion
	public interface IDbConnectionProvider : IDisposable
	{
		/// <summary>
		/// Returns the current connection, which is reused by successive callers.
		/// </summary>
		IDbConnection GetConnection();		
		/// <summary>
		/// Replaces the connection; pass true to close the old one first.
		/// </summary>
		void CreateNewConnection(bool closeOldConnection);
	}
}
