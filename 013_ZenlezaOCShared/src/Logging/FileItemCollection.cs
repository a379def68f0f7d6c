/*
 * A typed list of IFileItem that checks each item before it is inserted or replaced and raises
 * CollectionChange after each change. CollectionBase calls OnValidate before changes made through
 * List and calls the On...Complete overrides afterwards. Items added through the constructor or
 * reordered by Sort go through InnerList, so they are not validated and raise no event.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Zenleza.OC.Shared.Logging
{
    public class FileItemCollection : CollectionBase
    {
        bool disableValidation = false;

        public FileItemCollection() : this(null)
        { }

        public FileItemCollection(IFileItem[] items) : this(items, false)
        {}

        public FileItemCollection(bool disableValidation) : this(null, disableValidation)
        {}

        /// <summary>
        /// AddRange runs before disableValidation is stored, but it bypasses OnValidate entirely.
        /// The constructor therefore accepts items that Add would reject.
        /// </summary>
        public FileItemCollection(IFileItem[] items, bool disableValidation)
        {
            if (items != null)
            {
                this.InnerList.AddRange(items);
            }
            this.disableValidation = disableValidation;
        }


        public bool DisableValidation
		{
			get{return disableValidation;}
			set{disableValidation = value;}
		}

        public event CollectionChangeEventHandler CollectionChange;

		protected virtual void OnCollectionChange(CollectionChangeEventArgs args)
		{
			if (CollectionChange != null)
			{
				CollectionChange(this, args);
			}
		}

		/// <summary>
		/// Clear reports a single Refresh with no element rather than one Remove for each item.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();

			this.OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);

			this.OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
            
			this.OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
		}

		/// <summary>
		/// A replacement through the indexer reaches handlers as two events: a Remove of the old
		/// item, then an Add of the new one.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);

			CollectionChangeEventArgs args = new CollectionChangeEventArgs(CollectionChangeAction.Remove, oldValue);
			this.OnCollectionChange(args);
			args = new CollectionChangeEventArgs(CollectionChangeAction.Add, newValue);
			this.OnCollectionChange(args);
		}

		/// <summary>
		/// The IFileItem type check always runs. Only the checks after it are skipped when
		/// validation is disabled. For example, adding new FileItem() with validation enabled
		/// throws ArgumentNullException for "value.FileDefinition" before the encoding is checked.
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (!(value is IFileItem))
			{
				throw new ArgumentException("value must be of type IFileItem", "value");
			}

			if (disableValidation)
                // this means that we dont want to validate any number of file attributes
			{
				return;
			}

			IFileItem parameter = value as IFileItem;

			if (parameter.FileDefinition == null)
			{
				throw new ArgumentNullException("value.FileDefinition");
			}
      
			if (parameter.FileEncoding == null)
			{
				throw new ArgumentNullException("value.FileEncoding");
			}
		}

		public IFileItem this[int index]
		{
			get{return (IFileItem)this.List[index];}
			set{this.List[index] = value;}
		}

		public int Add(IFileItem value)
		{
			return this.List.Add(value);
		}

		public int IndexOf(IFileItem value)
		{
			return this.List.IndexOf(value);
		}

		public bool Contains(IFileItem value)
		{
			return this.List.Contains(value);
		}

		public void Sort()
		{
			// Without a comparer, the items must implement IComparable for ArrayList to sort them.
			// Sorting raises no CollectionChange.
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
    }
}
