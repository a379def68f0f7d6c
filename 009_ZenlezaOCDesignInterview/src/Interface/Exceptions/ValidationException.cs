/*
 * Exception keyed by a StatusInfo whose Message is looked up on each read from the "ErrorTexts"
 * resources, using the status code's string form.
 */
using System;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Interface.Exceptions {
    /// <summary>
    /// Carries a status and its format arguments; the message is the status code's error text.
    /// </summary>
    public class ValidationException : ApplicationException {
        private readonly object[] _args;
        private readonly StatusInfo _statusInfo;

        public ValidationException(StatusInfo status, object[] args) {
            _statusInfo = status;
            _args = args;
        }

        /// <summary>
        /// Supplies an empty array, so Arguments is not null after this constructor.
        /// </summary>
        public ValidationException(StatusInfo status)
            : this(status, new object[] { }) {
        }

        public override string Message {
            // The arguments are not inserted here; callers that need them must format the text
            // with Arguments.
            get { return OCMS.Localization.ResourceFacade.Instance.GetText("ErrorTexts", _statusInfo.Code.ToString()); }
        }

        public StatusInfo Status {
            get { return _statusInfo; }
        }

        public object[] Arguments {
            get { return _args; }
        }
    }
}
