/*
 * Builds the message for an activity whose class name is invalid or unknown, with that name
 * appended.
 */
namespace Zenleza.OC.Core.ErrMsg
{
    class Builder
    {
        private Builder()
        {
        }

        public static string InvalidClassName(string className)
        {
            return "Builder Error: Cannot initialize activity. Activity contains an invalid or unknown class name: " + className;
        }
    }
}
