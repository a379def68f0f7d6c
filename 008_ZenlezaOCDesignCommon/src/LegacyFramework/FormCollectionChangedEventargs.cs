using System;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Event Args to propogate changes in a FormCollection Collection
	/// </summary>
	public class FormCollectionChangedEventargs : EventArgs
	{
		#region Member Variables
		/// <summary>
		/// Object that added or removed the form; may be null.
		/// </summary>
		private readonly object _creator;
		private readonly Form _form;
		/// <summary>
		/// True when the form was added to the collection, false when it was removed.
		/// </summary>
		private readonly bool _isAdded;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="isAdded"></param>
		/// <param name="form"></param>
		/// <param name="creator"></param>
		public FormCollectionChangedEventargs(bool isAdded, Form form, object creator)
		{
			_form = form;
			_isAdded = isAdded;
			_creator = creator;
		}
		#endregion

		#region Properties
		public Form Form
		{
			get { return (this._form); }
		}

		public bool IsAdded
		{
			get { return (this._isAdded); }
		}

		public object Creator
		{
			get { return (this._creator); }
		}
		#endregion
	}
}
