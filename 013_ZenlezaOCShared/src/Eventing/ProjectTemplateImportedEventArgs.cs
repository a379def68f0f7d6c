/*
 * Event arguments for a project template import: the project goes to the base class and the given
 * user is kept for handlers.
 */
namespace Zenleza.OC.Shared.Eventing {
    public class ProjectTemplateImportedEventArgs : ProjectEventArgs {
        private readonly IOCUser _user;
        public ProjectTemplateImportedEventArgs(IProject project, IOCUser user) : base(project) {
            _user = user;
        }

        public IOCUser User {
            get { return _user; }
        }
    }
}
