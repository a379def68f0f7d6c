/*
 * Checks CommandStack and CommandCollection using a small command that appends a string to a list
 * and removes it on undo. The tests cover a batch command undone and redone as one step, a new
 * command clearing the redo history, and named-command lookup after another command from the same
 * creator is removed.
 */
using System.Collections.Generic;
using Xunit;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Tests.DesignCommon
{
    public class CommandStackTests
    {
        /// <summary>
        /// Undo removes the first matching string. This is enough here because each test uses
        /// distinct values.
        /// </summary>
        private sealed class AppendCommand : IUndoableCommand
        {
            private readonly List<string> _target;
            private readonly string _value;

            public AppendCommand(List<string> target, string value)
            {
                _target = target;
                _value = value;
            }

            public bool ModifiesState { get { return true; } }
            public bool CanUndo() { return true; }
            public bool CanRedo() { return true; }
            public void Execute() { _target.Add(_value); }
            public void Undo() { _target.Remove(_value); }
            public void Redo() { _target.Add(_value); }
        }

        [Fact]
        public void BatchCommand_ExecutesUndoesAndRedoesAllItsCommands()
        {
            List<string> list = new List<string>();
            CommandStack stack = new CommandStack();
            // The two commands are wrapped in one batch, so the single Undo below removes both
            // strings and the single Redo restores both in order.
            stack.Execute(CommandStack.CreateBatchCommand(new ICommand[] { new AppendCommand(list, "a"), new AppendCommand(list, "b") }));
            Assert.Equal(new[] { "a", "b" }, list);
            Assert.True(stack.CanUndo);

            stack.Undo();
            Assert.Empty(list);
            Assert.True(stack.CanRedo);

            stack.Redo();
            Assert.Equal(new[] { "a", "b" }, list);
        }

        [Fact]
        public void NewCommand_ClearsRedo()
        {
            List<string> list = new List<string>();
            CommandStack stack = new CommandStack();
            stack.Execute(new AppendCommand(list, "a"));
            stack.Undo();
            // Executing after an undo discards the undone "a", so nothing is left to redo and the
            // list holds only "b".
            stack.Execute(new AppendCommand(list, "b"));
            Assert.False(stack.CanRedo);
            Assert.Equal(new[] { "b" }, list);
        }

        [Fact]
        public void CommandCollection_Remove_KeepsLaterNamedCommandsFindable()
        {
            CommandCollection commands = new CommandCollection();
            object creator = new object();
            ICommand first = new AppendCommand(new List<string>(), "a");
            ICommand second = new AppendCommand(new List<string>(), "b");
            commands.AddNamedCommand(first, creator, "first");
            commands.AddNamedCommand(second, creator, "second");
            // Commands are removed and found by command together with creator. Removing the first
            // must leave "second" findable under the same creator.
            commands.Remove(first, creator);
            Assert.Same(second, commands.GetNamedCommand("second", creator));
        }
    }
}
