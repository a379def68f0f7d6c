/*
 * Undo/redo history that runs commands and keeps two bounded stacks of undoable ones. Execute runs
 * a command and either pushes it for undo or, for a state-changing command that cannot be undone,
 * drops all history. Undo and Redo move the top command from one stack to the other. Each
 * successful step changes a counter that starts at Int32.MaxValue, with Execute and Redo lowering
 * it and Undo raising it, and each change raises StateChanged. BatchCommand groups several
 * commands behind one undo entry by giving them a private stack of their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	public class CommandStack
	{
		#region nested class

		/// <summary>
		/// Runs its commands through a private unlimited CommandStack. Undoing the batch unwinds
		/// that inner history and redoing it replays it, all as a single entry on the outer stack.
		/// </summary>
		private class BatchCommand : IUndoableCommand
		{
			private readonly IEnumerable<ICommand> _commands;
			private readonly CommandStack _commandStack = new CommandStack();

			public BatchCommand(IEnumerable<ICommand> commands)
			{
				this._commands = commands;
			}

			#region ICommand Members

			public bool ModifiesState
			{
				get { return true; }
			}

			#endregion

			#region IUndoableCommand Members

			/// <summary>
			/// Always true, so the outer stack always records a batch as undoable. Because
			/// ModifiesState is also true, running a batch clears the outer redo list.
			/// </summary>
			public bool CanUndo()
			{
				return true;
			}

			public bool CanRedo()
			{
				return true;
			}

			public void Undo()
			{
				while (this._commandStack.CanUndo)
				{
					this._commandStack.Undo();
				}
			}

			public void Redo()
			{
				while (this._commandStack.CanRedo)
				{
					this._commandStack.Redo();
				}
			}

			public void Execute()
			{
				// Each command goes through the inner stack's Execute. A state-changing command
				// that cannot be undone therefore clears the inner history of the commands before
				// it.
				foreach (ICommand cmd in this._commands)
				{
					this._commandStack.Execute(cmd);
				}
			}

			#endregion
		}

		/// <summary>
		/// Limited stack over an ArrayList. currentIdx points at the top item and is -1 when the
		/// stack is empty, and a maxItems of -1 means no limit.
		/// </summary>
		private class CommandList
		{
			private readonly ArrayList cmdItems = new ArrayList();
			private int currentIdx = -1;
			private int maxItems;

			public CommandList(int maxItems)
			{
				this.maxItems = maxItems;
			}

			public int Count
			{
				get { return this.cmdItems.Count; }
			}

			public int MaxCount
			{
				set
				{
					if (value > -1 && value < this.maxItems)
					{
						while (this.cmdItems.Count > this.maxItems && this.cmdItems.Count > 0)
						{
							this.cmdItems.RemoveAt(0);
						}
					}

					// The stored limit governs later Push calls.
					this.maxItems = value;
				}
			}

			public IUndoableCommand Pop()
			{
				if (this.currentIdx > -1)
				{
					IUndoableCommand ret = (IUndoableCommand)this.cmdItems[this.currentIdx];
					this.cmdItems.RemoveAt(this.currentIdx);
					this.currentIdx--;
					return (ret);
				}

				return (null);
			}

			public void Push(IUndoableCommand cmd)
			{
				this.cmdItems.Add(cmd);
				// When the list would exceed the limit, the oldest entry is dropped and currentIdx
				// stays put. Example with maxItems 3: the fourth push sees currentIdx 2, and since
				// 2+2 > 3, index 0 is removed and the count stays at 3.
				if (this.maxItems > -1 && this.currentIdx + 2 > this.maxItems)
				{
					this.cmdItems.RemoveAt(0);
				}
				else
				{
					this.currentIdx++;
				}
			}

			public IUndoableCommand Peek()
			{
				if (this.currentIdx > -1)
				{
					return ((IUndoableCommand)this.cmdItems[this.currentIdx]);
				}
				return (null);
			}

			public void Clear()
			{
				this.cmdItems.Clear();
				this.currentIdx = -1;
			}
		}
		#endregion

		#region properties

		public virtual bool CanUndo
		{
			get
			{
				// Only the top command is asked, so a lower command's CanUndo is not checked until
				// it reaches the top.
				if (this.undoCommands.Count < 1)
				{
					return (false);
				}

				IUndoableCommand cmd = this.undoCommands.Peek();
				return (cmd != null && cmd.CanUndo());
			}
		}

		public virtual bool CanRedo
		{
			get
			{
				if (this.redoCommands.Count < 1)
				{
					return (false);
				}

				IUndoableCommand cmd = this.redoCommands.Peek();
				return (cmd != null && cmd.CanRedo());
			}
		}

		public virtual int UndoLevels
		{
			get { return (this.undoLevels); }
			set
			{
				this.undoLevels = value;
				// Both lists share the same limit.
				this.undoCommands.MaxCount = value;
				this.redoCommands.MaxCount = value;
			}
		}

		protected virtual int InternalState
		{
			get { return (this.state); }
			set
			{
				this.state = value;
				// The event is raised in this setter, so every counter change made by Execute,
				// Undo and Redo notifies listeners.
				OnStateChanged(new CommandStackEventArgs(this.state));
			}
		}

		public virtual int State
		{
			get { return (this.state); }
		}

		#endregion

		#region special members

		/// <summary>
		/// A limit of -1 leaves both stacks unbounded.
		/// </summary>
		public CommandStack()
			: this(-1)
		{

		}

		#endregion

		#region methods

		// Factory method
		public static IUndoableCommand CreateBatchCommand(IEnumerable<ICommand> commands)
		{
			return new BatchCommand(commands);
		}

		/// <summary>
		/// Starts at Int32.MaxValue, which leaves room for Execute to count down. For example,
		/// Execute gives MaxValue-1 and Undo returns it to MaxValue, so equal values mark the same
		/// point in history.
		/// </summary>
		private int state = Int32.MaxValue;
		private readonly CommandList redoCommands;
		private readonly CommandList undoCommands;
		private int undoLevels = -1;

		public event EventHandler<CommandStackEventArgs> StateChanged;


		public CommandStack(int undoLevels)
		{
			this.undoCommands = new CommandList(undoLevels);
			this.redoCommands = new CommandList(undoLevels);
			this.undoLevels = undoLevels;
		}

		public virtual int Execute(ICommand command)
		{
			// The command runs before its history is recorded, and the counter drops even for
			// commands that cannot be undone.
			command.Execute();
			manageState(command);
			return (--this.InternalState);
		}

		private void manageState(ICommand cmd)
		{
			// An undoable command joins the undo stack and, if it modifies state, invalidates the
			// redo list. A state-changing command that cannot be undone clears both stacks, since
			// the recorded commands no longer match the current state. A command that neither
			// modifies state nor can be undone leaves history alone.
			if (cmd is IUndoableCommand && ((IUndoableCommand)cmd).CanUndo())
			{
				this.undoCommands.Push(((IUndoableCommand)cmd));
				if (cmd.ModifiesState)
				{
					this.redoCommands.Clear();
				}
			}
			else
			{
				if (cmd.ModifiesState)
				{
					this.undoCommands.Clear();
					this.redoCommands.Clear();
				}
			}
		}

		public virtual int Undo()
		{
			if (this.CanUndo)
			{
				IUndoableCommand cmd = this.undoCommands.Pop();
				cmd.Undo();
				this.redoCommands.Push(cmd);
				return (++this.InternalState);
			}
			// When nothing can be undone the counter is only read, not set, so no StateChanged is
			// raised.
			return (this.InternalState);
		}

		public virtual int Redo()
		{
			if (this.CanRedo)
			{
				IUndoableCommand cmd = this.redoCommands.Pop();
				cmd.Redo();
				this.undoCommands.Push(cmd);
				return (--this.InternalState);
			}
			return (this.InternalState);
		}

		protected virtual void OnStateChanged(CommandStackEventArgs commandStackEventArgs)
		{
			EventHandler<CommandStackEventArgs> handler = StateChanged;
			if (handler != null) handler(this, commandStackEventArgs);
		}

        #endregion
    }
}
