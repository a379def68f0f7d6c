namespace Zenleza.OC.Shared
{
	#region Using directives.

	using System.Collections;
	using System.Collections.Generic;
	using Zenleza.OC.Shared;

	#endregion

	#region Summary
	/// <summary>
	/// Intended to provide access to the server parameters table in the project store. Currently not used.
	/// </summary>
	#endregion
	public interface IOcServerParameters : IDictionary	
	{
		/// <summary>
		/// Returns the named parameter.
		/// </summary>
		OCServerParameter GetParameter(string name);
		/// <summary>
		/// Sets a parameter's value together with its description.
		/// </summary>
		void SetParameter(string name, string value, string description);
		void SetParameter(OCServerParameter param);
		/// <summary>
		/// Reads the parameters again from the store.
		/// </summary>
		void Reload();
	}
}
