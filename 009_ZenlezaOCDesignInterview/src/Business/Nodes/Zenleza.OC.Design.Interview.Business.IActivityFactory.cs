/*
 * Creates workflow activities. The two CreateInterviewActivity overloads return different
 * interfaces: without an id the result is an IDataCollectionActivity, and with a ContentId it is
 * an ICustomInterviewActivity.
 */
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Nodes
{
	public interface IActivityFactory
	{
		IDataCollectionActivity CreateInterviewActivity();

		ICustomInterviewActivity CreateInterviewActivity(ContentId id);

		IInfoPathActivity CreateInfoPathActivity(ContentId id);

		ISigningActivity CreateSigningActivity();

		IDataSubmitActivity CreateDataSubmitActivity();

		/// <summary>
		/// The invitation activity is created for a given invitee role.
		/// </summary>
		Interface.Nodes.Workflow.Activities.IEmailInvitationActivity CreateInvitationActivity(Interface.Nodes.IRole invitee);

		IEmailResumeLinkActivity CreateResumeLink();
	}
}
