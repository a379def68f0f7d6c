/*
 * Two enum values distinguish string sources: Literal and Variable.
 */
namespace	Zenleza.OC.Design.Interview.Business	
{
	public enum	StringSource
	{
		Literal,
		Variable
	}
}
