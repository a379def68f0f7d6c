/*
 * An IList of ScriptReference that wraps a List and raises OnChange after each mutating call: Add,
 * Insert, Remove, RemoveAt, Clear and the index setter. Reads, CopyTo and enumeration raise
 * nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zenleza.OC.Shared
{
	public class ScriptReferenceCollection : IList<ScriptReference>
	{
		private readonly List<ScriptReference> _list;

		public event EventHandler<EventArgs> OnChange;

		/// <summary>
		/// Handlers run synchronously after the list has already been changed.
		/// </summary>
		protected void Changed(EventArgs e)
		{
			if(OnChange != null)
			{ OnChange(this, e); }
		}

		public ScriptReferenceCollection()
		{
			_list = new List<ScriptReference>();
		}

		public ScriptReferenceCollection(IEnumerable<ScriptReference> collection)
		{
			// The items are copied into a new list, so later changes to the source collection do
			// not show up here.
			_list = new List<ScriptReference>(collection);
		}

		public ScriptReferenceCollection(int capacity)
		{
			_list = new List<ScriptReference>(capacity);
		}

		public IEnumerator<ScriptReference> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Add(ScriptReference item)
		{
			_list.Add(item);
			Changed(new EventArgs());
		}

		public void Clear()
		{
			_list.Clear();
			Changed(new EventArgs());
		}

		public bool Contains(ScriptReference item)
		{
			return _list.Contains(item);
		}

		public void CopyTo(ScriptReference[] array, int arrayIndex)
		{
			_list.CopyTo(array, arrayIndex);
		}

		public bool Remove(ScriptReference item)
		{
			// OnChange is raised even when the item was not found and nothing was removed.
			bool retVal = _list.Remove(item);
			Changed(new EventArgs());

			return retVal;
		}

		public int Count
		{
			get
			{ return _list.Count; }
		}

		public bool IsReadOnly
		{
			get
			{ return false; }
		}

		/// <summary>
		/// Matching uses the items' Equals, so the result depends on how ScriptReference subclasses
		/// define equality.
		/// </summary>
		public int IndexOf(ScriptReference item)
		{
			return _list.IndexOf(item);
		}

		public void Insert(int index, ScriptReference item)
		{
			_list.Insert(index, item);
			Changed(new EventArgs());
		}

		public void RemoveAt(int index)
		{
			_list.RemoveAt(index);
			Changed(new EventArgs());
		}

		/// <summary>
		/// Setting an out-of-range index throws before the event, so no OnChange is raised for it.
		/// </summary>
		public ScriptReference this[int index]
		{ 
			get 
			{ return _list[index]; }
			set 
			{ 
				_list[index] = value;
				Changed(new EventArgs());
			}
		}
	}
}
