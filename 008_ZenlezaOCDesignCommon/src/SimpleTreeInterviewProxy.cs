using System;
using System.Runtime.Serialization;

namespace Zenleza.OC.Design.Common {
	/// <summary>
	/// Serves in place of the methodXXX.SimpleTreeInterviewProxy class in
	/// older code that uses the new URS XML.
	/// </summary>
	[Serializable]
	public class SimpleTreeInterviewProxy: AbstractSimpleInterviewProxy {
		/// <summary>
		/// A proxy named "Old Plot 3" is referenced as "Tree: Old Plot 3". It stays distinct from a
		/// questionnaire of the same name and from its own DisplayName.
		/// </summary>
		public SimpleTreeInterviewProxy( string name ):base( name ) { }

		/// <summary>
		/// Special constructor for use by the serialization process.
		/// </summary>
		/// <param name="info">The object that holds all the state
		/// that need to be serialized or deserialized.</param>
		/// <param name="context">The source and destination context
		/// information for the serialization.</param>
		protected SimpleTreeInterviewProxy( SerializationInfo info , StreamingContext context )
			: base( info , context ) { }

		#region IInterviewProxy Members
		// how this proxy is perceived as a reference: must be different from DisplayName
		public override string InterviewRef { get { return "Tree: " + DisplayName; } }
		#endregion
	}
}
