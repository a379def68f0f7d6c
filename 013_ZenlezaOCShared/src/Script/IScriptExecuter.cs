namespace Zenleza.OC.Shared.Script
{
	/// <summary>
	/// Summary description for IScriptExecuter.
	/// </summary>
	public interface IScriptExecuter
	{
		/// <summary>
		/// Runs the handler for the named event; the handler may change the arguments, which are
		/// passed by reference.
		/// </summary>
		object Execute(string EventName, ref object[] Arguments);
	}
}
