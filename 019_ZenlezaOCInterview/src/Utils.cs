/*
 * Declares an internal class with only an empty public constructor and no other members.
 */
namespace Zenleza.OC.Interview
{
    internal class Utils
    {
        public Utils()
        {
        }
    }
}
