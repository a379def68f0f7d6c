/*
 * Message constants for access control entries whose project is missing or set to null; the class
 * cannot be instantiated.
 */
namespace Zenleza.OC.Core.ErrMsg
{
    class AclEntry
    {
        public const string NoProjectInitHandler = "AclEntry Error: Project was not initialized and no OnInitProject handler was set.";
        public const string ProjectNull = "AclEntry Error: Project was initialized to nul.";

        private AclEntry()
        {
        }
    }
}
