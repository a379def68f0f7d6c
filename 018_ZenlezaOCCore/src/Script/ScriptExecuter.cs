using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Script;

namespace Zenleza.OC.Core.Script
{
	/// <summary>
	/// This abstract class represents a ScriptExecuter, ie. this class is responsible
	/// for executing the logic in scripts.
	///
	/// The type of script it can execute is dependant on the derivation of <see cref="ScriptExecuter"/>.
	/// </summary>
	public abstract class ScriptExecuter : IScriptExecuter
	{
		/// <summary>
		/// Fixed for the executer's lifetime: one executer serves one item and one script.
		/// </summary>
		private readonly IItemBase _currentItem;
		private readonly IScriptData _script;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptExecuter"/> class.
        /// </summary>
        /// <param name="currentItem">The current item.</param>
        /// <param name="script">The script.</param>
		protected ScriptExecuter(IItemBase currentItem, IScriptData script)
		{
			// Stored as given. DotNetExecuter reads both on every Execute.
			_currentItem = currentItem;
			_script = script;
		}

        /// <summary>
        /// Gets the current item.
        /// </summary>
        /// <value>The current item.</value>
		protected IItemBase CurrentItem
		{
			get { return _currentItem; }
		}

        /// <summary>
        /// Gets the script.
        /// </summary>
        /// <value>The script.</value>
		protected IScriptData Script
		{
			get { return _script; }
		}

        /// <summary>
        /// Executes the script.
        /// </summary>
        /// <param name="EventName">Name of the event.</param>
        /// <param name="Arguments">The arguments.</param>
        /// <returns>System.Object.</returns>
		public abstract object Execute(string EventName, ref object[] Arguments);
	}
}
