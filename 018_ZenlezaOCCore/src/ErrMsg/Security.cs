/*
 * Builds the message for a role name that matches no existing role.
 */
namespace Zenleza.OC.Core.ErrMsg
{
    class Security
    {
        private Security()
        { }

        public static string RoleDoesNotExist(string roleName)
        {
            return "SecurityProvider Error: No role exists with specified name: " + roleName;
        }
    }
}
