/*
 * Undoable command that removes several static data keys from an ItemBase through its
 * StaticDataUIModel. Values are captured when the command is built and positions when Execute
 * runs, so Undo can re-add each key with its old value at its old index. Both batches run between
 * BeginUpdate and EndUpdate.
 */
using System;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Removes static data items from an ItemBase
	/// </summary>
	public class RemoveStaticDataItemCmd : IUndoableCommand
	{
		private string[] keys;
		private string[] values;
		private int[] indeces;
		private ItemBase itemBase;

		private StaticDataUIModel model;

		private bool executed = false;
		private bool undone = false;

		public RemoveStaticDataItemCmd(string[] keys, ItemBase itemBase)
		{
			if (keys == null)
				throw new ArgumentNullException("keys");
			if (itemBase == null)
				throw new ArgumentNullException("itemBase");
	
			this.keys = keys;
			this.itemBase = itemBase;

			// values[i] holds the value of keys[i] as it was when the command was built, and it is
			// what Undo restores.
			values = new string[keys.Length];
			for (int i = 0; i != keys.Length; i++)
			{
				values[i] = itemBase.StaticData[ keys[i] ];
			}

			model = StaticDataUIModel.GetModel(itemBase);	
		}

		#region IUndoableCommand Members

		public bool CanUndo()
		{
			return executed;
		}

		public void Undo()
		{
			try
			{			
				model.BeginUpdate();
				for (int i = 0; i != keys.Length; i++)
				{
					model.InternalAdd(keys[i], values[i], indeces[i]);
				}
			}
			finally
			{
				model.EndUpdate();
			}
			executed = false;
			undone = true;
		}

		public bool CanRedo()
		{
			return undone;
		}

		public void Redo()
		{
			Execute();
		}

		public void Execute()
		{
			try
			{			
				model.BeginUpdate();
				// The indices must be read before any key is removed. indeces stays null until
				// Execute, and CanUndo keeps Undo behind Execute.
				indeces = model.GetIndeces( keys );
				foreach ( string key in keys)
				{
					model.InternalRemove(key);
				}
			}
			finally
			{
				model.EndUpdate();
			}
			executed = true;
			undone = false;
		}

		public bool ModifiesState
		{
			get { return true; }
		}

		#endregion
	}
}
