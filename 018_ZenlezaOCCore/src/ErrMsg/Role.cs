/*
 * Message constants for a role whose project or users were set to null, or were never loaded while
 * no OnInitProject or OnInitUsers handler was set.
 */
namespace Zenleza.OC.Core.ErrMsg
{
    class Role
    {
        public const string NoProjectInitHandler = "Role Error: Project was not initialized and no OnInitProject handler was set.";
        public const string NoUsersInitHandler = "Role Error: Users was not initialized and no OnInitUsers handler was set.";
        public const string ProjectNull = "Role Error: Project was initialized to null.";
        public const string UsersNull = "Role Error: User was initialized to null.";

        private Role()
        {
        }
    }
}
