using System;

namespace Zenleza.OC.Shared.Logging
{
	/// <summary>
	/// Do Nothing Logging provider
	/// </summary>
	public class DoNothingProvider : ILoggingProvider, IDisposable
	{
		/// <summary>
		/// write Log entry
		/// </summary>
		/// <param name="logEntry">The log entry, which is ignored.</param>
		public void WriteEntry(ILogEntry logEntry)
		{	
		}

        /// <summary>
        /// Gets or Sets the fallback logging provider. NB! Not implemented, as this provider doesn't do anything.
        /// </summary>
        public ILoggingProvider FallBackLoggingProvider
        {
            // The setters ignore their values, so every getter returns the same constant whatever
            // was assigned.
            get { return null; }
            set {}
        }


        /// <summary>
        /// Gets or Sets the Log Location.
        /// </summary>
        public string LogLocation
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Gets or Sets the LogDisplayName
        /// </summary>
        public string LogDisplayName
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Gets True if reading entries from this ProviIder is supported. If not, LogEntries will return an
        /// empty collection.
        /// </summary>
        public bool SupportsReading
        {
            get { return false; }
        }
        /// <summary>
        /// Returns an empty collection, as this provider doesn't store anything.
        /// </summary>
        /// <returns>An empty <see cref="LogEntryCollection"/>.</returns>
        public LogEntryCollection ReadEntries()
        {
            // A fresh empty collection on each call, never null.
            return new LogEntryCollection();
        }

        /// <summary>
        /// Gets or sets the Log.
        /// </summary>
        public string Log
        {
            get { return null; }
            set { }
        }

        /// <summary>
        ///  An event that occurs when the Dispose method is called
        /// </summary>
        public event EventHandler Disposed;

		/// <summary>
		/// An event that occurs when the Dispose method is called
		/// </summary>
		/// <param name="e">The event args</param>
		public virtual void OnDisposed(EventArgs e)
		{            
			// The handler is read twice without a local copy, so a subscriber removed between the
			// check and the call can cause a NullReferenceException.
			if (Disposed != null)
				Disposed(this, e);
		}

        /// <summary>
        /// Gets if writing to this ILogger is supported. If not, nothing will happend when Write is called.
        /// </summary>
        public bool SupportsWriting
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or Sets the FilterLevel.Perform no filtering.
        /// </summary>
        public FilterLevel LogFilterLevel
        {
            get { return FilterLevel.None; }
            set {}
        }

        /// <summary>
        /// Gets or Sets the FilterLevel. No filtering is performed.
        /// </summary>
        public LogLevelFilter LogLevelFilter
        {
            // Debug is returned as the level at which nothing is filtered out.
            get { return LogLevelFilter.Debug; }
            set { }
        }

        /// <summary>
        /// Dispose Method
        /// </summary>
        public void Dispose()
        {
            // Only raises Disposed; there are no resources to release, and each call raises the
            // event again.
            OnDisposed(new EventArgs());
        }
	}
}
