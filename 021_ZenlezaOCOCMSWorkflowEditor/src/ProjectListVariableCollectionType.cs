using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
    #region Event helper classes
    public class ProjectListVariableCollectionChangeEventArgs : CollectionChangeEventArgs
    {
        public new ProjectListVariable Element
        {
            get { return (ProjectListVariable)base.Element; }
        }

        public ProjectListVariableCollectionChangeEventArgs(CollectionChangeAction action, ProjectListVariable element) : base(action, element) { }

    }

	public class ProjectListVariableChangingEventArgs : EventArgs
	{
		private bool _cancel;
		private string _newValue;
		
		public bool Cancel
		{
			set { _cancel = value; }
			get { return _cancel; }
		}
		
		public string NewValue
		{
			get { return _newValue; }
		}
		
		public ProjectListVariableChangingEventArgs(string newValue, bool cancel)
		{
			_cancel = cancel;
			_newValue = newValue;
		}
	}

	public class ProjectListVariableCollectionItemChangedEventArgs : EventArgs
	{
		private ProjectListVariable _element;

		public ProjectListVariable Element
		{
			get { return _element; }
		}

		public ProjectListVariableCollectionItemChangedEventArgs(ProjectListVariable element)
		{
			_element = element;
		}
	}
	#endregion

	/// <summary>
	/// Ordered list of variables that keeps every key unique through a parallel Hashtable of keys.
	/// Key renames are checked by item_KeyChanging and applied to the index by item_Changed.
	/// </summary>
	public class ProjectListVariableCollectionType : IEnumerable
	{
		#region Private member variables
		ArrayList _list = new ArrayList();
		/// <summary>
		/// Holds only the keys, with null values; it must always match the Key of each item in
		/// _list.
		/// </summary>
		Hashtable _keys = new Hashtable();
		ProjectListVariableChangingEventHandler _keyChanging;
		EventHandler _itemChanged;
		/// <summary>
		/// Records the key an item had just before a rename, handed from item_KeyChanging to
		/// item_Changed.
		/// </summary>
		string _lastKey;
		ProjectListVariable _lastItem;
		CommandStack _cmdStack;
		#endregion

		public ProjectListVariableCollectionType(CommandStack cmdStack)
		{
			// Handlers are created once and stored, so the same delegate instances can later be
			// removed with -= when items leave the list.
			_keyChanging = new ProjectListVariableChangingEventHandler(item_KeyChanging);
			_itemChanged = new EventHandler(item_Changed);
			_cmdStack = cmdStack;
		}

		#region Public properties
		[Browsable(false)]
		public ProjectListVariable this[int index]
		{
			get
			{
				// Returns null for an index out of range instead of throwing.
				if (index < _list.Count && index >= 0)
					return (ProjectListVariable)_list[index];
				else
					return null;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Loaded when collection changes
		/// </summary>
		public event ProjectListVariableCollectionChangeEventHandler CollectionChange;
		/// <summary>
		/// Loaded when an item in the collection changes
		/// </summary>
		public event ProjectListVariableCollectionItemChangedEventHandler ItemChanged;

		/// <summary>
		/// Helper function to raise the CollectionChange event.
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnCollectionChange(ProjectListVariableCollectionChangeEventArgs args)
		{
			if (CollectionChange != null)
				CollectionChange(this, args);
		}

		/// <summary>
		/// Helper method to raise the ItemChanged event.
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnItemChanged(ProjectListVariableCollectionItemChangedEventArgs args)
		{
			if (ItemChanged != null)
				ItemChanged(this, args);
		}
		#endregion

		#region Methods
		public ProjectListVariable AddNew()
		{
			// The new item starts with a key that is free at creation time and an empty value.
			ProjectListVariable pv = new ProjectListVariable(GetNextFreeKey(), string.Empty, this);
			addNewCmd cmd = new addNewCmd(pv, this);
			if (_cmdStack != null)
				_cmdStack.Execute(cmd);
			else
				cmd.Execute();
			return pv;
		}

		/// <param name="item"></param>
		/// <returns>Returns the index of item added to the collection</returns>
		public int Add(ProjectListVariable item)
		{
			// Rejects a duplicate key up front, before any command is created or pushed.
			if (_keys.ContainsKey(item.Key))
				throw new ArgumentException(string.Format(ResourceFacade.Instance.GetMessage("err_key_exists_in_collection"), item.Key));

			addCmd cmd = new addCmd(this, item);
			if (_cmdStack != null)
				_cmdStack.Execute(cmd);
			else
				cmd.Execute();
			// With a command stack this relies on the stack calling Execute right away; otherwise
			// Index is still 0.
			return cmd.Index;
		}

		public void Remove(ProjectListVariable item)
		{
			if (!_list.Contains(item))
				return;

			removeCmd cmd = new removeCmd(this, item);
			if (_cmdStack != null)
				_cmdStack.Execute(cmd);
			else
				cmd.Execute();
		}

		public void RemoveAt(int index)
		{
			if (index >= _list.Count || index < 0)
				return;
			ProjectListVariable pv = (ProjectListVariable)_list[index];
			Remove(pv);
		}

		public void Insert(ProjectListVariable item, int index)
		{
			// Unlike Add, this bypasses the command history; the key is still recorded in _keys.
			if (_keys.ContainsKey(item.Key))
				throw new ArgumentException(string.Format(ResourceFacade.Instance.GetMessage("err_key_exists_in_collection"), item.Key));
			_keys.Add(item.Key, null);
			_list.Insert(index, item);
			item.KeyChanging += _keyChanging;
			item.Changed += _itemChanged;
			item.CommandStack = _cmdStack;
			OnCollectionChange(new ProjectListVariableCollectionChangeEventArgs(CollectionChangeAction.Add, item));
		}

		public void Clear()
		{
			// Unhooks the handlers first, so removed items no longer send key or change
			// notifications back into this collection.
			foreach (ProjectListVariable pv in _list)
			{
				pv.KeyChanging -= _keyChanging;
				pv.Changed -= _itemChanged;
			}
			_list.Clear();
			_keys.Clear();
			// Refresh carries a null element; handlers must not read Element for this action.
			OnCollectionChange(new ProjectListVariableCollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
		}

		public bool Contains(ProjectListVariable item)
		{
			return _list.Contains(item);
		}

		public bool ContainsKey(string key)
		{
			return _keys.ContainsKey(key);
		}

		public string GetNextFreeKey()
		{
			// Starts from count + 1 and counts upward past used keys. With Key1 and Key3 in use:
			// count is 2, Key3 is taken, so Key4 is returned.
			int i = _keys.Count + 1;
			while (_keys.ContainsKey("Key" + i.ToString()))
				i++;
			return "Key" + i.ToString();
		}

		public ProjectListVariable[] ToArray()
		{
			return (ProjectListVariable[])_list.ToArray(typeof(ProjectListVariable));
		}
		#endregion

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Event handler for ListVariable.KeyChanging -event.
		/// The collection listens to ProjectListVariables attached to it. Before the item's
		/// key is changed, the collection forbids the change if the requested new value is
		/// already in use inside the collection.
		/// Side effect: the method keeps track on the changes made to collections by populating
		/// member variables _lastKey and _lastItem.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void item_KeyChanging(object sender, ProjectListVariableChangingEventArgs e)
		{
			ProjectListVariable pv = (ProjectListVariable)sender;
			// The duplicate check runs before the item's key changes. The message box is shown
			// inside the event handler, so it appears during undo and redo too.
			if (_keys.ContainsKey(e.NewValue))
			{
				MessageBox.Show(string.Format(ResourceFacade.GetString(GetType(), "msg_invalid_key"), e.NewValue),
						ResourceFacade.GetString(GetType(), "msg_invalid_key_title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Cancel = true;
			}
			// Recorded even when the change is cancelled; item_Changed then sees the old key
			// unchanged and leaves the index alone.
			_lastKey = pv.Key;
			_lastItem = pv;
		}

		/// <summary>
		/// Event handler for ListVariable.Changed -event.
		/// The collection listeners to ProjectListVariables attached to it. When an item's key
		/// is changed, the collection changes it's index.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void item_Changed(object sender, EventArgs e)
		{
			ProjectListVariable pv = (ProjectListVariable)sender;
			if (_lastKey != null || _lastItem != null)
			{
				// Only a real key change by the item just recorded updates the index. A Value-only
				// change leaves the pending key recorded.
				if (sender == _lastItem && _lastKey != pv.Key)
				{
					_keys.Remove(_lastKey);
					// Adding first would throw, because Hashtable.Add rejects a duplicate; the
					// veto in item_KeyChanging is what keeps the new key unused.
					_keys.Add(pv.Key, null);
					_lastItem = null;
					_lastKey = null;
				}
			}
			OnItemChanged(new ProjectListVariableCollectionItemChangedEventArgs(pv));
		}

		#region Private command classes
		private class addNewCmd : IUndoableCommand
		{
			private ProjectListVariable _var;
			private ProjectListVariableCollectionType _col;

			public addNewCmd(ProjectListVariable itemToAdd, ProjectListVariableCollectionType destinationCollection)
			{
				_var = itemToAdd;
				_col = destinationCollection;
			}

			#region IUndoableCommand Members

			public bool CanUndo()
			{
				return true;
			}

			public void Undo()
			{
				// Undo runs a remove command directly, so nothing is recorded on the command stack.
				new removeCmd(_col, _var).Execute();
			}

			public bool CanRedo()
			{
				return true;
			}

			public void Redo()
			{
				Execute();
			}

			#endregion

			#region ICommand Members

			public void Execute()
			{
				// Execute runs an add command directly, so nothing extra is recorded on the command
				// stack; it may throw if the key has since been taken.
				new addCmd(_col, _var).Execute();
			}

			public bool ModifiesState
			{
				get { return true; }
			}

			#endregion
		}

		private class addCmd : IUndoableCommand
		{
			private ProjectListVariableCollectionType _col;
			private ProjectListVariable _item;
			private int _idx;

			public addCmd(ProjectListVariableCollectionType collection, ProjectListVariable item)
			{
				_col = collection;
				_item = item;
			}

			/// <returns>Returns item's index that item was added to the collection</returns>
			public int Index
			{
				get { return _idx; }
			}

			#region IUndoableCommand Members

			public bool CanUndo()
			{
				return true;
			}

			public void Undo()
			{
				// Removes the item's current key, which is the right one even if the item was
				// renamed after it was added.
				_col._keys.Remove(_item.Key);
				_col._list.Remove(_item);
				_item.KeyChanging -= _col._keyChanging;
				_item.Changed -= _col._itemChanged;
				_col.OnCollectionChange(new ProjectListVariableCollectionChangeEventArgs(CollectionChangeAction.Remove, _item));
			}

			public bool CanRedo()
			{
				return true;
			}

			public void Redo()
			{
				Execute();
			}

			#endregion

			#region ICommand Members

			public void Execute()
			{
				// Adds the key before the item, so a duplicate throws before _list or the event
				// subscriptions change.
				_col._keys.Add(_item.Key, null);
				_idx = _col._list.Add(_item);
				_item.KeyChanging += _col._keyChanging;
				_item.Changed += _col._itemChanged;
				_item.CommandStack = _col._cmdStack;
				_col.OnCollectionChange(new ProjectListVariableCollectionChangeEventArgs(CollectionChangeAction.Add, _item));
			}

			public bool ModifiesState
			{
				get { return true; }
			}

			#endregion
		}

		private class removeCmd : IUndoableCommand
		{
			private ProjectListVariableCollectionType _col;
			private ProjectListVariable _item;

			public removeCmd(ProjectListVariableCollectionType collection, ProjectListVariable item)
			{
				_col = collection;
				_item = item;
			}

			#region IUndoableCommand Members

			public bool CanUndo()
			{
				return true;
			}

			public void Undo()
			{
				_col._keys.Add(_item.Key, null);
				// Undoing a remove appends the item at the end, so its original position is not
				// restored.
				_col._list.Add(_item);
				_item.KeyChanging += _col._keyChanging;
				_item.Changed += _col._itemChanged;
				_item.CommandStack = _col._cmdStack;
				_col.OnCollectionChange(new ProjectListVariableCollectionChangeEventArgs(CollectionChangeAction.Add, _item));
			}

			public bool CanRedo()
			{
				return true;
			}

			public void Redo()
			{
				Execute();
			}
			#endregion

			#region ICommand Members

			public void Execute()
			{
				_col._keys.Remove(_item.Key);
				_col._list.Remove(_item);
				_item.KeyChanging -= _col._keyChanging;
				_item.Changed -= _col._itemChanged;
				_col.OnCollectionChange(new ProjectListVariableCollectionChangeEventArgs(CollectionChangeAction.Remove, _item));
			}

			public bool ModifiesState
			{
				get { return true; }
			}

			#endregion
		} 
		#endregion
	}
}
