/*
 * Forms the base of tracked records and keeps a change monitor, a deletion flag and three events.
 * Subscriptions to OnChange, OnDelete and PropertyChanged are stored in private delegate fields
 * and updated with a compare-and-swap loop. Subclasses raise notifications through
 * OnPropertyChanged, which fires PropertyChanged and then OnChange. A listener on OnChange
 * therefore hears of every property set without needing to know the property's name.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Zenleza.OC.Shared;


namespace Zenleza.OC.Core
{
	/// <summary>
	/// Base for tracked records. Modified, NewObject and Save all go through ChangeMonitor; NewObject
	/// and Save need it set, while Modified is false for a record that nothing monitors.
	/// </summary>
	public abstract class Entity : IEntity, INotifyPropertyChanged
	{
		private IObjectChangedMonitor _monitor;

		public IObjectChangedMonitor ChangeMonitor
		{
			get { return _monitor; }
			set { _monitor = value; }
		}

		public virtual void Delete()
		{
			// The flag is set before the handlers run, so an OnDelete handler sees Deleted as
			// true. Nothing shown here sets it back.
			Deleted = true;
			if (_onDelete != null)
				_onDelete(this, EventArgs.Empty);
		}

		public bool Deleted { get; private set; }

		public bool Modified
		{
			get { return _monitor != null && _monitor.Modified; }
		}

		public bool NewObject
		{
			get { return _monitor.IsNew; }
		}

	    private EventHandler _onChange = null;
		public event EventHandler OnChange
		{
            add
            {
                EventHandler initialValue;
                EventHandler computedValue;
                // The loop reads the current delegate list and builds a new one that includes the
                // handler. It stores the result only if the field still holds what was read; if
                // another thread changed it meanwhile, the loop retries, so no concurrent
                // subscription is lost.
                do
                {
                    initialValue = _onChange;
                    computedValue = (EventHandler)System.Delegate.Combine(initialValue, value);
                }
                while (System.Threading.Interlocked.CompareExchange(
                 ref _onChange, computedValue, initialValue) != initialValue);
            }
            remove
            {
                EventHandler initialValue;
                EventHandler computedValue;
                do
                {
                    initialValue = _onChange;
                    // Removing a handler that was never added leaves the list unchanged, and
                    // removing the last handler leaves the field null.
                    computedValue = (EventHandler)System.Delegate.Remove(initialValue, value);
                }
                while (System.Threading.Interlocked.CompareExchange(
                 ref _onChange, computedValue, initialValue) != initialValue);
            }
        }

        private EventHandler _onDelete = null;
		public event EventHandler OnDelete
		{
            add
            {
                EventHandler initialValue;
                EventHandler computedValue;
                do
                {
                    initialValue = _onDelete;
                    computedValue = (EventHandler)System.Delegate.Combine(initialValue, value);
                }
                while (System.Threading.Interlocked.CompareExchange(
                 ref _onDelete, computedValue, initialValue) != initialValue);
            }
            remove
            {
                EventHandler initialValue;
                EventHandler computedValue;
                do
                {
                    initialValue = _onDelete;
                    computedValue = (EventHandler)System.Delegate.Remove(initialValue, value);
                }
                while (System.Threading.Interlocked.CompareExchange(
                 ref _onDelete, computedValue, initialValue) != initialValue);
            }
        }

		public void Save()
		{
			// Saving only asks the monitor to clear its changes; nothing is written to storage in
			// this method.
			_monitor.ClearChanges();
		}

	    public void Save(object id)
	    {
	    }

	    public void InitNew()
	    {
	    }

		/// <summary>
		/// Each subclass supplies the identifier; SimpleEntity returns the value set by InitID.
		/// </summary>
		[Obsolete("Obsolete for some reason.")]
		public abstract object ID { get; }

		private PropertyChangedEventHandler _onPropertyChanged = null;
		public event PropertyChangedEventHandler PropertyChanged
		{
            add
            {
                PropertyChangedEventHandler initialValue;
                PropertyChangedEventHandler computedValue;
                do
                {
                    initialValue = _onPropertyChanged;
                    computedValue = (PropertyChangedEventHandler)System.Delegate.Combine(initialValue, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _onPropertyChanged, computedValue, initialValue) != initialValue);
            }
            remove
            {
                PropertyChangedEventHandler initialValue;
                PropertyChangedEventHandler computedValue;
                do
                {
                    initialValue = _onPropertyChanged;
                    computedValue = (PropertyChangedEventHandler)System.Delegate.Remove(initialValue, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _onPropertyChanged, computedValue, initialValue) != initialValue);
            }
        }

		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// PropertyChanged carries the property name, and OnChange follows with empty args for
			// listeners that only need to know something changed.
			if (_onPropertyChanged != null)
				_onPropertyChanged(this, e);
			if (_onChange != null)
				_onChange(this, EventArgs.Empty);
		}
	}
}
