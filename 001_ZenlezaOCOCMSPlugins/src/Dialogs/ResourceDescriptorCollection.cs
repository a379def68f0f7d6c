/*
 * Typed wrapper over an ArrayList of ResourceDescriptor items. Reads through the indexer cast back
 * to ResourceDescriptor, and every other member passes straight to the list, so out-of-range
 * indexes fail with ArrayList's exceptions.
 */
using System;
using System.Collections;

namespace Zenleza.OC.OCMS.Plugins.Dialogs
{
  public class ResourceDescriptorCollection : IEnumerable
  {
    private readonly ArrayList _items = new ArrayList();

    public ResourceDescriptor this[int index]
    {
      get
      {
        return (ResourceDescriptor) _items[index];
      }
      set
      {
        _items[index] = value;
      }
    }

    public int Count
    {
      get
      {
        return _items.Count;
      }
    }

    public IEnumerator GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    public int Add(ResourceDescriptor item)
    {
      // Returns the new item's index, so the first Add returns 0.
      return _items.Add(item);
    }

    public void Clear()
    {
      _items.Clear();
    }

    public bool Contains(ResourceDescriptor item)
    {
      // ResourceDescriptor does not override Equals, so Contains, IndexOf and Remove match by
      // reference, not by Name.
      return _items.Contains(item);
    }

    public int IndexOf(ResourceDescriptor item)
    {
      return _items.IndexOf(item);
    }

    public void Insert(int index, ResourceDescriptor item)
    {
      _items.Insert(index, item);
    }

    public void Remove(ResourceDescriptor item)
    {
      // Removes only the first match and does nothing if the item is absent.
      _items.Remove(item);
    }

    public void RemoveAt(int index)
    {
      _items.RemoveAt(index);
    }
  }
}
