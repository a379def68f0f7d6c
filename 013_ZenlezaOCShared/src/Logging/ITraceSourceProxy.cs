namespace Zenleza.OC.Shared.Logging
{
    using System;
    using System.Diagnostics;

    #region Summary
    /// <summary>
    /// A proxy for a TraceSource that caches TraceXXX() method calls before
    /// the TraceSource has been created. After the TraceSource has been created
    /// the cache is flushed and all cached method invocations are sent to the
    /// TraceSource.
    /// </summary>
    #endregion
    public interface ITraceSourceProxy : IDisposable 
    {
        /// <summary>
        /// Writes a message, format string and an argument list to the cache or TraceSource
        /// </summary>
        void TraceEvent(TraceEventType traceEventType, int id, string message);

        /// <summary>
        /// Writes a message to the TraceSource but doesn't request the message until it has been posted.
        /// </summary>
        void TraceEvent(TraceEventType traceEventType, int id, Func<string> messageDelegate);

        /// <summary>
        /// Writes a message and a data object to the TraceSource
        /// </summary>
        void TraceData(TraceEventType traceEventType, int id, object data);

        /// <summary>
        /// Writes an information trace event message to the TraceSource
        /// </summary>
        void TraceInformation(string message);

        /// <summary>
        /// Writes a transfer trace event message and unique identifier for a related activity to the TraceSource.
        /// </summary>
        void TraceTransfer(int id, string message, Guid relatedActivityId);
    }
}
