using System.IO;
using System.Linq;
using Xunit;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.WorkflowEditor;
using Zenleza.OC.OCMS.WorkflowEditor.Acl;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.OCMS.WorkflowEditor.Components;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Tests.WorkflowEditor
{
    /// <summary>
    /// Jobs of the workflow editor on its own model: copy/paste through the tree nodes, security
    /// through the ACL view, and saving to a file.
    /// </summary>
    public class WorkflowEditorTests
    {
        private static Project NewProjectWithPhase(out Phase phase)
        {
            Project project = ProjectRepository.Instance.GetNewProject();
            // As the editor's "Add phase" does.
            phase = ProjectRepository.GetNewPhase(project, project);
            new AddPhaseCommand(project, phase).Execute();
            return project;
        }

        [Fact]
        public void CopiedPhaseIsPastedIntoTheProjectAndUndone()
        {
            Phase phase;
            Project project = NewProjectWithPhase(out phase);
            new PhaseTreeNode(phase, null).GetCopyCommand().Execute();

            WorkflowTreeNode content = new WorkflowTreeNode(null, project);
            Assert.True(content.CanPaste().CanExecute);
            // A phase cannot be pasted into a phase.
            Assert.False(new PhaseTreeNode(phase, null).CanPaste().CanExecute);

            IUndoableCommand paste = (IUndoableCommand)content.GetPasteCommand();
            paste.Execute();
            Assert.Equal(2, project.Children.Count);
            Assert.NotSame(phase, project.Children[1]);
            paste.Undo();
            Assert.Equal(1, project.Children.Count);
        }

        [Fact]
        public void AllowReadInTheAclViewGrantsTheRoleAndUndoTakesItBack()
        {
            Phase phase;
            Project project = NewProjectWithPhase(out phase);
            ProjectRole role = (ProjectRole)project.Roles[0];
            CommandStack stack = new CommandStack();
            AclView view = new AclView(phase, stack);

            view.AddRole(role.Name);
            AclViewEntry entry = view.Entries[role.Name];
            Assert.NotNull(entry);
            Assert.False(view.CanAddRole(role.Name));

            entry.AllowRead = new PermissionValueDefinition(true, false);
            AclEntry granted = phase.Acl.Entries.Cast<AclEntry>().Single(e => e.Permission == PermissionType.Read);
            Assert.Equal(AccessType.Allow, granted.Type);
            Assert.True(entry.AllowRead.IsOn);

            stack.Undo();
            Assert.DoesNotContain(phase.Acl.Entries.Cast<AclEntry>(), e => e.Permission == PermissionType.Read);
            Assert.Equal(PermissionValue.Undefined, entry.Permission.Read);
        }

        [Fact]
        public void InheritedDenyCannotBeChangedOnTheChild()
        {
            PermissionDefinition inherited = new PermissionDefinition(PermissionValue.Deny, PermissionValue.Undefined, PermissionValue.Undefined);
            Phase phase;
            Project project = NewProjectWithPhase(out phase);
            AclViewEntry entry = new AclViewEntry(PermissionDefinition.CreateEmpty(), phase, (ProjectRole)project.Roles[0], inherited);

            Assert.True(entry.DenyRead.IsOn);
            Assert.True(entry.DenyRead.ReadOnly);
            entry.DenyRead = entry.DenyRead;
            Assert.Equal(PermissionValue.Undefined, entry.Permission.Read);
        }

        [Fact]
        public void ProjectSavedToAFileOpensAgain()
        {
            Phase phase;
            Project project = NewProjectWithPhase(out phase);
            phase.Text = "First phase";
            string file = Path.Combine(Path.GetTempPath(), "wfe-" + System.Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                ProjectFile.Save(project, file);
                Project loaded = ProjectFile.Load(file);

                Assert.Equal(project.Name, loaded.Name);
                Assert.Equal(project.Text, loaded.Text);
                Assert.Equal("First phase", ((Phase)loaded.Children[0]).Text);
                Assert.Equal(((ProjectRole)project.Roles[0]).Name, ((ProjectRole)loaded.Roles[0]).Name);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
