/*
 * Converts a pre-3.2 project tree in place to the 3.2 layout by adding an invitation phase and
 * wrapping the existing top-level nodes in transactions. Transform first keeps only the roles that
 * can read some node, then builds an intro activity and one email invitation per non-starter role.
 * It then walks every custom interview activity, inserting commit steps, late-binding intro nodes
 * and signing activities according to each role's permissions. Finally it regroups the project's
 * children and stamps the running version. GetResource maps fixed virtual names to the resource
 * names of generated questionnaires and scripts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Conversion.Localization;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Conversion.Transformers
{
	internal class ProjectBuilder_3_2_Transformer : BaseWorkflowConverter
	{
		public const string InvitationActivityQuestionnaireName = "invitation.interview.questionnaire";
		public const string InvitationCommitScriptName = "invitation.commit.script";
		public const string InvitationInterviewScriptName = "invitation.interview.script";
		public const string ProjectStartUpScriptName = "project.startup.script";
		public const string SigningActivityQuestionnaireName = "signing.questionnaire";
		public const string SigningActivityScriptName = "signing.script";
		public const string TransactionCommitScriptName = "signing.commit";
		public const string InvitationWelcomeQuestionnaireName = "invitation.welcome.invitor.questionnaire";
		public const string InvitationWelcomeInviteeQuestionnaireName = "invitation.welcome.invitee.questionnaire";

		private readonly INodeFactory _nodeFactory;
		private readonly Version _ocmsVersion;
		/// <summary>
		/// Set at the start of every Transform from GetActiveRoles. Its order decides which role
		/// counts as the previous one in the activity walk.
		/// </summary>
		private IEnumerable<IRole> _roles;

		public ProjectBuilder_3_2_Transformer(Version ocmsVersion)
		{
			_ocmsVersion = ocmsVersion;
			_nodeFactory = NodeFactory.Instance;
		}

		public override Version SourceVersion { get { return new Version(3, 1); } }
		public override Version TargetVersion { get { return new Version(3, 2); } }

		private IDataCollectionActivity CreateInvitationIntroActivity(IProject project)
		{
			ContentId interviewId = CreateContentId(InvitationWelcomeQuestionnaireName, ContentTypeIds.Questionnaire, project);
			IDataCollectionActivity activity = _nodeFactory.CreateInterviewActivity();
			activity.InterviewId = interviewId;
			activity.Text = ResourceLocalizationFacade.GetWorkflowText("Welcome", project.Culture);
			return activity;
		}

		/// <summary>
		/// The asserted project ContentId becomes the parent of each generated id. A virtual name
		/// that GetResource does not know yields a null resource name.
		/// </summary>
		private ContentId CreateContentId(string virtualName, ContentTypeId typeId, IProject project)
		{
			Trace.Assert(project.ContentId != null, "The project builder id is null. This can cause big problems down the track.");
			return new ContentId(GetResource(virtualName, project.Culture), typeId, project.ContentId);
		}

		/// <summary>
		/// Throws on a null name and returns null for an unknown name. For the three
		/// culture-dependent questionnaires, an invariant culture (empty Name) gives the "da"
		/// suffix and any other culture gives the lowercased culture string. For example, the
		/// invitation questionnaire under the invariant culture becomes
		/// "ProjectBuilder.Invitation.da".
		/// </summary>
		public string GetResource(string name, System.Globalization.CultureInfo culture)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			switch (name)
			{
				case InvitationInterviewScriptName:
					return "ProjectBuilder.Invitation.Begin";
				case InvitationCommitScriptName:
					return "ProjectBuilder.Invitation.Commit";
				case InvitationActivityQuestionnaireName:
					return string.Format("ProjectBuilder.Invitation.{0}", culture.Name == string.Empty ? "da" : ResourceLocalizationFacade.GetCultureString(culture).ToLower());
				case SigningActivityQuestionnaireName:
					return "ProjectBuilder.Signing.da";
				case SigningActivityScriptName:
					return "ProjectBuilder.Signing";
				case TransactionCommitScriptName:
					return "ProjectBuilder.Transaction.Commit";
				case ProjectStartUpScriptName:
					return "ProjectBuilder.Project.StartUp";
				case InvitationWelcomeQuestionnaireName:
					return string.Format("ProjectBuilder.Invitation.Welcome.{0}", culture.Name == string.Empty ? "da" : ResourceLocalizationFacade.GetCultureString(culture).ToLower());
				case InvitationWelcomeInviteeQuestionnaireName:
					return string.Format("ProjectBuilder.Invitation.Welcome.Invitee.{0}", culture.Name == string.Empty ? "da" : ResourceLocalizationFacade.GetCultureString(culture).ToLower());

				default:
					return null;
			}
		}


		/// <summary>
		/// Keeps a role only if it has Read permission on at least one security-aware node in
		/// preorder. The loop walks GetRoles again while removing from the copy, so removal does
		/// not disturb iteration, and the surviving roles keep their original order.
		/// </summary>
		private static IRole[] GetActiveRoles(IProject inputProject)
		{
			var activeRoles = new ArrayList(inputProject.GetRoles());

			// skip roles which don't have access to any nodes
			foreach (IRole role in inputProject.GetRoles())
			{
				bool hasNodes = false;
				foreach (IWorkflowNode node in inputProject.Preorder)
				{
					ISecurityResource securityNode = node as ISecurityResource;
					if (securityNode != null && securityNode.HasPermission(role, PermissionType.Read))
					{
						hasNodes = true;
						break;
					}
				}
				if (!hasNodes)
				{
					activeRoles.Remove(role);
				}
			}

			return (IRole[])activeRoles.ToArray(typeof(IRole));
		}


		private IEmailInvitationActivity CreateInvitationActivity(IProject project, IRole invitee, IRole invitor)
		{ 
			IEmailInvitationActivity invitationActivity = _nodeFactory.CreateInvitationActivity(invitee);
			// Text is the localized "InvitationFor" prefix followed by the invitee's text. The
			// commit activity that comes with the invitation gets the commit script, export type
			// and subject here. Transform later places it either in a group or below the
			// invitation.
			invitationActivity.Text = ResourceLocalizationFacade.GetWorkflowText("InvitationFor", project.Culture) + invitee.Text;
			invitationActivity.InterviewId = CreateContentId(InvitationActivityQuestionnaireName, ContentTypeIds.Questionnaire, project);
			invitationActivity.Scripts.Add(CreateContentId(InvitationInterviewScriptName, ContentTypeIds.Script, project));

			invitationActivity.CommitActivity.Scripts.Add(CreateContentId(InvitationCommitScriptName, ContentTypeIds.Script, project));
			invitationActivity.CommitActivity.ExportType = "ProjectBuilder_DefaultInvitation";
			invitationActivity.CommitActivity.EmailSubject = "Invitation";

			return invitationActivity;
		}


		private IDataCollectionActivity CreateInviteeIntroActivity(IProject project)
		{
			IDataCollectionActivity activity = _nodeFactory.CreateInterviewActivity();
			activity.InterviewId = CreateContentId(InvitationWelcomeInviteeQuestionnaireName, ContentTypeIds.Questionnaire, project);
			activity.Text = ResourceLocalizationFacade.GetWorkflowText("Welcome", project.Culture);
			return activity;
		}

		private ISigningActivity CreateSigningActivity(IProject project, IEnumerable<IDataCollectionActivity> activities)
		{
			ISigningActivity activity = _nodeFactory.CreateSigningActivity();
			activity.InterviewId = CreateContentId(SigningActivityQuestionnaireName, ContentTypeIds.Questionnaire, project);

			Trace.Assert(project.ContentId != null, "The project builder id is null. This can cause big problems down the track.");
			// This literal equals what GetResource returns for SigningActivityScriptName, but it
			// is built directly rather than through CreateContentId.
			activity.Scripts.Add(new ContentId("ProjectBuilder.Signing", ContentTypeIds.Script, project.ContentId));

			activity.Text = ResourceLocalizationFacade.GetWorkflowText("Signing", project.Culture);

			foreach (IDataCollectionActivity childActivity in activities)
			{
				activity.AddDataCollectionActivity(childActivity);
			}
			return activity;
		}


		private void AddSigning(IWorkflowGroup parent, IRole role, ICustomInterviewActivity activity, IProject project)
		{
			// The id starts as the activity id plus "_Sign" (activity "Q1" gives "Q1_Sign") and is
			// then made unique within the group. The signing node sits right after the activity,
			// depends on it with cascaded reset, and the signing role gets write access to it.
			ISigningActivity signingActivity = CreateSigningActivity(project, new[] { activity });
			signingActivity.Id = string.Format("{0}_Sign", activity.Id);
			signingActivity.Id = parent.CreateUniqueIdForNode(signingActivity);

			parent.Children.InsertAfter(activity, signingActivity);

			Trace.Assert(activity.Parent == signingActivity.Parent);
			IPredecessor predecessor = signingActivity.AddPredecessor(activity);
			Trace.Assert(predecessor != null);
			predecessor.CascadedReset = true;
			signingActivity.GrantWriteAccess(role);
		}

		protected override void Transform(IProject inputProject)
		{
			// Recomputed on every call, so a role without read access on any node gets no
			// invitation and takes no part in the walk below.
			_roles = GetActiveRoles(inputProject);

			var projectStarupTransaction = new Transaction("InvitationPhase");
			// The transaction is placed at index 0 of the project's children only near the end,
			// which is why the wrapping loop there starts at 1.
			projectStarupTransaction.Id = inputProject.CreateUniqueIdForNode(projectStarupTransaction);
			IWorkflowGroup invitationGroup = new WorkflowGroup("InvitationActivitySet");
			projectStarupTransaction.Add(invitationGroup);

			IDataCollectionActivity introActivity = CreateInvitationIntroActivity(inputProject);
			introActivity.Id = invitationGroup.CreateUniqueIdForNode(introActivity);
			invitationGroup.Add(introActivity);

			IRole projectStarter = inputProject.GetProjectStarter();
			var invitationActivities = new Dictionary<IRole, IActivity>();
			foreach (IRole role in _roles)
			{
				// The starter gets no invitation and so is absent from invitationActivities. It is
				// also seeded into writerSet, so no later lookup is made for it.
				if (role == projectStarter)
				{
					continue;
				}
				IEmailInvitationActivity invitationActivity = CreateInvitationActivity(inputProject, role, projectStarter);
				// Ids follow the role id: role "B" gives "Invitation_B" with commit
				// "Invitation_B_Commit". The commit's id may later be replaced by a group-unique
				// one.
				invitationActivity.Id = string.Format("Invitation_{0}", role.Id);
				invitationActivity.CommitActivity.Id = string.Format("{0}_Commit", invitationActivity.Id);
				invitationActivity.CommitActivity.Text = role.Id ?? "";
				invitationActivities.Add(role, invitationActivity);
				invitationGroup.Add(invitationActivity);
			}

			var writerSet = new List<IRole> {projectStarter};
			{
				foreach (IWorkflowGroup group in inputProject.Children)
				{
					IActivity previousActivity = null;
					// Iterates a copy because commit, intro and signing nodes are inserted into
					// group.Children during the loop.
					foreach (IWorkflowNode node in new ArrayList(group.Children))
					{
						ICustomInterviewActivity activity = node as ICustomInterviewActivity;
						if (activity != null)
						{
							// Holds whichever role was processed just before in _roles, regardless
							// of its permissions. As a result, the first role in _roles never
							// triggers a commit insertion.
							IRole previousPermittedUser = null;
							foreach (IRole role in _roles)
							{
								Trace.Assert(role != null);
								// With roles [S, B, C] and an activity writable by C, reaching C
								// gives previousPermittedUser B. C's commit step is moved before
								// the activity with write access for B, and C joins writerSet so
								// later activities skip this branch for C.
								if (previousPermittedUser != null && !writerSet.Contains(role) && 
									activity.HasPermission(role, PermissionType.Write))
								{
									var invitationActivity = (IEmailInvitationActivity)invitationActivities[role];
									Trace.Assert(invitationActivity != null);
									Trace.Assert(invitationActivity.CommitActivity != null);
									invitationActivity.CommitActivity.Id = group.CreateUniqueIdForNode(invitationActivity.CommitActivity);
									group.Children.InsertBefore(activity, invitationActivity.CommitActivity);
									invitationActivity.CommitActivity.GrantWriteAccess(previousPermittedUser);

									if (previousActivity != null)
										invitationActivity.CommitActivity.AddPredecessor(previousActivity);

									// grant permissions and insert a late binding node
									writerSet.Add(role);

									// The intro node copies every permission binding of the
									// activity and follows the commit step. It then becomes
									// previousActivity, so the activity is linked after it below.
									IDataCollectionActivity lateBindingNode = CreateInviteeIntroActivity(inputProject);

									lateBindingNode.Id = group.CreateUniqueIdForNode(lateBindingNode);
									group.Children.InsertAfter(invitationActivity.CommitActivity, lateBindingNode);

									foreach (IPermissionBinding binding in activity.GetAllPermissionBindings())
									{
										lateBindingNode.ReplacePermissions(binding.Role, binding.GetPermissions());
									}

									lateBindingNode.AddPredecessor(invitationActivity.CommitActivity);
									previousActivity = lateBindingNode;
								}

								// Add a link
								if (previousActivity != null)
									activity.AddPredecessor(previousActivity);

								Trace.Assert(activity.Parent != null);

								// add signings
								if (activity.HasPermission(role, PermissionType.Signing))
								{
									AddSigning(group, role, activity, inputProject);
								}
								previousPermittedUser = role;
							}
						}
						// Assigned from the cast, which is null for a node that is not a custom
						// interview activity. Such a node therefore breaks the predecessor chain
						// for the next activity.
						previousActivity = activity;
					}
				}

				// create roles that has no writing nodes
				foreach (IRole role in _roles)
				{
					// A role that never gained write access on an activity keeps its commit step
					// directly under its invitation, linked after it. The starter is in writerSet
					// and is skipped.
					if (!writerSet.Contains(role))
					{
						var invitationActivity = (IEmailInvitationActivity)invitationActivities[role];
						Trace.Assert(invitationActivity.Parent != null);
                        
						invitationActivity.AddBelow(invitationActivity.CommitActivity);
						invitationActivity.CommitActivity.AddPredecessor(invitationActivity);
					}
				}

				inputProject.Children.Insert(0, projectStarupTransaction);

				// Grant the project starter write access to the nodes of the invitation group.
				foreach (ISecurityResource node in invitationGroup.Children)
				{
					node.GrantWriteAccess(projectStarter);
				}
				// Remove all the potential signing permissions
				foreach (INode node in inputProject.Preorder)
				{
					ISecurityResource security = node as ISecurityResource;
					if (security != null)
						security.RemovePermissionsByType(PermissionType.Signing);
				}

				// Add a transaction around all previous transactions except the Project Builder transactions
				INode[] children = inputProject.Children.ToArray();
				for (int i = 1; i < children.Length; i++)
				{
					var transaction = new Transaction("transaction_" + i);
					transaction.Text = transaction.Id;
					inputProject.Children[i] = transaction;
					transaction.Add(children[i]);
					if (children[i].LegacyProperties.ContainsKey("FormId"))
					{
						transaction.FormId = (uint)children[i].LegacyProperties["FormId"];
					}
					if (children[i].LegacyProperties.ContainsKey("Namespace"))
					{
						transaction.Namespace = (string)children[i].LegacyProperties["Namespace"];
					}
				}

				// The stored version is the running assembly's version from the constructor, not
				// the TargetVersion 3.2.
				inputProject.OcmsVersion = _ocmsVersion.ToString();
				inputProject.ProjectWasConvertedFromPreviousVersion = true;
			}
		}
	}
}
