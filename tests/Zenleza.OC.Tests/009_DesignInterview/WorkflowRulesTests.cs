/*
 * Checks workflow rules on the project that WorkflowFixtures builds: how permissions on an
 * activity replace one another, the order MoveWorkflowNodesCommand gives moved nodes, redo of an
 * inserted node through a CommandStack, writes to a node's CustomData, and how applying the
 * default project template ties the submit activity to template content that TemplateFactory.Clean
 * removes. Each test builds its own project under its own id, so the tests share no project.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Security;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Tests.DesignInterview
{
    public class WorkflowRulesTests
    {
        [Fact]
        public void Read_access_takes_write_access_away_and_a_denial_grants_nothing()
        {
            var project = WorkflowFixtures.CreateProject("Rules");
            var role = project.GetRoles().Single();
            var fillIn = (IWorkflowItem)project.Preorder.First(n => n.Id == "FillIn");
            // The permissions the fixture granted are kept so that ReplacePermissions can put them
            // back at the end.
            IPermission[] before = fillIn.GetPermissionBindingForRole(role).GetPermissions();

            // Granting read on top of the fixture's write grant leaves the role with read only.
            fillIn.GrantReadAccess(role);
            Assert.True(fillIn.HasPermission(role, PermissionType.Read));
            Assert.False(fillIn.HasPermission(role, PermissionType.Write));

            // A lone read permission whose access type is Deny leaves the role without read, so
            // the denial does not count as a grant.
            fillIn.ReplacePermissions(role, new IPermission[] { new Permission(PermissionType.Read, AccessType.Deny) });
            Assert.False(fillIn.HasPermission(role, PermissionType.Read));

            // Putting the saved array back restores the write access the fixture gave.
            fillIn.ReplacePermissions(role, before);
            Assert.True(fillIn.HasPermission(role, PermissionType.Write));
        }

        [Fact]
        public void Moved_workflow_nodes_keep_their_selection_order()
        {
            var project = WorkflowFixtures.CreateProject("Move");
            var group = (IWorkflowNode)project.Preorder.First(n => n.Id == "Group1");
            var review = new InterviewActivity("Review") { Text = "Review" };
            var approve = new InterviewActivity("Approve") { Text = "Approve" };
            group.Add(review);
            group.Add(approve);
            // Children[0] is FillIn, because the fixture adds it before Submit.
            INode fillIn = group.Children[0];

            // FillIn, Submit, Review, Approve: FillIn and Approve are dropped before Review.
            new MoveWorkflowNodesCommand(2, new NodeCollection { fillIn, approve }, group).Execute();

            // The moved nodes end up after Submit and before Review, with FillIn ahead of Approve
            // in the order of the collection given to the command.
            Assert.Equal(new[] { "Submit", "Fill in the form", "Approve", "Review" }, group.Children.Select(n => n.Text));
        }

        [Fact]
        public void An_inserted_workflow_node_is_redone_at_its_position()
        {
            var project = WorkflowFixtures.CreateProject("Redo");
            var group = (IWorkflowNode)project.Preorder.First(n => n.Id == "Group1");
            var stack = new CommandStack();

            // Review is inserted at index 0; the redo must put it back at that index, so it is
            // first again, not last.
            stack.Execute(new AddWorkflowNodeCommand(0, new InterviewActivity("Review") { Text = "Review" }, group));
            stack.Undo();
            stack.Redo();

            Assert.Equal(new[] { "Review", "Fill in the form", "Submit" }, group.Children.Select(n => n.Text));
        }

        [Fact]
        public void Custom_data_takes_a_new_key_through_the_indexer()
        {
            var project = WorkflowFixtures.CreateProject("CustomData");
            var fillIn = (IWorkflowNode)project.Preorder.First(n => n.Id == "FillIn");
            // CustomData is used through IDictionary, so the indexer's setter must add a key that
            // is not there yet.
            IDictionary<string, string> data = fillIn.CustomData;

            data["Owner"] = "Sales";

            Assert.Equal("Sales", data["Owner"]);
        }

        [Fact]
        public void Template_references_of_a_project_resolve_to_the_shipped_templates()
        {
            var templates = ContentEnvironmentFactory.Instance.GetDefaultProjectTemplate(CultureInfo.InvariantCulture);
            var project = WorkflowFixtures.CreateProject("Templates");

            // Applying the template gives the submit activity one script reference and an
            // interview id, both pointing into the template's content environment.
            templates.ApplyTemplate(project, false);
            var submit = (IWorkflowNode)project.Preorder.First(n => n.Id == "Submit");
            ContentId script = submit.Scripts.Single();

            Assert.True(script.IsTemplateId);
            // The environment name carried in the script's content id must resolve through the
            // factory to the very template object that was applied.
            Assert.Same(templates, ContentEnvironmentFactory.Instance.Get<IContentItem>(script.GetContentEnvironmentName()));
            Assert.Equal("WorkflowDesigner_DataSubmit", templates.Export(script).Name);
            var questionnaire = (QuestionnaireContentItem)templates.Export(((IActivity)submit).InterviewId);
            Assert.Equal("WorkflowDesigner_DataSubmit", questionnaire.Questionnaire.Name);

            // Clean takes the template references off the project, so the submit's script list is
            // empty afterwards.
            TemplateFactory.Clean(project);
            Assert.Empty(submit.Scripts);
        }
    }
}
