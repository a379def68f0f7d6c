/*
 * Represents a log record whose constructors all chain down to one full constructor. That
 * constructor fills in defaults, checks the required strings and builds the metadata and file
 * collections. Most getters throw ObjectDisposedException once Dispose or the finalizer has run.
 * Disposal raises the Disposed event so holders can react. Subclasses can change selected fields
 * through the protected Set methods.
 */
using System;

namespace Zenleza.OC.Shared.Logging
{
	public class LogEntry : ILogEntry, IDisposable
	{
		string application;
		int eventID;
		string eventName;
		EventType eventType;
		FileItemCollection files;
		bool isDisposed;
		int logEntryID;
		LogLevel logLevel;
		MetadataItemCollection metaData;
		string subApplication;
		string system;
		DateTime timestamp;
		Guid transactionID;
		/// <summary>
		/// This is the shortest overload. It chains through the transaction overload, so the entry
		/// gets Guid.Empty as its transaction, logEntryID -1, empty metadata and the current UTC
		/// time.
		/// </summary>
		public LogEntry(string system, string application, string subApplication, int eventID, string eventName, EventType eventType, LogLevel logLevel)
			: this(system, application, subApplication, eventID, eventName, eventType, logLevel, Guid.Empty)
		{
		}

		public LogEntry(string system, string application, string subApplication, int eventID, string eventName, EventType eventType, LogLevel logLevel, MetadataItem[] metadata)
			: this(system, application, subApplication, eventID, eventName, eventType, logLevel, Guid.Empty, -1, metadata)
		{
		}

		public LogEntry(string system, string application, string subApplication, int eventID, string eventName, EventType eventType, LogLevel logLevel, Guid transactionID) : this(system, application, subApplication, eventID, eventName, eventType, logLevel, transactionID, -1)
		{
		}

		public LogEntry(string system, string application, string subApplication, int eventID, string eventName, EventType eventType, LogLevel logLevel, Guid transactionID, MetadataItem[] metadata) : this(system, application, subApplication, eventID, eventName, eventType, logLevel, transactionID, -1, metadata)
		{
		}

		public LogEntry(string system, string application, string subApplication, int eventID, string eventName, EventType eventType, LogLevel logLevel, Guid transactionID, int logEntryID) : this(system, application, subApplication, eventID, eventName, eventType, logLevel, transactionID, logEntryID, null)
		{
		}

		public LogEntry(string system, string application, string subApplication, int eventID, string eventName, EventType eventType, LogLevel logLevel, Guid transactionID, int logEntryID, MetadataItem[] metadata) : this(system, application, subApplication, eventID, eventName, eventType, logLevel, transactionID, logEntryID, metadata, DateTime.UtcNow)
		{
		}

		/// <summary>
		/// Only the four strings are null-checked, in this order; eventID, logEntryID and timestamp
		/// are taken as given. Example: new LogEntry("S", "A", "Sub", 7, "E", t, l) ends here with
		/// transactionID Guid.Empty, logEntryID -1, metadata null and timestamp DateTime.UtcNow.
		/// </summary>
		public LogEntry(string system, string application, string subApplication, int eventID, string eventName, EventType eventType, LogLevel logLevel, Guid transactionID, int logEntryID, MetadataItem[] metadata, DateTime timestamp)
		{
			if (system == null)
			{
				throw new ArgumentNullException("system");
			}

			if (application == null)
			{
				throw new ArgumentNullException("application");
			}

			if (subApplication == null)
			{
				throw new ArgumentNullException("subApplication");
			}

			if (eventName == null)
			{
				throw new ArgumentNullException("eventName");
			}

			this.system = system;
			this.application = application;
			this.subApplication = subApplication;
			this.eventID = eventID;
			this.eventName = eventName;
			this.eventType = eventType;
			this.logLevel = logLevel;
			this.transactionID = transactionID;
			this.logEntryID = logEntryID;
			this.timestamp = timestamp;

			// A null metadata array becomes an empty collection, so MetaData never returns null
			// for a constructed entry.
			if (metadata == null)
			{
				metaData = new MetadataItemCollection();
			}
			else
			{
				metaData = new MetadataItemCollection(metadata);
			}

			// Files always starts empty, because no constructor takes file attachments.
			files = new FileItemCollection();
			isDisposed = false;
		}

		public event EventHandler Disposed;

		protected virtual void OnDisposed()
		{
			if (Disposed != null)
			{
				Disposed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// These setters write the field directly and skip both the constructor's null checks and
		/// the disposed check.
		/// </summary>
		protected virtual void SetSystem(string value)
		{
			system = value;
		}

		protected virtual void SetApplication(string value)
		{
			application = value;
		}

		protected virtual void SetSubApplication(string value)
		{
			subApplication = value;
		}

		protected virtual void SetLogEntryID(int value)
		{
			logEntryID = value;
		}

		protected virtual void SetEventName(string value)
		{
			eventName = value;
		}

		protected virtual void SetTransactionID(Guid value)
		{
			transactionID = value;
		}

		/// <summary>
		/// This guard is used by most getters. Once isDisposed is set it stays set, since nothing
		/// clears it.
		/// </summary>
		private void checkDisposed()
		{
			if (isDisposed)
			{
				throw new ObjectDisposedException("LogEntry");
			}
		}

		public virtual string System
		{
			get {
				checkDisposed();
				return system;
			}
		}

		public virtual string Application
		{
			get {
				checkDisposed();
				return application;
			}
		}

		public virtual string SubApplication
		{
			get {
				checkDisposed();
				return subApplication;
			}
		}

		public virtual int EventID
		{
			get {
				checkDisposed();
				return eventID;
			}
		}

		public virtual string EventName
		{
			get {
				checkDisposed();
				return eventName;
			}
		}

		public virtual EventType EventType
		{
			get {
				checkDisposed();
				return eventType;
			}
		}

		public virtual Guid TransactionID
		{
			get {
				checkDisposed();
				return transactionID;
			}
		}

		public virtual MetadataItemCollection MetaData
		{
			get {
				checkDisposed();
				return metaData;
			}
		}

		/// <summary>
		/// Files, LogEntryID, Timestamp and LogLevel skip checkDisposed, so they still return
		/// values after disposal.
		/// </summary>
		public virtual FileItemCollection Files
		{
			get {
				return files;
			}
		}

		public int LogEntryID
		{
			get {
				return logEntryID;
			}
		}

		public DateTime Timestamp
		{
			get {
				return timestamp;
			}
		}

		public LogLevel LogLevel
		{
			get {
				return logLevel;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Marks the entry disposed and raises Disposed from the finally block, so both run even if
		/// the try block throws. The disposing flag is not consulted.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			try
			{
			}
			finally
			{
				isDisposed = true;
				OnDisposed();
			}
		}
		/// <summary>
		/// Runs only if Dispose was never called, because Dispose suppresses finalization. In that
		/// case Disposed handlers fire on the finalizer thread.
		/// </summary>
		~LogEntry()
		{
			Dispose(false);
		}
	}
}
