using System.Globalization;
using System.Linq;
using Xunit;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Security;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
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
            IPermission[] before = fillIn.GetPermissionBindingForRole(role).GetPermissions();

            fillIn.GrantReadAccess(role);
            Assert.True(fillIn.HasPermission(role, PermissionType.Read));
            Assert.False(fillIn.HasPermission(role, PermissionType.Write));

            fillIn.ReplacePermissions(role, new IPermission[] { new Permission(PermissionType.Read, AccessType.Deny) });
            Assert.False(fillIn.HasPermission(role, PermissionType.Read));

            fillIn.ReplacePermissions(role, before);
            Assert.True(fillIn.HasPermission(role, PermissionType.Write));
        }

        [Fact]
        public void Template_references_of_a_project_resolve_to_the_shipped_templates()
        {
            var templates = ContentEnvironmentFactory.Instance.GetDefaultProjectTemplate(CultureInfo.InvariantCulture);
            var project = WorkflowFixtures.CreateProject("Templates");

            templates.ApplyTemplate(project, false);
            var submit = (IWorkflowNode)project.Preorder.First(n => n.Id == "Submit");
            ContentId script = submit.Scripts.Single();

            Assert.True(script.IsTemplateId);
            Assert.Same(templates, ContentEnvironmentFactory.Instance.Get<IContentItem>(script.GetContentEnvironmentName()));
            Assert.Equal("WorkflowDesigner_DataSubmit", templates.Export(script).Name);
            var questionnaire = (QuestionnaireContentItem)templates.Export(((IActivity)submit).InterviewId);
            Assert.Equal("WorkflowDesigner_DataSubmit", questionnaire.Questionnaire.Name);

            TemplateFactory.Clean(project);
            Assert.Empty(submit.Scripts);
        }
    }
}
