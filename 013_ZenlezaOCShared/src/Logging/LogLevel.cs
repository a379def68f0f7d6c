/*
 * Log levels whose numbers rise with verbosity: Standard 1, Trace 2, Debug 3, with Warning set
 * apart at 0.
 */
namespace Zenleza.OC.Shared.Logging
{
	public enum LogLevel
	{
		/// <summary>
		/// Standard log level.
		/// </summary>
		Standard = 1,

		/// <summary>
		/// Trace log level.
		/// </summary>
		Trace = 2,

		/// <summary>
		/// Debug log level.
		/// </summary>
		Debug = 3,

		/// <summary>
		/// Warning log level; below Standard, so every log level filter lets it through.
		/// </summary>
		Warning = 0
	}
}
