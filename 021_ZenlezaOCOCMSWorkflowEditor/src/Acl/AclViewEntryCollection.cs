using System;
using System.Collections;

namespace Zenleza.OC.OCMS.WorkflowEditor.Acl
{
	/// <summary>
	/// The entries of an <see cref="AclView" />, one per role name. Changes of an entry are passed on
	/// as <see cref="ItemChanged" />; adding or removing an entry raises <see cref="CollectionChanged" />.
	/// </summary>
	public class AclViewEntryCollection : IEnumerable
	{
		private readonly ArrayList _entries = new ArrayList();
		private AclView _view;

		public event AclViewEntryChangedEventhandler ItemChanged;
		public event EventHandler CollectionChanged;

		public AclView View
		{
			get { return _view; }
			set { _view = value; }
		}

		public int Count
		{
			get { return _entries.Count; }
		}

		/// <summary>
		/// The entry of the role with the given name, or null.
		/// </summary>
		public AclViewEntry this[string roleName]
		{
			get
			{
				foreach (AclViewEntry entry in _entries)
				{
					if (entry.RoleName == roleName)
					{
						return entry;
					}
				}
				return null;
			}
		}

		public void Add(AclViewEntry entry)
		{
			if (entry == null)
			{
				throw new ArgumentNullException("entry");
			}
			entry.View = _view;
			entry.Changed += Entry_Changed;
			_entries.Add(entry);
			OnCollectionChanged();
		}

		public void Remove(AclViewEntry entry)
		{
			if (!_entries.Contains(entry))
			{
				return;
			}
			entry.Changed -= Entry_Changed;
			_entries.Remove(entry);
			OnCollectionChanged();
		}

		public AclViewEntry[] ToArray()
		{
			return (AclViewEntry[])_entries.ToArray(typeof(AclViewEntry));
		}

		public IEnumerator GetEnumerator()
		{
			return _entries.GetEnumerator();
		}

		protected virtual void OnCollectionChanged()
		{
			if (CollectionChanged != null)
			{
				CollectionChanged(this, EventArgs.Empty);
			}
		}

		private void Entry_Changed(object sender, AclViewEntryChangedEventArgs e)
		{
			if (ItemChanged != null)
			{
				ItemChanged(sender, e);
			}
		}
	}
}
