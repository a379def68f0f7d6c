/*
 * Undoable command that adds one key/value pair to an ItemBase's static data through the
 * StaticDataUIModel obtained for that item. Execute and Undo flip the executed and undone flags,
 * so CanUndo is true only after Execute or Redo, and CanRedo only after Undo; Redo simply runs
 * Execute again.
 */
using System;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Adds staticdata item to ItemBase
	/// </summary>
	public class AddStaticDataItemCmd : IUndoableCommand
	{
		private string key;
		private string value;
		private ItemBase itemBase;

		private StaticDataUIModel model;

		private bool executed = false;
		private bool undone = false;

		public AddStaticDataItemCmd(string key, string value, ItemBase itemBase)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			if (itemBase == null)
				throw new ArgumentNullException("itemBase");

			// A key that is already present is rejected when the command is built, not when
			// Execute runs, with an ArgumentException.
			if (itemBase.StaticData.ContainsKey( key ))
				throw new ArgumentException(string.Format("The key {0} is already defined. Unable to add static data item.", key));

			this.key = key;
			this.value = value;
			this.itemBase = itemBase;

			model = StaticDataUIModel.GetModel(itemBase);
		}

		#region IUndoableCommand Members

		public bool CanUndo()
		{
			return executed;
		}

		public void Undo()
		{
			model.InternalRemove(key);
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
			model.InternalAdd(key, value, -1);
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
