/*
 * Contract for a log target. SupportsReading and SupportsWriting tell callers whether WriteEntry
 * and ReadEntries apply. Two independent filters can be configured: LogFilterLevel selects by
 * event type and LogLevelFilter selects by log level. A provider can also point to another
 * provider as its fallback.
 */
using System;

namespace Zenleza.OC.Shared.Logging
{
	/// <summary>
	/// Interface to a logging provider.
	/// </summary>
	public interface ILoggingProvider : IDisposable
	{
		/// <summary>
		/// The target log
		/// </summary>
		string Log
		{
			get;
			set;
		}

		/// <summary>
		/// The displayname of the target log
		/// </summary>
		string LogDisplayName
		{
			get;
			set;
		}

		/// <summary>
		/// Should be the "url" to the target log
		/// </summary>
		string LogLocation
		{
			get;
			set;
		}

		ILoggingProvider FallBackLoggingProvider
		{
			get;
			set;
		}

		bool SupportsReading
		{
			get;
		}

		bool SupportsWriting
		{
			get;
		}

		FilterLevel LogFilterLevel
		{
			get;
			set;
		}

		LogLevelFilter LogLevelFilter
		{
			get;
			set;
		}

		event EventHandler Disposed;

		/// <summary>
		/// Write an log entry to an logging provider.
		/// </summary>
		void WriteEntry(ILogEntry logEntry);

		/// <summary>
		/// Read log entries.
		/// </summary>
		LogEntryCollection ReadEntries();
	}
}
