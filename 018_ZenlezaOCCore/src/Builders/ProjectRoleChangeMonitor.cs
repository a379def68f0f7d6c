/*
 * Reports edits of a ProjectRole to the ChangeMonitor base: each PropertyChanged event registers
 * the property name, and ID reads or writes the role's RoleId as a long.
 */
namespace Zenleza.OC.Core.Builders
{
    internal class ProjectRoleChangeMonitor : ChangeMonitor
    {
        private readonly ProjectRole _projectRole;

        public ProjectRoleChangeMonitor(ProjectRole projectRole)
        {
            _projectRole = projectRole;
            _projectRole.PropertyChanged += (sender, e) => RegisterChangedProperty(e.PropertyName);
        }

        public override object ID
        {
            get { return _projectRole.RoleId; }
            protected set { _projectRole.RoleId = (long) value; }
        }
    }
}
