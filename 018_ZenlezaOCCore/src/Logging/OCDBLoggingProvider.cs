/*
 * Formats log entries as multi-line text and writes those that pass two filters to the database
 * through DbLogReaderWriter. WriteEntry calls CheckDisposed and then CanLogEntry, which compares
 * the entry's event type and log level with the provider's filter settings. Only entries that pass
 * are formatted by GetLogType and GetLogMessage and handed to DbLogReaderWriter.WriteLogMessage.
 * Except for Dispose and the Disposed event, each public member calls CheckDisposed first, so
 * after disposal they throw ObjectDisposedException. Both filters start at Errors until a caller
 * such as LoggingFacade sets them.
 */
using System;
using System.Data.Linq.Mapping;
using System.Text;
using System.Linq;
using Zenleza.OC.Shared.Logging;


namespace Zenleza.OC.Core.Logging
{
	/// <summary>
	/// The OCDBLoggingProvider logs entries to the database
	/// </summary>
	public class OCDBLoggingProvider : ILoggingProvider
	{
		#region Protected Methods

		/// <summary>
		/// Raises Disposed before setting the flag, so handlers can still use the provider's
		/// members during the event.
		/// </summary>
		protected void OnDisposed()
		{
			if (Disposed != null)
				Disposed(this, EventArgs.Empty);
			isDisposed = true;
		}

		#endregion Protected Methods

		// Test whether the object has been disposed and throw an exception if it has
		private void CheckDisposed()
		{
			// isDisposed is never reset, so disposal is permanent.
			if (isDisposed)
				throw new ObjectDisposedException("Zenleza.OC.Core.Logging.OCDBLoggingProvider");
		}

		// Test whether the filter level and log level filter are within limits for the entry
		private bool CanLogEntry(ILogEntry entry)
		{
			// A null entry is dropped without any error.
			if (entry == null)
				return false;

			// An entry passes when its EventType number is at or below logFilterLevel's number and
			// its LogLevel number is at or below logLevelFilter's number. For example, with a
			// filter value of 2, entries valued 0, 1 or 2 pass and an entry valued 3 is dropped.
			bool filterLevelIsOk = (int)this.logFilterLevel >= (int)entry.EventType;
			bool logLevelFilterIsOk = (int)this.logLevelFilter >= (int)entry.LogLevel;

			return filterLevelIsOk && logLevelFilterIsOk;
		}

		/// <summary>
		/// Null text fields and null metadata values print as "(null)".
		/// </summary>
		private string GetLogMessage(ILogEntry entry)
		{
			// Writes one "Label: value" line per entry field in a fixed order, then the metadata,
			// then the names of any attached files.
			StringBuilder builder = new StringBuilder();

			builder.Append("Application: ");
			builder.Append(entry.Application != null ? entry.Application : nullConstant);
			builder.Append(Environment.NewLine);
			builder.Append("EventID: ");
			builder.Append(entry.EventID.ToString());
			builder.Append(Environment.NewLine);
			builder.Append("EventName: ");
			builder.Append(entry.EventName != null ? entry.EventName : nullConstant);
			builder.Append(Environment.NewLine);
			builder.Append("EventType: ");
			builder.Append(entry.EventType.ToString());
			builder.Append(Environment.NewLine);
			builder.Append("LogEntryID: ");
			builder.Append(entry.LogEntryID.ToString());
			builder.Append(Environment.NewLine);
			builder.Append("LogLevel: ");
			builder.Append(entry.LogLevel.ToString());
			builder.Append(Environment.NewLine);
			builder.Append("SubApplication: ");
			builder.Append(entry.SubApplication != null ? entry.SubApplication : nullConstant);
			builder.Append(Environment.NewLine);
			// Concatenation turns a null System into empty text instead of the "(null)" marker
			// used for the other text fields.
			builder.Append("System: " + entry.System + Environment.NewLine);
			// Uses the format from DateTimeUtilities with the invariant culture, so the text does
			// not change with the server's locale settings.
			string ts = entry.Timestamp.ToString(DateTimeUtilities.GetZenlezaUtcDateTimeFormat(), System.Globalization.DateTimeFormatInfo.InvariantInfo);
			builder.Append("TimeStamp: ");
			builder.Append(ts);
			builder.Append(Environment.NewLine);
			builder.Append("TransactionID: ");
			builder.Append(entry.TransactionID.ToString());
			builder.Append(Environment.NewLine);
			if (entry.MetaData != null)
			{
				builder.Append("Metadata:");
				builder.Append(Environment.NewLine);
				foreach (MetadataItem item in entry.MetaData)
				{
					// Each metadata item takes two lines, its name and then its value's
					// ToString(), both indented by two spaces.
					builder.Append(' ', 2);
					builder.Append(item.Name);
					builder.Append(Environment.NewLine);
					builder.Append(' ', 2);
					builder.Append(item.Value != null ? item.Value.ToString() : nullConstant);
					builder.Append(Environment.NewLine);
				}
			}
			// Only file names are written; the header says the file contents were not stored in
			// this log.
			if (entry.Files != null && entry.Files.Count > 0)
			{
				builder.Append("The following files where attached to the log entry, but could not be written to the OC log:");
				foreach (IFileItem file in entry.Files)
				{
					builder.Append(' ', 2);
					builder.Append(file.FileName);
					builder.Append(Environment.NewLine);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Joins event type and log level names with a bar; for example, values X and Y give "X|Y".
		/// </summary>
		private string GetLogType(ILogEntry entry)
		{
			return entry.EventType + "|" + entry.LogLevel;
		}

		#region Fields

		private const string nullConstant = "(null)";

		private readonly LogEntryCollection entries = new LogEntryCollection();

		// This also matches the default value of the provider
		private FilterLevel logFilterLevel = FilterLevel.Errors;
		private LogLevelFilter logLevelFilter = LogLevelFilter.Errors;

		private ILoggingProvider fallBackLoggingProvider;
		private bool isDisposed;
		private string log;
		private string logDisplayName;
		private string logLocation;

		#endregion Private Fields

		#region ILogBuffer Members

		/// <summary>
		/// Entries rejected by CanLogEntry, including null, return without any database call.
		/// </summary>
		public void WriteEntry(ILogEntry logEntry)
		{
			this.CheckDisposed();
			if (!this.CanLogEntry(logEntry))
				return;


			string logType = GetLogType(logEntry);
			string logMessage = GetLogMessage(logEntry);

			// The database receives the literal "-1", the type string, the formatted text,
			// Guid.Empty and two nulls. The entry's own TransactionID appears only inside the
			// message text.
			Shared.Logging.DbLogReaderWriter.WriteLogMessage((-1).ToString(), logType, logMessage, Guid.Empty, null, null);
		}

		#endregion ILogBuffer Members

		#region ILoggingProvider Members

		public ILoggingProvider FallBackLoggingProvider
		{
			get
			{
				this.CheckDisposed();
				return fallBackLoggingProvider;
			}
			set
			{
				this.CheckDisposed();
				fallBackLoggingProvider = value;
			}
		}

		public string LogLocation
		{
			get
			{
				this.CheckDisposed();
				return logLocation;
			}
			set
			{
				this.CheckDisposed();
				logLocation = value;
			}
		}

		public string LogDisplayName
		{
			get
			{
				this.CheckDisposed();
				return logDisplayName;
			}
			set
			{
				this.CheckDisposed();
				logDisplayName = value;
			}
		}

		#endregion ILoggingProvider Members

		#region ILogReader Members

		public bool SupportsReading
		{
			get
			{
				this.CheckDisposed();
				return false;
			}
		}

		public LogLevelFilter LogLevelFilter
		{
			get
			{
				this.CheckDisposed();
				return logLevelFilter;
			}
			set
			{
				this.CheckDisposed();
				logLevelFilter = value;
			}
		}

		public LogEntryCollection ReadEntries()
		{
			this.CheckDisposed();
			return entries;
		}

		#endregion ILogReader Members

		#region ILogBuffer Members

		public string Log
		{
			get
			{
				this.CheckDisposed();
				return log;
			}
			set
			{
				this.CheckDisposed();
				log = value;
			}
		}

		#endregion ILogBuffer Members

		#region IDisposable Members

		public event EventHandler Disposed;

		#endregion IDisposable Members

		#region ILogWriter Members

		public bool SupportsWriting
		{
			get
			{
				this.CheckDisposed();
				return true;
			}
		}

		public FilterLevel LogFilterLevel
		{
			get
			{
				this.CheckDisposed();
				return logFilterLevel;
			}
			set
			{
				this.CheckDisposed();
				logFilterLevel = value;
			}
		}

		#endregion ILogWriter Members

		#region IDisposable Members

		/// <summary>
		/// Only sets the flag; SuppressFinalize stops the finalizer from repeating that step.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			isDisposed = true;
		}

		/// <summary>
		/// The finalizer only sets the same disposed flag.
		/// </summary>
		~OCDBLoggingProvider()
		{
			Dispose(false);
		}

		#endregion IDisposable Members
	}
}
