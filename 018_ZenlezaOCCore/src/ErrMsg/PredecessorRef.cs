/*
 * Message constants for predecessor references with a null end, or whose predecessor and successor
 * have different owners; the class cannot be instantiated.
 */
namespace Zenleza.OC.Core.ErrMsg
{
    class PredecessorRef
    {
        public const string PredNull = "PredecessorRef Error: Predecessor was null.";
        public const string SuccNull = "PredecessorRef Error: Successor was null.";
        public const string ProjectMismatch = "PredecessorRef Error: Trying to initialize new predecessorRef. Predecessor and successor do not have the same owner.";

        private PredecessorRef()
        {
        }
    }
}
