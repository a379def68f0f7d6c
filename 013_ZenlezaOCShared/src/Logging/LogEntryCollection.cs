/*
 * Keeps an ordered list of ILogEntry values and reports each insert, remove, replace and clear
 * made through its list interface as a CollectionChange event.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Zenleza.OC.Shared.Logging
{
	public class LogEntryCollection : CollectionBase
	{
		public event CollectionChangeEventHandler CollectionChange;

		protected virtual void OnCollectionChange(CollectionChangeEventArgs args)
		{
			if (CollectionChange != null)
			{
				CollectionChange(this, args);
			}
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// Clear reports a single Refresh with a null element rather than one Remove per entry.
			OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
		}

		/// <summary>
		/// A replacement is reported as a Remove of the old entry followed by an Add of the new
		/// one, so listeners see two events.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			CollectionChangeEventArgs collectionChangeEventArg = new CollectionChangeEventArgs(CollectionChangeAction.Remove, oldValue);
			OnCollectionChange(collectionChangeEventArg);
			collectionChangeEventArg = new CollectionChangeEventArgs(CollectionChangeAction.Add, newValue);
			OnCollectionChange(collectionChangeEventArg);
		}

		/// <summary>
		/// Runs before inserts, sets and removes made through List, and rejects null or any
		/// non-ILogEntry value with ArgumentException.
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (!(value is ILogEntry))
			{
				throw new ArgumentException("value must be of type ILogEntry", "value");
			}
		}

		public ILogEntry this[int index]
		{
			get {
				return (ILogEntry)List[index];
			}
			set {
				List[index] = value;
			}
		}

		public int Add(ILogEntry value)
		{
			return List.Add(value);
		}

		public int IndexOf(ILogEntry value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(ILogEntry value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Sorting goes through InnerList, which bypasses validation and raises no CollectionChange
		/// event.
		/// </summary>
		public void Sort()
		{
			InnerList.Sort();
		}

		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}

		public void Sort(int index, int count, IComparer comparer)
		{
			InnerList.Sort(index, count, comparer);
		}

		/// <summary>
		/// The error flag makes direct calls fail to compile. Calls made through a CollectionBase
		/// or IList reference still reach the base removal.
		/// </summary>
		[Obsolete("RemoveAt is not supported by the LogEntryCollection.", true)]
		public void RemoveAt(int index)
		{
		}
	}
}
