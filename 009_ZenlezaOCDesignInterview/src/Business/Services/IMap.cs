/*
 * Links an IElement to a field name and carries a free-form Tag object for the caller.
 */
namespace Zenleza.OC.Design.Interview.Business.Services
{
	using System.Windows.Forms;
	using Interface.Nodes.Interview.Elements;

	public interface IMap
	{
		IElement Element
		{
			get;
			set;
		}
		string Field
		{
			get;
			set;
		}
		object Tag
		{
			get;
			set;
		}
	}
}
