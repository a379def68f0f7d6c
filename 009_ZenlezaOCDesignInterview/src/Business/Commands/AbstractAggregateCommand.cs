using System.Collections.Generic;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    /// <summary>
    /// A command made of child commands. A subclass fills Commands in its Execute and either calls
    /// base.Execute, which runs the queued commands in order, or runs each command itself before
    /// adding it. Undo undoes the children last first, Redo redoes them in order. Messages added
    /// with AddMessage go onto their nodes at once, leave them on Undo and come back on Redo.
    /// </summary>
    public abstract class AbstractAggregateCommand : IUndoableCommand
    {
        private readonly List<IUndoableCommand> _commands = new List<IUndoableCommand>();
        private readonly List<KeyValuePair<INode, string>> _messages = new List<KeyValuePair<INode, string>>();

        protected List<IUndoableCommand> Commands
        {
            get { return _commands; }
        }

        /// <summary>
        /// Tells the user, through the node's messages, what the command changed beyond the
        /// obvious.
        /// </summary>
        protected void AddMessage(INode node, string message)
        {
            node.AddMessage(message);
            _messages.Add(new KeyValuePair<INode, string>(node, message));
        }

        public virtual void Execute()
        {
            foreach (var command in _commands)
            {
                command.Execute();
            }
        }

        public virtual bool ModifiesState
        {
            get { return _commands.Exists(command => command.ModifiesState); }
        }

        public virtual bool CanUndo()
        {
            return _commands.TrueForAll(command => !command.ModifiesState || command.CanUndo());
        }

        public virtual bool CanRedo()
        {
            return _commands.TrueForAll(command => !command.ModifiesState || command.CanRedo());
        }

        public virtual void Undo()
        {
            for (var i = _commands.Count - 1; i >= 0; i--)
            {
                _commands[i].Undo();
            }
            for (var i = _messages.Count - 1; i >= 0; i--)
            {
                var node = _messages[i].Key;
                var index = node.Messages == null ? -1 : node.Messages.IndexOf(_messages[i].Value);
                if (index >= 0)
                {
                    node.RemoveMessage(index);
                }
            }
        }

        public virtual void Redo()
        {
            foreach (var command in _commands)
            {
                command.Redo();
            }
            foreach (var message in _messages)
            {
                message.Key.AddMessage(message.Value);
            }
        }
    }
}
