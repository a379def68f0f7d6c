/*
 * Describes a named data-item property with read-only and visibility flags and an IElement value.
 */
namespace Zenleza.OC.Design.Interview.Business.Services
{
	using System.Windows.Forms;
	using Interface.Nodes.Interview.Elements;

	public interface IDataItemProperty
	{
		bool ReadOnly {get; set;}
		string Name {get; set;}
		bool Visible {get; set;}
		IElement Value {get; set;}
	}
}
