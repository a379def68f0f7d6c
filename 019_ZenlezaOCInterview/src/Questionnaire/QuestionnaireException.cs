/*
 * Serializable exception for questionnaire errors; its message constructors are internal to this
 * assembly, and the protected one restores it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Zenleza.OC.Interview.Questionnaire {
	[Serializable()]
	public class QuestionnaireException : Exception {

		internal QuestionnaireException() {
		}

		internal QuestionnaireException(string msg): base(msg) {
		}
		internal QuestionnaireException(string msg, Exception inner) : base(msg, inner) {
		}

		protected QuestionnaireException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}

	}
}
