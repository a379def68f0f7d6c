/*
 * Describes one logged event as a read-only record. It gives its origin (system, application,
 * sub-application), what happened (event id, name, event type, log level), its timestamp and
 * transaction id, and attached metadata and files.
 */
using System;

namespace Zenleza.OC.Shared.Logging
{
	/// <summary>
	/// Describes a log entry
	/// </summary>
	public interface ILogEntry : IDisposable
	{
		/// <summary>
		/// The system.
		/// </summary>
		string System
		{
			get;
		}

		/// <summary>
		/// The application.
		/// </summary>
		string Application
		{
			get;
		}

		/// <summary>
		/// The sub application.
		/// </summary>
		string SubApplication
		{
			get;
		}		
		
		/// <summary>
		/// The event id.
		/// </summary>
		int EventID
		{
			get;
		}

		/// <summary>
		/// The log entry id of the event.
		/// </summary>
		int LogEntryID
		{
			get;
		}

		/// <summary>
		/// The event name.
		/// </summary>
		string EventName
		{
			get;
		}

		/// <summary>
		/// The event type.
		/// </summary>
		EventType EventType
		{
			get;
		}

		/// <summary>
		/// The log level. (Standard, Trace, Debug)
		/// </summary>
		LogLevel LogLevel
		{
			get;
		}

		/// <summary>
		/// The id of the transaction that this event occured in.
		/// </summary>
		Guid TransactionID
		{
			get;
		}

		MetadataItemCollection MetaData
		{
			get;
		}

		FileItemCollection Files
		{
			get;
		}

		DateTime Timestamp
		{
			get;
		}

		/// <summary>
		/// Entries are IDisposable and raise Disposed, so holders of an entry can learn when it has
		/// been released.
		/// </summary>
		event EventHandler Disposed;
	}
}
