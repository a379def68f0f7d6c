namespace Zenleza.OC.Shared.Logging
{
	/// <summary>
	/// Describes what events to log by the provider.
	/// </summary>
	public enum FilterLevel
	{
		/// <summary>
		/// All event types are logged.
		/// </summary>
		Information = 5,
		/// <summary>
		/// Security success, warning, security error and error event types are logged.
		/// </summary>
		SecuritySuccess = 4,
		/// <summary>
		/// Error and warning event types are logged.
		/// </summary>
		Warning = 3,
		/// <summary>
		/// Security error and error event types are logged.
		/// </summary>
		SecurityError = 2,
		/// <summary>
		/// Only error events types are logged.
		/// </summary>
		Error = 1,
		/// <summary>
		/// No events are logged.
		/// </summary>
		None = 0,
		/// <summary>
		/// Only error events types are logged, the same as Error.
		/// </summary>
		Errors = Error,
		/// <summary>
		/// The provider picks its entries by type itself instead of by level.
		/// </summary>
		OnlyLogThisType = 6
	}
}
