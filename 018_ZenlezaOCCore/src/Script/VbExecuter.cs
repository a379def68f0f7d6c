/*
 * Defines an executer that adds no members of its own and inherits all its behavior from
 * DotNetExecuter.
 */
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Script;

namespace Zenleza.OC.Core.Script
{
    public class VbExecuter : DotNetExecuter
    {
        /// <summary>
        /// Passes all three arguments unchanged to the base constructor.
        /// </summary>
        public VbExecuter(IItemBase currentItem, IScriptData script, IScriptFacade scriptFacade) :
            base(currentItem, script, scriptFacade)
        {
        }

    }
}
