/*
 * Creates a new in-memory workflow project with a starter structure and opens it in a project
 * editor. The project gets one role, whose id is generated by the project and also used as its
 * text, and that role gets read access on the project. Below the project sit one transaction, one
 * workflow group and one interview activity, and the same role gets write access on that activity.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.OCMS.ProjectBuilder.Properties;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.OCMS.ProjectBuilder.Commands
{
    internal class NewWorkflowCommand : ICommand
    {
        public void Execute()
        {
            Project project = new Project
                                   {
                                       Id = Resources.NewWorkflowId,
                                       Text = Resources.NewWorkflowText
                                   };

            var role = new Role();
            role.Id = project.CreateUniqueIdForRole(role);
            role.Text = role.Id;
            project.AddRole(role);
            // Read access is granted at project level, while write access is granted only on the
            // initial activity, so the role's write access starts on that one activity alone.
            project.GrantReadAccess(role);

            var transaction = new Transaction(Resources.NewTransactionId)
                                  {
                                      Text = Resources.NewTransactoinText
                                  };

            project.Add(transaction);

            var workflowGroup = new WorkflowGroup(Resources.NewWorkflowGroupId)
                                    {
                                        Text = Resources.NewWorkflowGroupText
                                    };
            transaction.Add(workflowGroup);

            InterviewActivity initialActivity
                = new InterviewActivity(Resources.NewActivityId)
                      {
                          Text = Resources.NewActivityText
                      };
            workflowGroup.Add(initialActivity);

            initialActivity.GrantWriteAccess(role);

            ProjectDesigner projectEditor = ProjectBuilderPlugin.CreateEditor(project);
            var host = OcmsFrameworkFacade.Instance;
            host.ShowForm(projectEditor, this, true);

        }
        public bool ModifiesState
        {
            get { return false; }
        }
    }
}
