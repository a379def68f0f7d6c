/*
 * Requires only ToString, which every object already inherits from System.Object.
 */
namespace Zenleza.OC.Design.Interview.Interface.Rules
{
	public interface IInputElementEditor
	{
		string ToString();
	}
}
