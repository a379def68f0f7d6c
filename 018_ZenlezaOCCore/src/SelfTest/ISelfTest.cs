namespace Zenleza.OC.Core.SelfTest
{
	/// <summary>
	/// Contains methods for checking any services ie. database or webservice dependency
	/// </summary>
	public interface ISelfTest
	{
		/// <summary>
		/// Short description of what the test checks.
		/// </summary>
		string Text { get; }

		/// <summary>
		/// Runs the check and reports success together with a reason.
		/// </summary>
		TestResult Test();
	}
}
