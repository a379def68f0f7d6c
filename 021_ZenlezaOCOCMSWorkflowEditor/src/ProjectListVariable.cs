/*
 * Holds one key/value pair whose edits are wrapped in undoable command objects. Setting Key or
 * Value builds a private command that captures the old value, then either hands it to the attached
 * CommandStack or runs it at once when none is set. Every key change, undo included, first raises
 * KeyChanging so a listener can cancel it by setting Cancel. Value changes do the same through
 * ValueChanging. Once a change is applied, Changed is raised, which an owning collection uses to
 * keep its key index current.
 */
using System;
using System.ComponentModel;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
	public class ProjectListVariable
	{
		#region Private member variables
		/// <summary>
		/// Backing fields are written directly by the nested commands. This skips the property
		/// setters, so undo and redo never create further commands.
		/// </summary>
		string _key, _value;
		ProjectListVariableCollectionType _collection;
		/// <summary>
		/// When null, the setters execute their commands immediately and nothing is kept for undo.
		/// The collection's add and remove-undo commands fill this in when the variable joins a
		/// collection.
		/// </summary>
		CommandStack _cmdStack;
		#endregion

		public ProjectListVariable(string key, string value, ProjectListVariableCollectionType collection)
		{
			_key = key;
			_value = value;
			_collection = collection;
		}

		#region Events
		/// <summary>
		/// Loaded when something in the object changes
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Loaded before a key is changed
		/// </summary>
		public event ProjectListVariableChangingEventHandler KeyChanging;

		/// <summary>
		/// Loaded before a value is changed
		/// </summary>
		public event ProjectListVariableChangingEventHandler ValueChanging;

		/// <summary>
		/// Helper function to raise the Changed event.
		/// </summary>
		protected virtual void OnChanged()
		{
			if (Changed != null)
				Changed(this, new EventArgs());
		}

		/// <summary>
		/// Helper function to raise the KeyChanging event.
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnKeyChanging(ProjectListVariableChangingEventArgs args)
		{
			if (KeyChanging != null)
				KeyChanging(this, args);
		}

		/// <summary>
		/// Helper function to raise the ValueChanging event.
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnValueChanging(ProjectListVariableChangingEventArgs args)
		{
			if (ValueChanging != null)
				ValueChanging(this, args);
		}

		#endregion

		#region Public properties
		
		[Description("Enter the key here")]
		public string Key
		{
			get { return _key; }
			set
			{
				// Assigning the current key is a no-op, so no command and no event are produced.
				// The comparison is by string value.
				if (value == _key)
					return;

				// Null keys are rejected before any command exists, with a localized message.
				if (value == null)
					throw new ArgumentException(ResourceFacade.Instance.GetMessage("err_null_not_allowed"), "Key");

				// The command snapshots the current key as its undo value when constructed, so it
				// must be built before the key changes.
				setKeyValueCmd cmd = new setKeyValueCmd(value, this);
				if (_cmdStack != null)
					_cmdStack.Execute(cmd);
				else
					cmd.Execute();
			}
		}

		[Description("Enter the value here")]
		
		public string Value
		{
			get { return _value; }
			set
			{
				// Unlike Key, there is no null check here, so null can be stored as a value.
				if (value == _value)
					return;
				setValueCmd cmd = new setValueCmd(value, this);
				if (_cmdStack != null)
					_cmdStack.Execute(cmd);
				else
					cmd.Execute();
			}
		}

		[Browsable(false)]
		public CommandStack CommandStack
		{
			get { return _cmdStack; }
			set
			{
				_cmdStack = value;
			}
		}
		#endregion

		#region Private command classes
		/// <summary>
		/// Command for changing the key. Execute and Undo both raise KeyChanging with the target
		/// key, and write _key only if no handler cancelled. For example, renaming Key1 to Key2
		/// while another item in the collection owns Key2 makes the collection handler set Cancel,
		/// so Key1 stays and Changed is not raised.
		/// </summary>
		class setKeyValueCmd : IUndoableCommand
		{
			private string _newValue;
			private string _oldValue;
			private ProjectListVariable _variable;
			private bool _canRedo, _canUndo;
			private bool _modState = true;

			public setKeyValueCmd(string newValue, ProjectListVariable variable)
			{
				_newValue = newValue;
				_oldValue = variable.Key;
				_variable = variable;
			}

			#region IUndoableCommand Members

			public bool CanUndo()
			{
				return _canUndo;
			}

			public void Undo()
			{
				ProjectListVariableChangingEventArgs args = new ProjectListVariableChangingEventArgs(_oldValue, false);
				_variable.OnKeyChanging(args);
				if (args.Cancel)
					return;
				// Undo also asks listeners first, because restoring the old key could collide with
				// a key taken since. If cancelled, the flags stay unchanged.
				_variable._key = _oldValue;
				_canUndo = false;
				_canRedo = true;
				_variable.OnChanged();
			}

			public bool CanRedo()
			{
				return _canRedo;
			}

			public void Redo()
			{
				// Redo replays Execute, which sets _canUndo again if accepted. _canRedo is cleared
				// even when the replay is cancelled.
				Execute();
				_canRedo = false;
			}
			#endregion

			#region ICommand Members

			public void Execute()
			{
				ProjectListVariableChangingEventArgs args = new ProjectListVariableChangingEventArgs(_newValue, false);
				_variable.OnKeyChanging(args);
				if (args.Cancel)
				{
					// A cancelled change makes ModifiesState report false. _canUndo stays false,
					// so the command offers nothing to undo.
					_modState = false;
					return;
				}
				_variable._key = _newValue;
				_canUndo = true;
				_variable.OnChanged();
			}

			public bool ModifiesState
			{
				get { return _modState; }
			}


			#endregion
		}

		/// <summary>
		/// Same flow as setKeyValueCmd, but for the value field and the ValueChanging event.
		/// ProjectListVariableCollectionType attaches only to KeyChanging and Changed, so only
		/// other listeners can cancel a value change.
		/// </summary>
		class setValueCmd : IUndoableCommand
		{
			private string _newValue;
			private string _oldValue;
			private ProjectListVariable _variable;
			private bool _canRedo, _canUndo;
			private bool _modState = true;

			public setValueCmd(string newValue, ProjectListVariable variable)
			{
				_newValue = newValue;
				_oldValue = variable.Value;
				_variable = variable;
			}

			#region IUndoableCommand Members

			public bool CanUndo()
			{
				return _canUndo;
			}

			public void Undo()
			{
				ProjectListVariableChangingEventArgs args = new ProjectListVariableChangingEventArgs(_oldValue, false);
				_variable.OnValueChanging(args);
				if (args.Cancel)
					return;
				_variable._value = _oldValue;
				_canUndo = false;
				_canRedo = true;
				_variable.OnChanged();
			}

			public bool CanRedo()
			{
				return _canRedo;
			}

			public void Redo()
			{
				Execute();
				_canRedo = false;
			}
			#endregion

			#region ICommand Members

			public void Execute()
			{
				ProjectListVariableChangingEventArgs args = new ProjectListVariableChangingEventArgs(_newValue, false);
				_variable.OnValueChanging(args);
				if (args.Cancel)
				{
					_modState = false;
					return;
				}
				// Changed is raised only after the field is written, so handlers read the new
				// value.
				_variable._value = _newValue;
				_canUndo = true;
				_variable.OnChanged();
			}

			public bool ModifiesState
			{
				get { return _modState; }
			}


			#endregion

		}

		#endregion
	}
}
