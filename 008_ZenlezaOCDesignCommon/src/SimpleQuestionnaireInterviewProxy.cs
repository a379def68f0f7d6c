using System;
using System.Runtime.Serialization;

namespace Zenleza.OC.Design.Common {
	/// <summary>
	/// Serves in place of the methodXXX.QuestionnaireInterviewProxy class in
	/// older code that uses the new URS XML.
	/// </summary>
	[Serializable]
	public class SimpleQuestionnaireInterviewProxy: AbstractSimpleInterviewProxy {
		/// <summary>
		/// A proxy named "Old Plot 3" is referenced as "Questionnaire: Old Plot 3". The prefix
		/// keeps InterviewRef different from DisplayName and from a tree with the same name.
		/// </summary>
		public SimpleQuestionnaireInterviewProxy( string name ):base( name ) { }

		/// <summary>
		/// Special constructor for use by the serialization process.
		/// </summary>
		/// <param name="info">The object that holds all the state
		/// that need to be serialized or deserialized.</param>
		/// <param name="context">The source and destination context
		/// information for the serialization.</param>
		protected SimpleQuestionnaireInterviewProxy( SerializationInfo info , StreamingContext context )
			: base( info , context ) { }

		#region IInterviewProxy Members
		// how this proxy is perceived as a reference: must be different from DisplayName
		public override string InterviewRef { get { return "Questionnaire: " + DisplayName; } }
		#endregion
	}
}
