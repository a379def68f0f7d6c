/*
 * Carries the command stack's counter value at the moment StateChanged is raised. Handlers can
 * compare it with a value they saved earlier to tell whether they are back at the same point in
 * history.
 */
using System;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Summary description for CommandStackEventArgs.
	/// </summary>
	public class CommandStackEventArgs : EventArgs
	{
		#region member variables
		private readonly int _state;
		#endregion

		#region constructors
		public CommandStackEventArgs(int state)
		{
			_state = state;
		}
		#endregion

		#region properties
		public int State
		{
			get { return (this._state); }
		}
		#endregion

	}
}
