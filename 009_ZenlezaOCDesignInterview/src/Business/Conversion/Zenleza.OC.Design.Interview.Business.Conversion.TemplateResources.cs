/*
 * Names the template files used for generated workflow activities and the project start-up script.
 * The signing and data-submit activities each have a questionnaire name and a script name. The
 * invitation activity has a questionnaire plus separate begin and commit scripts, and the resume
 * link has only a script.
 */
namespace Zenleza.OC.Design.Interview.Business.Conversion
{
	public static class TemplateResources
	{
		public const string ResumeLinkScriptName = "WorkflowDesigner_ResumeLink.occsx";
		public const string InvitationActivityQuestionnaireName = "WorkflowDesigner_Invitation.ocqx";
		public const string InvitationCommitScriptName = "WorkflowDesigner_Invitation_Commit.occsx";
		public const string InvitationInterviewScriptName = "WorkflowDesigner_Invitation_Begin.occsx";
		public const string ProjectStartUpScriptName = "WorkflowDesigner_StartUp.occsx";
		public const string SigningActivityQuestionnaireName = "WorkflowDesigner_Signing.ocqx";
		public const string SigningActivityScriptName = "WorkflowDesigner_Signing.occsx";
		public const string DataSubmitActivityQuestionnaireName = "WorkflowDesigner_DataSubmit.ocqx";
		public const string DataSubmitActivityScriptName = "WorkflowDesigner_DataSubmit.occsx";
		public const string DefaultQuestionnaireName = "WorkflowDesigner_DefaultQuestionnaire.ocqx";
	}
}
