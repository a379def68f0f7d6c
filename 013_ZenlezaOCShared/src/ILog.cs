namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Interface to an Logging system.
	/// </summary>
	public interface ILog
	{
		/// <summary>
		/// Writes an log entry
		/// </summary>
		/// <param name="type">An application defined entry type. Fx. ERROR, WARNING.</param>
		/// <param name="message">The log message.</param>
		/// <param name="itemID">An application specific ID for the logged item.</param>
		void Write(string type, string message, object itemID);
	}
}
