namespace Zenleza.OC.Shared
{
	#region Using directives.


	#endregion

	#region Summary
	/// <summary>
	/// Connection information provider.
	/// </summary>
	#endregion
	public interface IOcConfiguration
	{
		/// <summary>
		/// The connection string for the database.
		/// </summary>
		string ConnectionString { get; }
	}
}
