using System;
using System.Diagnostics;

namespace Zenleza.OC.Shared.Logging {
    /// <summary>
    /// Allows you to demarcate a region of interest or a method in the trace log. Instantiate at the beginning of the region and call Dispose at the end of the region or just let the object go out of scope.
    /// </summary>
    public class RegionTracer : ITraceSourceProxy, IDisposable {
        private readonly string _regionName; //For when we want to see the output in our trace logs.
        private readonly int _id;
        private readonly TraceSource _source; //We'll call TraceEvent on this.

        /// <summary>
        /// In this constructor, we initialize the trace bookmark and make the initial entry in the trace log.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="regionName">Name of the region.</param>
        /// <param name="id">The id.</param>
        public RegionTracer(TraceSource source, string regionName, int id) {
            _regionName = regionName;
            _id = id;
            _source = source;
            // Start is written on construction and Stop only in Dispose; there is no finalizer, so
            // use a using block to pair them. Both are ActivityTracing events, filtered out unless
            // the source switch allows them.
            _source.TraceEvent(TraceEventType.Start, _id, _regionName);
        }

        /// <summary>
        /// In this method, we dispose of the tracer and make the last entry in the trace log.
        /// </summary>
        public void Dispose() {
            // Every call writes another Stop record.
            _source.TraceEvent(TraceEventType.Stop, _id, _regionName);
        }

        /// <summary>
        /// Traces the event.
        /// </summary>
        /// <param name="traceEventType">Type of the trace event.</param>
        /// <param name="id">The id.</param>
        /// <param name="message">The message.</param>
        public void TraceEvent(TraceEventType traceEventType, int id, string message) {
            // Message text is prefixed with the region, e.g. "Load" and "done" give "Load:done".
            _source.TraceEvent(traceEventType, id, _regionName + ":" + message);
        }

        /// <summary>
        /// Traces the event. Same as TraceEvent(TraceEventType, int, string) except the output string is constructed at runtime.
        /// </summary>
        /// <param name="traceEventType">Type of the trace event.</param>
        /// <param name="id">The id.</param>
        /// <param name="messageDelegate">The message delegate.</param>
        public void TraceEvent(TraceEventType traceEventType, int id, Func<string> messageDelegate) {
            // The emitter goes in as the "{0}" argument, so the delegate runs only if a listener
            // formats the event, and braces in its text are not parsed as format items.
            _source.TraceEvent(traceEventType, id, "{0}", new LateMessageEmitter(_regionName, messageDelegate));
        }

        /// <summary>
        /// Traces the data.
        /// </summary>
        /// <param name="traceEventType">Type of the trace event.</param>
        /// <param name="id">The id.</param>
        /// <param name="data">The data object.</param>
        public void TraceData(TraceEventType traceEventType, int id, object data) {
            // Data is passed through without the region prefix the message methods add.
            _source.TraceData(traceEventType, id, data);
        }

        /// <summary>
        /// Traces the information.
        /// </summary>
        /// <param name="message">The message.</param>
        public void TraceInformation(string message) {
            _source.TraceInformation(_regionName + ":" + message);
        }

        /// <summary>
        /// Traces the transfer.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="message">The message.</param>
        /// <param name="relatedActivityId">The related activity id.</param>
        public void TraceTransfer(int id, string message, Guid relatedActivityId) {
            _source.TraceTransfer(id, _regionName + ":" + message, relatedActivityId);
        }

        private class LateMessageEmitter {
            private readonly Func<string> _messageDelegate;
            private readonly string _regionName; //For when we want to see the output in our trace logs.

            public LateMessageEmitter(string regionName, Func<string> messageDelegate) {
                // A tracer built with a null region name throws here, whereas the string overloads
                // just write ":message".
                if (regionName == null)
                    throw new ArgumentNullException("regionName");
                if (messageDelegate == null)
                    throw new ArgumentNullException("messageDelegate");
                _regionName = regionName;
                _messageDelegate = messageDelegate;
            }

            public override string ToString() {
                // Runs the delegate on every call, so once per listener that formats it.
                return _regionName + ":" + _messageDelegate();
            }
        }
    }
}
