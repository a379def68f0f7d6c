/*
 * List of configuration sections that also indexes them by SectionName and raises CollectionChange
 * after each edit. The CollectionBase hooks keep the name index in step with the list. OnValidate
 * rejects anything that is not a section, OnInsert and OnSet reject a name already held by another
 * section, and OnRemove and OnClear drop index entries. Because the checks run in the pre-change
 * hooks, a rejected item never reaches the list.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	public class ConfigurationSectionCollection : CollectionBase
	{
		/// <summary>
		/// Maps SectionName to section. Names compare by the Hashtable default, which for strings
		/// is case-sensitive ordinal equality.
		/// </summary>
		private readonly Hashtable nameIndex = new Hashtable();

		public event CollectionChangeEventHandler CollectionChange;

		protected virtual void OnCollectionChange(CollectionChangeEventArgs args)
		{
			if (CollectionChange != null)
			{
				CollectionChange(this, args);
			}
		}

		public IConfigurationSection this[int index]
		{
			get { return (IConfigurationSection)this.List[index]; }
			// Setting goes through OnValidate, OnSet and OnSetComplete, so the name index follows
			// the replacement.
			set { this.List[index] = value; }
		}

		public IConfigurationSection this[string sectionName]
		{
			get
			{
				// Returns null for a name that is not in the collection instead of throwing.
				if (this.nameIndex.ContainsKey(sectionName))
				{
					return this.nameIndex[sectionName] as IConfigurationSection;
				}
				else
				{
					return null;
				}


			}
		}

		public int Add(IConfigurationSection value)
		{
			return this.List.Add(value);
		}

		public int IndexOf(IConfigurationSection value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, IConfigurationSection value)
		{
			this.List.Insert(index, value);
		}

		public void Remove(IConfigurationSection value)
		{
			this.List.Remove(value);
		}

		public bool Contains(short value)
		{
			return List.Contains(value);
		}

		protected override void OnClear()
		{
			base.OnClear();
			// The index is cleared in the pre-clear hook, before the list itself is emptied.
			this.nameIndex.Clear();
		}

		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			string sectionName = ((IConfigurationSection)value).SectionName;
			if (this.nameIndex.ContainsKey(sectionName))
			{
				throw new ArgumentException(
                    string.Format("A section with the name '{0}' already exists in this collection.", sectionName), "value");
			}
			// Duplicate names are rejected above, so plain assignment cannot
			// overwrite another section.
			this.nameIndex[sectionName] = value;
		}

		protected override void OnRemove(int index, object value)
		{
			base.OnRemove(index, value);
			this.nameIndex.Remove(((IConfigurationSection)value).SectionName);
		}

		protected override
			void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet(index, oldValue, newValue);
			string newName = ((IConfigurationSection)newValue).SectionName;
			// Replacing a section with one of the same name passes this check, because the index
			// entry points at oldValue. For example, swapping section A for a new A removes the
			// old entry and then adds the new one.
			if (this.nameIndex.ContainsKey(newName) && this.nameIndex[newName] != oldValue)
			{
				throw new ArgumentException(
                    string.Format("A section with the name '{0}' already exists in this collection.", newName), "newValue");
			}
			this.nameIndex.Remove(((IConfigurationSection)oldValue).SectionName);
			// Add throws if newValue's name already exists; names held by another section
			// are also rejected above.
			this.nameIndex.Add(((IConfigurationSection)newValue).SectionName, newValue);
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// Refresh with no element signals that the whole collection changed.
			CollectionChangeEventArgs args = new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null);
			OnCollectionChange(args);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			CollectionChangeEventArgs args = new CollectionChangeEventArgs(CollectionChangeAction.Add, value);
			OnCollectionChange(args);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			CollectionChangeEventArgs args = new CollectionChangeEventArgs(CollectionChangeAction.Remove, value);
			OnCollectionChange(args);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			// A replacement is reported as a Remove of the old section followed by an Add of the
			// new one.
			CollectionChangeEventArgs args = new CollectionChangeEventArgs(CollectionChangeAction.Remove, oldValue);
			OnCollectionChange(args);

			args = new CollectionChangeEventArgs(CollectionChangeAction.Add, newValue);
			OnCollectionChange(args);
		}

		protected override
			void OnValidate(Object value)
		{
			base.OnValidate(value);
			// CollectionBase calls this before every insert, set and remove. As a result, null and
			// other types are rejected, and the casts in the other hooks cannot fail.
			if (!(value is IConfigurationSection))
			{
				throw new ArgumentException("value must be of type IConfigurationSection.", "value");
			}
		}
	}
}
