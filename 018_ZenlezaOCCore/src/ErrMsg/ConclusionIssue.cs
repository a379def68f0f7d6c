/*
 * Holds the message for calling InitConclusions after the conclusions were already initialised.
 */
namespace Zenleza.OC.Core.ErrMsg
{
    class ConclusionIssue
    {
        public const string ConclusionsAlreadyInitialised = "ConclusionIssue Error: Trying to call InitConclusions when conclusions are already initialised";

        private ConclusionIssue()
        {
        }
    }
}
