/*
 * Event data that carries one command, fixed when constructed and exposed read-only to handlers.
 */
using System;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
    public class CommandEventArgs : EventArgs
    {
        private readonly ICommand _command;

        /// <summary>
        /// The command is stored as passed, with no null check.
        /// </summary>
        public CommandEventArgs(ICommand command)
        {
            _command = command;
        }

        public ICommand Command
        {
            get
            {
                return _command;
            }
        }
    }
}
