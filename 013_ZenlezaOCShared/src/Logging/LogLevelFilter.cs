/*
 * Log level thresholds that reuse LogLevel's numbers; Errors and ErrorsAndWarnings are aliases for
 * the values of Standard and Trace.
 */
namespace Zenleza.OC.Shared.Logging
{
	public enum LogLevelFilter
	{
		Standard = 1,

		Trace = 2,

		Debug = 3,

		/// <summary>
		/// None!.
		/// </summary>
		None = 0,

		/// <summary>
		/// Only Standard and Warning entries are logged.
		/// </summary>
		Errors = Standard,

		/// <summary>
		/// Standard and Trace entries are logged.
		/// </summary>
		ErrorsAndWarnings = Trace
	}
}
