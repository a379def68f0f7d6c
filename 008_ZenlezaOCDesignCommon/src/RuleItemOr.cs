/*
 * AND operator node whose text is OR instead.
 */
namespace Zenleza.OC.Design.Common
{
	public class RuleItemOr : RuleItemAnd
	{
		public RuleItemOr()
		{
			NAME_VALUE = "OR";
		}
	}
}
