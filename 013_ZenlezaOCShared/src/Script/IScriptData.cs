namespace Zenleza.OC.Shared.Script
{
	/// <summary>
	/// Summary description for IScriptData
	/// </summary>
	public interface IScriptData
	{
		/// <summary>
		/// The unique name used to load and save the script.
		/// </summary>
		string Name
		{ get; }
		/// <summary>
		/// The language that the code is compiled in.
		/// </summary>
		string Language
		{ get; }		
		string Code
		{ get; }
	}
}
