/*
 * Typed, serializable list of Purpose objects built on CollectionBase that raises events when its
 * contents change. Changes made through the base List property (Add, Insert, Remove, indexer set,
 * Clear) reach the OnXxxComplete overrides, which fire PurposeAdded, PurposeRemoved or Cleared,
 * and then Changed. Reads and the copy constructor use InnerList directly and raise nothing.
 * Serialization stores only the underlying ArrayList under the key "InnerList", so event
 * subscribers are never persisted.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Zenleza.OC.Design.Interview.Business.Services
{
	[Serializable] public class PurposeCollection : CollectionBase, ISerializable
	{
		public PurposeCollection ()
		{
		}
		
		/// <summary>
		/// Fills InnerList directly, so no events fire. Each element is cast to Purpose, so any
		/// other element type throws InvalidCastException.
		/// </summary>
		public PurposeCollection (IList copyFrom)
		{
		  foreach (Purpose purpose in copyFrom)
		    InnerList.Add(purpose);
		}

		/// <summary>
		/// Must read the same "InnerList" key that GetObjectData writes, and hands the list to the
		/// copy constructor to repopulate.
		/// </summary>
		public PurposeCollection (SerializationInfo info, StreamingContext context)
		: this((IList)info.GetValue("InnerList", typeof(ArrayList))) {}

		public Purpose this[int index]
		{
			get { return (Purpose)InnerList[index]; }
			// Setting goes through List, so OnSetComplete reports both the removal of the old item
			// and the addition of the new one.
			set { List[index] = value; }
		}

		#region ISerializable member
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		 	info.AddValue("InnerList", InnerList);
		}
		#endregion

		public int Add(Purpose purpose)
		{
			return List.Add(purpose);
		} 

		public int IndexOf(Purpose purpose) 
		{
			return InnerList.IndexOf(purpose);
		} 

		public void Insert(int index, Purpose purpose)
		{
			List.Insert(index, purpose);
		} 

		/// <summary>
		/// A purpose not in the list gives index -1 and is silently ignored. Otherwise removal
		/// through List raises PurposeRemoved and Changed.
		/// </summary>
		public void Remove(Purpose purpose) 
		{
			int index = InnerList.IndexOf(purpose);
			if (index >= 0)
				List.RemoveAt(index);
		} 

		public bool Contains(Purpose purpose) 
		{
			return InnerList.Contains(purpose);
		}

		public override string ToString()
		{
		  System.Text.StringBuilder result = new System.Text.StringBuilder();
          // Appends each name followed by a comma, then trims the last comma: names A and B build
          // "A,B," and return "A,B". An empty collection skips the trim.
          foreach (Purpose p in this)
            result.Append(p.Name + ",");
          if (result.Length > 0)
            result.Remove(result.Length - 1, 1);
			return result.ToString();
		}

		public static explicit operator string[] (PurposeCollection purposes)
		{
		  string[] myPurposes = new string[purposes.Count];
          int counter = 0;
          foreach (Purpose p in purposes)
            myPurposes[counter++] = p.Name;
		  return myPurposes;
		}

		#region public event PurposeChangedEventHandler PurposeAdded;
		/// <summary>
		/// The field: target keeps the delegate field out of serialization, so handlers must be
		/// attached again after deserializing.
		/// </summary>
		[field: NonSerialized]
		public event PurposeChangedEventHandler PurposeAdded;

		protected void OnPurposeAdded(PurposeEventArgs args)
		{
			if (PurposeAdded != null)
				PurposeAdded(this, args);
		}
		#endregion

        #region public event PurposeChangedEventHandler PurposeRemoved;
        [field: NonSerialized]
        public event PurposeChangedEventHandler PurposeRemoved;

        protected void OnPurposeRemoved(PurposeEventArgs args)
        {
            if (PurposeRemoved != null)
                PurposeRemoved(this, args);
        }
        #endregion

        #region public event EventHandler Cleared;
        [field: NonSerialized]
        public event EventHandler Cleared;

        protected void OnCleared(EventArgs args)
        {
            if (Cleared != null)
            {
                Cleared(this, args);
            }
        }
        #endregion

        #region public event EventHandler Changed;
        [field: NonSerialized]
        public event EventHandler Changed;

        protected void OnChanged(EventArgs args)
        {
            if (Changed != null)
            {
                Changed(this, args);
            }
        }
        #endregion

        protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			OnPurposeAdded (new PurposeEventArgs ((Purpose) value));
            OnChanged(EventArgs.Empty);
		}
		
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			OnPurposeRemoved (new PurposeEventArgs ((Purpose) value));
            OnChanged(EventArgs.Empty);
		}
		
		/// <summary>
		/// A replacement is reported as a removal followed by an addition, then a single Changed.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			OnPurposeRemoved (new PurposeEventArgs ((Purpose) oldValue));
			OnPurposeAdded (new PurposeEventArgs ((Purpose) newValue));
            OnChanged(EventArgs.Empty);
		}

        /// <summary>
        /// Clear raises no per-item PurposeRemoved events, only Cleared and then Changed.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            OnCleared(EventArgs.Empty);
            OnChanged(EventArgs.Empty);
        }
    }
}
