/*
 * Scopes a System.Diagnostics correlation activity for as long as the object lives. Construction
 * logs a transfer to a new activity ID and makes that ID current. Dispose logs a transfer back and
 * restores the saved ID, so a using block keeps activities nested.
 */
using System;
using System.Diagnostics;

namespace Zenleza.OC.Shared.Logging {
    public class TraceTransfer : IDisposable {
        private readonly Guid _oldActivityId;
        private readonly int _id;
        private readonly string _messageBegin;
        private readonly string _messageEnd;
        private readonly ITraceSourceProxy _proxy;

        public TraceTransfer(ITraceSourceProxy proxy, string messageBegin, string messageEnd, int id) {
            _id = id;
            _messageBegin = messageBegin;
            _messageEnd = messageEnd;
            _proxy = proxy;

            _oldActivityId = Trace.CorrelationManager.ActivityId;
            var newActivityId = Guid.NewGuid();

            // The transfer is logged before the switch, so the begin message is recorded under the
            // old activity and points to the new one.
            _proxy.TraceTransfer(_id, _messageBegin, newActivityId);

            Trace.CorrelationManager.ActivityId = newActivityId;
        }

        public void Dispose() {
            // The end message is logged while the new activity is still current, and only then is
            // the old ID put back.
            _proxy.TraceTransfer(_id, _messageEnd, _oldActivityId);
            Trace.CorrelationManager.ActivityId = _oldActivityId;
        }
    }
}
