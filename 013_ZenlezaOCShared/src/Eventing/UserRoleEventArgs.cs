/*
 * Event arguments that bundle a user, a project role and a project, exposed as WorkflowInstance.
 */
using System;

namespace Zenleza.OC.Shared.Eventing {
    public class UserRoleEventArgs : EventArgs {
        public IOCUser User { get; set; }
        public IProjectRole ProjectRole { get; set; }
        public IProject WorkflowInstance { get; set; }
    }
}
