/*
 * Builds a workflow project with one role, Applicant, which gets read access to the whole project.
 * The project holds one transaction with one group. In the group, an interview activity is
 * followed by a data submit activity that collects the interview's data. Both activities grant the
 * role write access, and the submit names the interview as its predecessor.
 */
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Tests.DesignInterview
{
    /// <summary>
    /// Builds workflow projects the way the project builder's new-workflow command does.
    /// </summary>
    internal static class WorkflowFixtures
    {
        public static Project CreateProject(string id)
        {
            var project = new Project { Id = id, Text = "Application" };
            project.ContentId = new ContentId(id, ContentTypeIds.Project);

            var applicant = new Role();
            // The role's id is asked of the project before the role is added, so it is chosen
            // against the roles already there.
            applicant.Id = project.CreateUniqueIdForRole(applicant);
            applicant.Text = "Applicant";
            project.AddRole(applicant);
            project.GrantReadAccess(applicant);

            var transaction = new Transaction("Transaction1") { Text = "Application" };
            project.Add(transaction);
            var group = new WorkflowGroup("Group1") { Text = "Filling in" };
            transaction.Add(group);

            var fillIn = new InterviewActivity("FillIn") { Text = "Fill in the form" };
            group.Add(fillIn);
            fillIn.GrantWriteAccess(applicant);

            // The submit activity comes from NodeFactory; it is cast to INode to set its id and
            // text and to add it to the group.
            var submit = NodeFactory.Instance.CreateDataSubmitActivity();
            ((INode)submit).Id = "Submit";
            ((INode)submit).Text = "Submit";
            group.Add((INode)submit);
            submit.AddDataCollectionActivity(fillIn);
            submit.GrantWriteAccess(applicant);
            submit.AddPredecessor(fillIn);
            return project;
        }
    }
}
