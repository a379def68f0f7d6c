/*
 * Subclass adding no members beyond a constructor, so all behavior is inherited from
 * DotNetExecuter.
 */
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Script;

namespace Zenleza.OC.Core.Script
{
    public class CSharpExecuter : DotNetExecuter
    {
        /// <summary>
        /// Forwards all three arguments unchanged to the base constructor.
        /// </summary>
        public CSharpExecuter(IItemBase currentItem, IScriptData script, IScriptFacade scriptFacade)
            : base(currentItem, script, scriptFacade)
        {
        }
    }
}
