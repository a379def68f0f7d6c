/*
 * Keeps an ordered list of ProjectType items and applies additions and removals through undoable
 * commands on a shared CommandStack, or directly when none is set. Adding an item subscribes the
 * collection to its Changed event and hands it the same CommandStack, so renames join one undo
 * history. Each item change is re-raised as ItemChanged without naming the item. The commands'
 * Execute methods do not raise CollectionChange: Add and Remove raise it after executing, while
 * Undo and Redo raise it inside the commands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenleza.OC.Design.Common.LegacyFramework;
using System.ComponentModel;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
	/// <summary>
	/// Contains list ProjectType objects
	/// </summary>
	public class ProjectTypeCollection : IEnumerable
	{
		#region Private member variables
		ArrayList _list = new ArrayList();
		/// <summary>
		/// Created once, so every subscription and unsubscription in the commands uses the same
		/// handler instance.
		/// </summary>
		EventHandler _itemChanged;
		CommandStack _cmdStack;
		#endregion

		public ProjectTypeCollection(CommandStack cmdStack)
		{
			_itemChanged = new EventHandler(Item_Changed);
			_cmdStack = cmdStack;
		}

		#region Public properties
		[Browsable(false)]
		public ProjectType this[int index]
		{
			get
			{
				// There is no range check, so an index outside 0..Count-1 makes ArrayList throw
				// ArgumentOutOfRangeException. The list variable collection returns null instead.
				return (ProjectType)_list[index];
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Loaded when some item in the collection changes
		/// </summary>
		public event EventHandler ItemChanged;
		/// <summary>
		/// Loaded when collection changes
		/// </summary>
		public event ProjectTypeCollectionChangeEventHandler CollectionChange;
		/// <summary>
		/// Helper method to raise ItemChanged event
		/// </summary>
		protected virtual void OnItemChanged()
		{
			if (ItemChanged != null)
				ItemChanged(this, new EventArgs());
		}
		/// <summary>
		/// Helper method to raise CollectionChange event
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnCollectionChange(ProjectTypeCollectionChangeEventArgs args)
		{
			if (CollectionChange != null)
				CollectionChange(this, args);
		}
		#endregion

		#region Public methods
		public int Add(ProjectType item)
		{
			addCommand cmd = new addCommand(this, item);
			if (_cmdStack != null)
				_cmdStack.Execute(cmd);
			else
				cmd.Execute();
			// Raised here rather than in addCommand.Execute, so it fires once per call whether the
			// stack or the direct path ran the command.
			OnCollectionChange(new ProjectTypeCollectionChangeEventArgs(CollectionChangeAction.Add, item));
			// Index is the value ArrayList.Add returned, which is the count before the add. For
			// example, adding to a collection of 2 returns 2.
			return cmd.Index;
		}

		public void Remove(ProjectType item)
		{
			removeCommand cmd = new removeCommand(this, item);
			if (_cmdStack != null)
				_cmdStack.Execute(cmd);
			else
				cmd.Execute();
			// Raised even when the item was absent, since nothing checks membership first and
			// ArrayList.Remove leaves the list unchanged for a missing item.
			OnCollectionChange(new ProjectTypeCollectionChangeEventArgs(CollectionChangeAction.Remove, item));
		}

		public bool Contains(ProjectType item)
		{
			return _list.Contains(item);
		}

		public int Count
		{
			get { return _list.Count; }
		}

		/// <summary>
		/// Clear does not go through the command stack, so it cannot be undone. Listeners get a
		/// Refresh with a null element.
		/// </summary>
		public void Clear()
		{
			_list.Clear();
			OnCollectionChange(new ProjectTypeCollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
		}

		public ProjectType[] ToArray()
		{
			return (ProjectType[])_list.ToArray(typeof(ProjectType));
		}
		#endregion

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion

		void Item_Changed(object sender, EventArgs e)
		{
			OnItemChanged();
		}

		#region Private command classes
		private class addCommand : IUndoableCommand
		{
			private ProjectTypeCollection _col;
			private ProjectType _item;
			private int _idx;

			public addCommand(ProjectTypeCollection collection, ProjectType item)
			{
				_col = collection;
				_item = item;
			}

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
				_item.Changed -= _col._itemChanged;
				_col._list.Remove(_item);
				_col.OnCollectionChange(new ProjectTypeCollectionChangeEventArgs(CollectionChangeAction.Remove, _item));
			}

			public bool CanRedo()
			{
				return true;
			}

			public void Redo()
			{
				Execute();
				_col.OnCollectionChange(new ProjectTypeCollectionChangeEventArgs(CollectionChangeAction.Add, _item));
			}
			#endregion

			#region ICommand Members

			public void Execute()
			{
				_item.Changed += _col._itemChanged;
				_item.CommandStack = _col._cmdStack;
				// The item is subscribed and given the stack before it is appended. Redo re-runs
				// this, so the item returns at the end of the list and Index is updated.
				_idx = _col._list.Add(_item);
			}

			public bool ModifiesState
			{
				get { return true; }
			}

			#endregion
		}

		private class removeCommand : IUndoableCommand
		{
			private ProjectTypeCollection _col;
			private ProjectType _item;
			public removeCommand(ProjectTypeCollection collection, ProjectType item)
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
				// Undo re-appends at the end rather than at the original position. For example,
				// removing the first of three items and then undoing leaves it third.
				_item.Changed += _col._itemChanged;
				_col._list.Add(_item);
				_col.OnCollectionChange(new ProjectTypeCollectionChangeEventArgs(CollectionChangeAction.Add, _item));
			}

			public bool CanRedo()
			{
				return true;
			}

			public void Redo()
			{
				Execute();
				_col.OnCollectionChange(new ProjectTypeCollectionChangeEventArgs(CollectionChangeAction.Remove, _item));
			}
			#endregion

			#region ICommand Members

			public void Execute()
			{
				// Detaching before removal stops the collection from forwarding this item's later
				// changes.
				_item.Changed -= _col._itemChanged;
				_col._list.Remove(_item);
			}

			public bool ModifiesState
			{
				get { return true; }
			}

			#endregion
		}

		#endregion
	}

	#region Event helper classes
	public class ProjectTypeCollectionChangeEventArgs : CollectionChangeEventArgs
	{

		public ProjectTypeCollectionChangeEventArgs(CollectionChangeAction action, ProjectType element) : base(action, element) { }

		/// <summary>
		/// Hides the base Element with a typed cast. For a Refresh event it is null.
		/// </summary>
		public new ProjectType Element { get { return (ProjectType)base.Element; } }
	}
	#endregion
}
