/*
 * Declares a contract with one member, a method that returns a string array.
 */
namespace Zenleza.OC.Interview.Runtime
{
    public interface IMappingDetails
    {
        string[] GetProjectVariables();
    }
}
