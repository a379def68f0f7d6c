namespace Zenleza.OC.Interview.Runtime
{
	/// <summary>
	/// Chooses when question values are bound to page controls: at session creation, on demand, or
	/// by page script.
	/// </summary>
	public enum QuestionnaireBinding
	{
		/// <summary>
		/// This binds questions with initial values at session creation time.
		/// Some controls only allow columns as values, so combining the questionnaire items into
		/// temporary records, and setting initial values at binding time is necessary
		/// </summary>
		Eager,

		/// <summary>
		/// This binds the questions as they are needed.
		/// This means that the binding is fast, but only works for controls where the
		/// binding can be lazy
		/// </summary>
		Lazy,

		/// <summary>
		/// States that the binding for questions should be handled using script in the page.
		/// This is slow, and not recommended for use, but might be the only option for some
		/// custom controls
		/// </summary>
		NoBinding
	}
}
