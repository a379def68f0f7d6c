/*
 * Lets a node report the names of all its form data.
 */
namespace Zenleza.OC.Design.Interview.Business.Formdata
{
	public interface IFormdataNode
	{
        string[] GetAllFormdataNames();
	}
}
