/*
 * Keeps the ordered children of one rule item as operands with separators between them, and raises
 * CollectionChange after each change. Add puts a separator between operands and, for an owner not
 * treated as a group, first turns the owner into its own first operand by cloning it. Removal also
 * drops the neighbouring separator, and when one leaf is left it is folded back into the owner,
 * which can in turn collapse the owner's parent.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Zenleza.OC.Design.Common
{
    public class RuleItemCollection : IEnumerable
    {
       [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
		public event CollectionChangeEventHandler CollectionChange;
    	protected virtual void OnCollectionChange(CollectionChangeEventArgs args)
		{
			if(CollectionChange != null) CollectionChange(this, args);
		}			
		protected IRuleItem _owner, _ownerCopy;		
		protected ArrayList list = new ArrayList();

		public RuleItemCollection(IRuleItem owner)
		{
			_owner = owner;
		}

		public IRuleItem this[int index]
		{
			get
			{
				// Reads past the end give null instead of throwing, which RemoveAt relies on when
				// it looks one slot beyond the last item.
				if(list.Count > index)
					return (IRuleItem) list[index];
				return null;
			}
			set
			{
				if(list.Count <= index)
					return ;

				IRuleItem existingItem = this[index];
				list[index] = value;
				OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, existingItem));
			}
		}

		public int Count
		{
			get{return list.Count;}
		}

		public virtual int Add(IRuleItem item, IRuleItemSeparator separator)
		{
			if(item == null)
			{
				throw new ArgumentException("Value cannot be null", "item");
			}
			if(separator == null)
			{
				throw new ArgumentException("Value cannot be null", "separator");
			}
			IRuleItem childItem;
			// Adding B with AND to a leaf A that has no children: A is cloned as the first child,
			// then the separator and B follow, giving [A, AND, B]. A group owner with an empty
			// list takes B alone, without a separator.
			if(list.Count == 0 && !_owner.TreatAsGroup)
			{
				childItem = _owner.CloneWithoutChildren();
				childItem.Parent = _owner;
				list.Add(childItem);
				OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Add, childItem));
			}
			if(list.Count != 0)
			{
				list.Add(separator);
				separator.Parent = _owner;
				OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Add, separator));
			}
			int val = list.Add(item);
			item.Parent = _owner;
			OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
			return val;
		}

		public virtual void Insert(int index, IRuleItem item)
		{
			item.Parent = _owner;
			list.Insert(index, item);
			OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
		}

		public virtual void Remove(IRuleItem item)
		{
			int index = list.IndexOf(item);
			if(index < 0)
				return;
			RemoveAt(index);
		}

		public virtual void RemoveAt(int index)
		{
			IRuleItem item = this[index];
			IRuleItem removedSeparatorItem = null;
			if(list.Count == 1)
			{
				if(item.Children.Count > 0)
				{
					IRuleItem parent = _owner.Parent;
					if(parent != null) parent.Children.Remove(_owner);
				}
				else
				{
					copyLastItemToOwner();
					Clear();
					return;
				}
			}
			// Removing a separator also removes the operand after it; removing an operand removes
			// the separator before it, or for the first operand the one after it. From [A, AND,
			// B], removing B or AND leaves [A].
			if(item is IRuleItemSeparator)
			{
				removedSeparatorItem = this[index + 1];
			}
			else if(index > 0)
			{
				removedSeparatorItem = this[index - 1];
			}
			else if(index == 0 && list.Count > 1)
			{
				removedSeparatorItem = this[index + 1];
			}
			list.Remove(item);
			OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Remove, item));
			if(removedSeparatorItem != null)
			{
				list.Remove(removedSeparatorItem);
				OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Remove, removedSeparatorItem));
			}
			// When one leaf remains, its name, value and negation move into the owner and the list
			// is emptied, so [A] under owner X turns X back into leaf A. If the owner's parent is
			// not a group and now has only that one child, it is removed from the parent the same
			// way.
			if(list.Count == 1 && this[0].Children.Count == 0) //"true" ownership
			{
				copyLastItemToOwner();
				Clear();
				IRuleItem parent = _owner.Parent;
				if(parent != null && !parent.TreatAsGroup && parent.Children.Count == 1)
				{
					parent.Children.RemoveAt(0);
				}
			}
		}

		public virtual void Clear()
		{
			list.Clear();
			OnCollectionChange(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
		}

		/// <summary>
		/// A lone separator is simply discarded; a lone leaf is loaded into the owner only when the
		/// owner is not a group.
		/// </summary>
		private void copyLastItemToOwner()
		{
			IRuleItem lastItem = this[0];
			int lastSubItemCount = lastItem.Children.Count;
			if(lastItem is IRuleItemSeparator)
			{
				Clear();
				return;
			}
			if(!_owner.TreatAsGroup && lastSubItemCount < 1)
			{
				_owner.Load(lastItem);
			}
		}
	
		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

		#endregion
	}
}
