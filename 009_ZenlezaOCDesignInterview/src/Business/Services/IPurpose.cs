/*
 * A purpose identified only by its settable name.
 */
namespace Zenleza.OC.Design.Interview.Business.Services
{
	public interface IPurpose
	{
		string Name {get; set;}
	}
}
