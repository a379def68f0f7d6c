/*
 * Round-trip and copy tests for workflow projects built by WorkflowFixtures. A project is saved to
 * an .ocpx file with ResourceStore.Save, reopened with GetProject and compared. Describe lists the
 * preorder nodes followed by the roles, so the node tree and the role list must both match in
 * order. The invitation tests check that the commit activity's ReturnProjectList survives both a
 * file round trip and NodeCloner.Clone.
 */
using System.IO;
using System.Linq;
using Xunit;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;

namespace Zenleza.OC.Tests.DesignInterview
{
    public class WorkflowStoreTests
    {
        [Fact]
        public void A_workflow_project_saved_to_a_file_opens_again_the_same()
        {
            var project = WorkflowFixtures.CreateProject("Application");
            var path = Path.Combine(QuestionnaireFixtures.NewFolder(), "Application.ocpx");

            Assert.True(ResourceStore.Save(project, path, null));
            IProject reopened = ResourceStore.GetProject(path);

            Assert.Equal(Describe(project), Describe(reopened));
            // Describe does not capture permissions or predecessor links, so these are checked
            // directly. Single() also requires exactly one role after reopening.
            var role = reopened.GetRoles().Single();
            var submit = (IWorkflowItem)reopened.Preorder.First(n => n.Id == "Submit");
            Assert.True(submit.HasPermission(role, PermissionType.Write));
            Assert.Equal("FillIn", ((INode)submit.Predecessors.Single().Predecessor).Id);
        }

        [Fact]
        public void An_invitation_saved_to_a_file_keeps_its_return_project_list()
        {
            var project = WorkflowFixtures.CreateProject("Invite");
            var invitation = NodeFactory.Instance.CreateInvitationActivity(null);
            invitation.Id = "Invite";
            invitation.CommitActivity.Id = "Commit";
            // The commit activity gets the invitation as its predecessor, which links the pair in
            // the workflow order.
            invitation.CommitActivity.AddPredecessor(invitation);
            INode group = project.Children[0].Children[0];
            group.Add((INode)invitation);
            // The invitation and its commit activity are each added to the same group, the first
            // child of the project's first child.
            group.Add((INode)invitation.CommitActivity);
            invitation.CommitActivity.ReturnProjectList = "Permits";
            var path = Path.Combine(QuestionnaireFixtures.NewFolder(), "Invite.ocpx");

            Assert.True(ResourceStore.Save(project, path, null));

            // OfType plus Single fails unless exactly one commit activity comes back from the
            // file.
            Assert.Equal("Permits", ResourceStore.GetProject(path).Preorder.OfType<IEmailInvitationCommitActivity>().Single().ReturnProjectList);
        }

        [Fact]
        public void A_copied_invitation_keeps_its_return_project_list()
        {
            var invitation = NodeFactory.Instance.CreateInvitationActivity(null);
            invitation.CommitActivity.ReturnProjectList = "Permits";

            // The invitation belongs to no project here, so only the clone of a free-standing node
            // is tested.
            var copy = (IEmailInvitationActivity)NodeCloner.Clone((INode)invitation);

            Assert.Equal("Permits", copy.CommitActivity.ReturnProjectList);
        }

        private static string[] Describe(IProject project)
        {
            // Unlike the questionnaire Describe, no parent id is part of each entry. Roles are
            // appended after all nodes with a "Role:" prefix.
            return project.Preorder
                .Select(node => node.GetType().Name + ":" + node.Id + ":" + node.Text)
                .Concat(project.GetRoles().Select(role => "Role:" + role.Id + ":" + role.Text))
                .ToArray();
        }
    }
}
