/*
 * Holds the CommandStack passed at construction and exposes that same instance through the
 * ICommandStackService property.
 */
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    public class CommandStackService : ICommandStackService
    {
        private readonly CommandStack _commandStack;

        public CommandStackService(CommandStack commandStack)
        {
            _commandStack = commandStack;
        }

        public CommandStack CommandStack
        {
            get { return _commandStack; }
        }
    }
}
