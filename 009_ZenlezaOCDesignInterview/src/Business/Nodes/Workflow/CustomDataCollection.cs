/*
 * Stores the custom data of a workflow node as an ordered list of key/value items and exposes it
 * at once as a list, a non-generic list, a string dictionary and a custom type descriptor. Every
 * add and insert goes through CheckIntegrity, which keeps keys unique ignoring case; the indexers
 * skip that check when the slot keeps its key. Dictionary-style reads build a fresh case-sensitive
 * dictionary from the list on each call, so the list is the only state. GetProperties with
 * attributes returns one descriptor per item, and CustomDataCollectionEditor edits the collection
 * in a collection dialog, generating keys for new items and returning a new collection when the
 * items change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using Zenleza.OC.Design.Common;
using CollectionEditor=System.ComponentModel.Design.CollectionEditor;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
	[Serializable]
	public class CustomDataCollection : IList<CustomDataItem>, IList, ICustomTypeDescriptor, IDictionary<string, string>
	{
		/// <summary>
		/// Owning node, returned as Parent and passed on when the editor builds a replacement
		/// collection.
		/// </summary>
		readonly INode _node;
		/// <summary>
		/// The only storage; insertion order is kept, and all other views are derived from it.
		/// </summary>
		readonly List<CustomDataItem> _list;

		public CustomDataCollection(INode node)
		{
			_node = node;
			_list = new List<CustomDataItem>();
		}

		public CustomDataCollection(IEnumerable<CustomDataItem> collection, INode node)
		{
			_node = node;
			// Items from the given sequence are taken as they are, without the duplicate-key
			// check.
			_list = new List<CustomDataItem>(collection);
		}

		#region IEnumerable<KeyValuePair<string,string>> Members

		IEnumerator<KeyValuePair<string, string>> IEnumerable<KeyValuePair<string, string>>.GetEnumerator()
		{
			// Enumerates a dictionary built just now from the list, so later changes to the
			// collection do not affect this enumeration.
			return Dict.GetEnumerator();
		}

		#endregion

		#region IEnumerable<CustomDataItem> Members

		public IEnumerator<CustomDataItem> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		void CheckIntegrity(CustomDataItem item)
		{
			// Keys compare ignoring case under the invariant culture, so a stored "Foo" blocks
			// adding "FOO". The whole list is scanned, so each add costs time linear in Count.
			var dup = _list.Any(dataItem => string.Compare(dataItem.Key, item.Key, StringComparison.InvariantCultureIgnoreCase) == 0);
			if (dup)
				throw new ArgumentException("An cusom data item with the same key already exists");
		}

		IDictionary<string, string> Dict
		{
			// Rebuilt on every access. ToDictionary compares keys case-sensitively, so lookups
			// through Dict are case-sensitive even though uniqueness is enforced ignoring case.
			get { return _list.ToDictionary(dataItem => dataItem.Key, dataItem => dataItem.Value); }
		}

		#region Convenience Methods

		public INode Parent
		{
			get { return _node; }
		}

		#endregion

		#region ICollection<CustomDataItem> Members

        /// <summary>
        /// Adds a custom data item to the collection.
        /// </summary>
        public void Add(CustomDataItem item)
		{
			CheckIntegrity(item);
			_list.Add(item);
		}

		#endregion

		#region ICollection Members

        public int Add(object value)
        {
            // A value of another type throws InvalidCastException.
            CustomDataItem item = (CustomDataItem)value;
            CheckIntegrity(item);
            _list.Add(item);
            // The position comes from IndexOf after adding, so it is the first slot holding an
            // item equal to the one just added.
            return _list.IndexOf(item);
        }

        public bool Contains(object value)
        {
            CustomDataItem item = (CustomDataItem)value;
            return _list.Contains(item);
        }

        #region ICollection<KeyValuePair<string,string>> Members

		/// <summary>
		/// This Add, Insert, and both IList Insert overloads check the key, so duplicate keys
		/// cannot enter through them.
		/// </summary>
		public void Add(KeyValuePair<string, string> item)
		{
			var toAdd = new CustomDataItem(item.Key, item.Value);
			CheckIntegrity(toAdd);
			_list.Add(toAdd);
		}

		public void Clear()
		{
			_list.Clear();
		}

		public bool Contains(KeyValuePair<string, string> item)
		{
			// Uses List.Contains, so a match depends on how CustomDataItem defines equality with a
			// new item built from the pair.
			var toCheck = new CustomDataItem(item.Key,item.Value);
			return _list.Contains(toCheck);
		}

		public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
		{
			// Pairs are projected into a temporary array first, then copied into the target
			// starting at arrayIndex.
			_list.Select(item => new KeyValuePair<string,string>(item.Key,item.Value)).ToArray().CopyTo(array, arrayIndex);
		}

		public bool Remove(KeyValuePair<string, string> item)
		{
			return _list.Remove(new CustomDataItem(item.Key, item.Value));
		}
		

		#endregion
		#endregion

		#region IList Methods
        
        public int IndexOf(object value)
        {
            var item = (CustomDataItem) value;
            return _list.IndexOf(item);
        }

        public void Insert(int index, object value)
        {
            var item = (CustomDataItem) value;
            CheckIntegrity(item);
            _list.Insert(index, item);
        }

        public void Remove(object value)
        {
            var item = (CustomDataItem) value;
            _list.Remove(item);
        }

        #region ICollection<CustomDataItem> Members


        public bool Contains(CustomDataItem item)
		{
			return _list.Contains(item);
		}

		public void CopyTo(CustomDataItem[] array, int arrayIndex)
		{
			_list.CopyTo(array, arrayIndex);
		}

		public bool Remove(CustomDataItem item)
		{
			return _list.Remove(item);
		}

		#endregion

		public void CopyTo(Array array, int index)
		{
			  ((ICollection)_list).CopyTo(array, index);
		}

		public int Count
		{
			get
			{
				return _list.Count;
			}
		}

		public object SyncRoot
		{
			get
			{
				return ((ICollection) _list).SyncRoot;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return ((IDictionary)Dict).IsSynchronized;
			}
		}


		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region IList<CustomDataItem> Members

		/// <summary>
		/// Find the first item equal to the one supplied and return
		/// its numeric position.  Return -1 if not found.
		/// </summary>
		public int IndexOf(CustomDataItem item)
		{
			return _list.IndexOf(item);
		}

		public void Insert(int index, CustomDataItem item)
		{
			CheckIntegrity(item);
			_list.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}

		#endregion

		#region IList Members

		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The replaced slot is left out of the duplicate check. Setting an item to a key it
		/// already has is allowed.
		/// </summary>
		object IList.this[int index]
		{
			get
			{
				return _list[index];
			}
			set
			{
				var item = (CustomDataItem)value;
				// A key change is checked against all items; the slot's old key cannot match,
				// because it differs from the new one.
				if (string.Compare(_list[index].Key, item.Key, StringComparison.InvariantCultureIgnoreCase) != 0)
					CheckIntegrity(item);
				_list[index] = item;
			}
		}

		#endregion

		#region IList<CustomDataItem> Members

		public CustomDataItem this[int index]
		{
			get
			{
				return _list[index];
			}
			set
			{
				if (string.Compare(_list[index].Key, value.Key, StringComparison.InvariantCultureIgnoreCase) != 0)
					CheckIntegrity(value);
				_list[index] = value;
			}
		}

		#endregion

		#region IDictionary<string,string> Members

		public bool ContainsKey(string key)
		{
			// Case-sensitive because it goes through Dict: with "Foo" stored, ContainsKey("foo")
			// is false, yet Add("foo", ...) throws.
			return Dict.ContainsKey(key);
		}

		public void Add(string key, string value)
		{
			var item = new CustomDataItem(key, value);
			CheckIntegrity(item);
			_list.Add(item);
		}

		/// <summary>
		/// SingleOrDefault throws when more than one key matches. This method returns false for
		/// a missing key.
		/// </summary>
		public bool Remove(string key)
		{
			// Unlike ContainsKey, matching here ignores case, so Remove("foo") removes a stored
			// "Foo".
			var item = _list.SingleOrDefault(t => string.Compare(t.Key,key,StringComparison.InvariantCultureIgnoreCase) == 0);
			if (item == null)
				return false;
			return _list.Remove(item);
		}

		public bool TryGetValue(string key, out string value)
		{
			// Case-sensitive, like ContainsKey.
			return Dict.TryGetValue(key, out value);
		}

		/// <summary>
		/// The getter is case-sensitive through Dict, but the setter matches ignoring case and uses
		/// SingleOrDefault. The setter adds a missing key.
		/// </summary>
		string IDictionary<string, string>.this[string key]
		{
			get
			{
				return Dict[key];
			}
			set
			{
				var item = _list.SingleOrDefault(t => string.Compare(t.Key,key,StringComparison.InvariantCultureIgnoreCase) == 0);
				if (item == null)
				{
					Add(key, value);
					return;
				}
				// An existing item is changed in place, so it keeps its stored key casing and its
				// position.
				item.Value = value;
			}
		}
		
		public ICollection<string> Keys
		{
			get
			{
				// Taken from a freshly built dictionary, so Keys and Values reflect the list only
				// at the time of the call.
				return Dict.Keys;
			}
		}

		public ICollection<string> Values
		{
			get
			{
				return Dict.Values;
			}
		}



		#endregion

		#region ICustomTypeDescriptor Members

		public AttributeCollection GetAttributes()
		{
			// The true argument makes TypeDescriptor skip custom type descriptors, so these calls
			// use default reflection and do not call back into this class.
			return TypeDescriptor.GetAttributes(this, true);
		}

		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public PropertyDescriptorCollection GetProperties()
		{
			// Without attributes, the default reflected properties are returned; only the overload
			// with attributes exposes the items.
			return TypeDescriptor.GetProperties(this, true);

		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// One CustomDataPropertyDescriptor per item, in list order.
			var descriptors =_list.Select(item => new CustomDataPropertyDescriptor(item, attributes)).ToArray();
			return new PropertyDescriptorCollection(descriptors);
		}

		

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			// Every descriptor, including the per-item ones, is resolved against the collection
			// itself.
			return this;
		}


		#endregion

		
	}

	/// <summary>
	/// The CustomDataCollectionEditor provides a simple interface for the general case where the user wants to add custom data
	/// to one or more workflow objects.
	/// </summary>
	public class CustomDataCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Prefix of the keys generated for new items.
		/// </summary>
		private const string KeyNameBase = "CustomData";
		private CollectionForm _form;
		public CustomDataCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(CustomDataItem);
		}

		protected override object CreateInstance(Type itemType)
		{
			// New keys are checked against the edited node's CustomData, so without an
			// IWorkflowNode as the context instance no item is made.
			var o = Context.Instance as IWorkflowNode;
			if (o == null)
			{
				return null;
			}

			string keyName;
			var r = new Random();
			// Random numbers are appended to the prefix, giving keys like "CustomData" followed by
			// digits, until ContainsKey on the node's data reports the key absent.
			do
			{
				keyName = string.Concat(KeyNameBase, r.Next());
			} while (o.CustomData.ContainsKey(keyName));
			return new CustomDataItem(keyName, string.Empty);
		}

		protected override CollectionForm CreateCollectionForm()
		{
			var o = this.Context.Instance as IWorkflowNode;
			if (o != null)
			{
				_form = base.CreateCollectionForm();
				return _form;
			}

            // The dialog refuses any context whose instance is not an IWorkflowNode.
            throw new ArgumentException("Custom Data does not support setting data more than one activity at the same time.");
		}

		protected override System.Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(CustomDataItem) };
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
		    return base.EditValue(context, provider, value);
		}

		/// <summary>
		/// When the edit leaves the same items in the same order, the original collection is
		/// returned. Otherwise a new collection under the same parent is returned. Edited items
		/// sharing a key, ignoring case, are refused with an exception.
		/// </summary>
		protected override object SetItems(object editValue, object[] value)
		{
			var original = (CustomDataCollection)editValue;
			var newValues = value.Cast<CustomDataItem>();
			// Keys that are duplicates ignoring case are rejected across the whole edited set
			// before anything is returned; e.g. "Key" and "KEY" together throw.
			if (newValues.GroupBy(item => item.Key, StringComparer.InvariantCultureIgnoreCase).Any(g => g.Count() > 1))
				throw new ArgumentException("An cusom data item with the same key already exists");

            // Are the arrays the same?
		    if (newValues.SequenceEqual(original))
		    {
                // Equal item sequences return the original instance unchanged.
                return editValue;
		    }

			// The replacement keeps the original's parent node. Its constructor skips
			// CheckIntegrity, and the group check above covers that case.
			return new CustomDataCollection(newValues, original.Parent);
		}
	}
}
