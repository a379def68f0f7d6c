/*
 * Keeps an ordered, non-generic list of IEntity objects and raises events when items are added or
 * removed. Add skips elements the list already holds, but Insert places an element at any position
 * without that check.
 */
using System.Collections;

namespace Zenleza.OC.Shared
{
    public class EntityCollection : IEnumerable
    {
        private readonly ArrayList _list = new ArrayList();

        public event EntityCollectionEventHandler OnItemAdded;
        public event EntityCollectionEventHandler OnItemRemoved;		

        //Add
        public int Add(IEntity element)
        {
            //see if its already added
            int prevIndex = _list.IndexOf(element);
            // An element already present returns its existing index and raises no event. For
            // example, with [a, b], Add(b) returns 1 silently, while Add(c) returns 2 and raises
            // OnItemAdded with index 2.
            if(prevIndex != -1) return prevIndex;

            //now add
            int index = _list.Add(element);
            if (OnItemAdded != null) OnItemAdded(this, new EntityCollectionEventArgs(element, index));
            return index;
        }

        public IEntity this[int index]
        {
            get { return (IEntity)_list[index]; }
        }
		
		public int IndexOf(IEntity element)
		{
			return _list.IndexOf(element);
		}
        //Count
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>
        /// Can insert a duplicate, and listeners receive the requested index; an index beyond Count
        /// throws before any event is raised.
        /// </summary>
        public void Insert(int index, IEntity element)
        {
            _list.Insert(index, element);
            if (OnItemAdded != null) OnItemAdded(this, new EntityCollectionEventArgs(element, index));
        }

        /// <summary>
        /// Removes only the first match, and the event reports the index the element held before
        /// removal. An absent element is ignored and raises no event.
        /// </summary>
        public void Remove(IEntity element)
        {
            int index = _list.IndexOf(element);
            if (index == -1) return; //not found
            _list.RemoveAt(index);
            if (OnItemRemoved != null) OnItemRemoved(this, new EntityCollectionEventArgs(element, index));
        }

        //Enumumerator
        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    } //class
}
