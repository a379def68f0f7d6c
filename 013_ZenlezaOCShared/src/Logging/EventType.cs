namespace Zenleza.OC.Shared.Logging
{
	/// <summary>
	/// Valid event types for logging.
	/// </summary>
	public enum EventType
	{
		/// <summary>
		/// An information type event.
		/// </summary>
		Information = 5,
		/// <summary>
		/// An security success type event.
		/// </summary>
		SecuritySuccess = 4,
		/// <summary>
		/// An warning type event.
		/// </summary>
		Warning = 3,
		/// <summary>
		/// An security error type event.
		/// </summary>
		SecurityError = 2,
		/// <summary>
		/// An error type event.
		/// </summary>
		Error = 1,
		/// <summary>
		/// An item was deleted.
		/// </summary>
		Deleted = 6,
	}
}
