/*
 * Declares a PredecessorRef subtype that adds nothing to its base.
 */
namespace Zenleza.OC.Core
{
	public class ActivitySetPredecessorRef : PredecessorRef
	{
		public ActivitySetPredecessorRef() : base()
		{
		}
	}
}
