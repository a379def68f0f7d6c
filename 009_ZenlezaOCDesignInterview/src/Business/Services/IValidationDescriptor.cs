/*
 * A validation function name with read-only arguments, saved through Save into an untyped store.
 */
namespace Zenleza.OC.Design.Interview.Business.Services
{
	public interface IValidationDescriptor
	{
		string FunctionName {get; set;}

		string[] Arguments {get;}

		void Save(object store);
	}
}
