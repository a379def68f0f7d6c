using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities
{
    /// <summary>
    /// Atomic email invitation based on the interview chosen.
    /// </summary>
    public interface IEmailInvitationCommitActivity : IActivity
    {
        /// <summary>
        /// Gets or sets the email invitation activity.
        /// </summary>
        /// <value>The email invitation activity.</value>
        IEmailInvitationActivity EmailInvitationActivity { get; set; }

        /// <summary>
        /// Gets or sets the type of the export file format. (EP or Xml)
        /// </summary>
        /// <value>The type of the export.</value>
        string ExportType { get; set; }

        /// <summary>
        /// Gets or sets the email subject.
        /// </summary>
        /// <value>The email subject.</value>
        string EmailSubject { get; set; }

        /// <summary>
        /// Gets or sets the return project list.
        /// </summary>
        /// <value>The return project list.</value>
        string ReturnProjectList { get; set; }
    }    
}
