using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities
{
    /// <summary>
    /// Represents an outbound email invitation interview activity.
    /// </summary>
    public interface IEmailInvitationActivity : IDataCollectionActivity
    {
        /// <summary>
        /// Gets or sets the role that will be used for security when inviting a person.
        /// </summary>
        /// <value>The invitee role.</value>
        IRole InviteeRole { get; set; }

        /// <summary>
        /// Gets or sets the commit email invitation activity.
        /// </summary>
        /// <value>The commit email invitation activities.</value>
        IEmailInvitationCommitActivity CommitActivity { get; set; }

        /// <summary>
        /// Whether a button or link to allowing
        /// user to close this interview is auto generated.
        /// </summary>
        bool AttemptAutoClose { get; set; }
    }
}
