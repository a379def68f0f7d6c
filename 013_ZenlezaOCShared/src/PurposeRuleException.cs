/*
 * Exception thrown for purpose rule failures, carrying an optional message.
 */
namespace Zenleza.OC.Shared
{
	public class PurposeRuleException : OCException
	{
		public PurposeRuleException()
		{
        }

		public PurposeRuleException(string msg)
			: base(msg)
		{
        }
    }
}
