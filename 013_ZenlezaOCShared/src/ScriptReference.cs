using System;
using System.ComponentModel;

namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Base class for a linked reference of a Script's Guid in the ResourceIndex, it's TypeInfo.
	/// Use this when an entity need to be linked to a guid that is not related by nature.
	/// </summary>
    public abstract class ScriptReference : IEntity, IComparable<ScriptReference>
	{
		#region members

		public event EventHandler OnChange;
		public event EventHandler OnDelete;

		#endregion
		#region constructors

		/// <summary>
		/// Use when creating new scriptreference objects that are to be saved to db for the first time.
		/// </summary>
		protected ScriptReference()
		{
			// Starts as new; Save clears the flag.
			NewObject = true;
		}
		#endregion

		/// <summary>
		/// Only marks the object and notifies OnDelete subscribers. Nothing is removed here, and no
		/// shown member resets Deleted.
		/// </summary>
		public void Delete()
		{
			Deleted = true;

			if (OnDelete != null)
			{ OnDelete(this, EventArgs.Empty); }
		}

		public bool Deleted { get; private set; }

		public bool Modified { get; private set; }

		public bool NewObject { get; private set; }

        public abstract int CompareTo(ScriptReference other);

		#region update events

		/// <summary>
		/// Copying to a local keeps an unsubscribe between the check and the call from nulling the
		/// handler.
		/// </summary>
		private void InvokeOnChange(EventArgs e)
		{
			var handler = OnChange;
			if (handler != null) handler(this, e);
		}

		private void InvokeOnDelete(EventArgs e)
		{
			var handler = OnDelete;
			if (handler != null) handler(this, e);
		}

		#endregion
		#region IEntity Members

		/// <summary>
		/// Only resets the flags. Nothing is written here, and Deleted is left as it is.
		/// </summary>
		public void Save()
		{
			NewObject = false;
			Modified = false;
		}

		/// <summary>
		/// This is implemented only for the Foundation.Core.IEntity interface and shouldn't be used
		/// as it is handled through the object's helper class.
		/// </summary>
		public void Save(object id)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// This is implemented only for the Foundation.Core.IEntity interface and shouldn't be used
		/// as it is handled through the object's helper class.
		/// </summary>
		public void InitNew()
		{
		}

        #endregion

		/// <summary>
		/// Object change monitor
		/// </summary>
		public IObjectChangedMonitor ChangeMonitor { get; set; }

		public abstract bool PropagateToChildren { get; set; }

		/// <summary>
		/// ScriptChangeMonitor treats a null ID as a not-yet-saved reference.
		/// </summary>
		public abstract object ID { get; }

		/// <summary>
		/// ScriptChangeMonitor subscribes to this event, so subclasses must raise it for changes to
		/// be recorded.
		/// </summary>
		public abstract event PropertyChangedEventHandler PropertyChanged;
	}
}
