/*
 * Holds the message for initialising a role's project a second time.
 */
namespace Zenleza.OC.Core.ErrMsg
{
    class ProjectRole
    {
        public const string ProjectInitialized = "ProjectRole Error: Trying to initialize the project for a role when the project has already been initialized.";

        private ProjectRole()
        {
        }
    }
}
