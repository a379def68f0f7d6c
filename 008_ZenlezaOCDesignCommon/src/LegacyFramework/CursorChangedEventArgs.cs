using System;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Event Args to propagate cursor changes.
	/// </summary>
	public class CursorChangedEventArgs : EventArgs
	{
		#region Member Variables
		/// <summary>
		/// May be null; nothing here checks it.
		/// </summary>
		private readonly Cursor _cursor;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="currentCursor"></param>
		public CursorChangedEventArgs(Cursor currentCursor)
		{
			_cursor = currentCursor;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The cursor in effect when the event was raised.
		/// </summary>
		public Cursor CurrentCursor
		{
			get { return (this._cursor); }
		}
		#endregion
	}
}
