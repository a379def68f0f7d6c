using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    /// <summary>
    /// This class updates the collection id variable names in the data submittion activities
    /// to match those added to the OC systemvariables dictionary at deployment.
    /// </summary>
    /// <remarks>
    /// Maintainance schedule
    /// - This file is used to version migration between OC versions
    ///   therefore it can be removed at a later time when noone will migrate from the near past.
    /// </remarks>
    class CollectionIdSynchronizer : IWorkflowNodeVisitor
    {
        private readonly IContentEnvironment<IContentItem> _targetEnvironment;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="targetEnvironment">Where the content will be persisted to.</param>
        public CollectionIdSynchronizer(IContentEnvironment<IContentItem> targetEnvironment)
        {
            _targetEnvironment = targetEnvironment;
        }

        #region IWorkflowNodeVisitor Members

        public void VisitGroup(IWorkflowGroup group)
        {
            // Do nothing.
        }

        public void VisitProject(IProject project)
        {
            // Do nothing.
        }

        public void VisitInterviewActivity(ICustomInterviewActivity activity)
        {
            // Do nothing.
        }

        public void VisitInvitationBeginActivity(IEmailInvitationActivity activity)
        {
            // Do not store anything at invitations.
        }

        public void VisitInvitationCommitActivity(IEmailInvitationCommitActivity activity)
        {
            // Do not store anything at invitations.
        }

        public void VisitSigningActivity(ISigningActivity activity)
        {
            VisitDataSubmittionActivity(activity);
        }

        public void VisitCommitTransactionActivity(ICommitTransactionActivity activity)
        {
            // Do nothing.
        }

        public void VisitTransaction(ITransaction transaction)
        {
            // Do nothing.
        }

        public void VisitInfoPathActivity(IInfoPathActivity activity)
        {
            // Do nothing.
        }

        public void VisitDataSubmitActivity(IDataSubmitActivity activity)
        {
            VisitDataSubmittionActivity(activity);
        }

        /// <summary>
        /// Shared by signing and data-submit activities. It replaces CollectionIdVariableNames with
        /// the names found under the activity's questionnaires, so any earlier list is overwritten
        /// rather than merged.
        /// </summary>
        private void VisitDataSubmittionActivity(IDataSubmittionActivity activity)
        {
            List<IDataCollectionActivity> dataCollectionActivities = activity.DataCollectionActivities.ToList();
            // Questionnaires are read from the target environment, so the names match the content
            // that will be persisted there.
            List<IRootnode> questionnaires = dataCollectionActivities.Select(x => GetQuestionnaire(x, _targetEnvironment)).Where(x => x != null).ToList();
            // Every descendant is searched, not just direct children, so filestore elements nested
            // at any depth count.
            List<INode> filestoreElements = questionnaires.SelectMany(x => x.GetDescendants()).ToList();
            List<FilestoreElement> questionFilestoreElements = filestoreElements.OfType<FilestoreElement>().ToList();
            // Distinct keeps one entry per name when several filestore elements or shared
            // questionnaires use it. For example, names A, B, A give [A, B]. The default string
            // comparison is case-sensitive, so "a" and "A" both stay.
            List<string> fileStoreVariableNames = questionFilestoreElements.Select(x => x.CollectionUIDVariableName).Distinct().ToList();
            activity.CollectionIdVariableNames = fileStoreVariableNames;
        }

        public void VisitEmailResumeLinkActivity(IEmailResumeLinkActivity activity)
        {
            // Do nothing.
        }
        #endregion

        /// <summary>
        /// Gets the questionnaire from a DataCollectionActivity.
        /// </summary>
        /// <param name="activity">The DataCollectionActivity.</param>
        /// <param name="targetEnvironment">Where the content will be persisted to.</param>
        /// <returns>The InterviewRootNode of the Dataitem referenced by DataId.</returns>
        private static IRootnode GetQuestionnaire(IDataCollectionActivity activity, IContentEnvironment<IContentItem> targetEnvironment)
        {
            IRootnode questionnaire = null;

            // An activity without an InterviewId yields null and is not looked up.
            if (activity.InterviewId != null)
            {
                IContentItem irn = targetEnvironment.Export(new ContentId(activity.InterviewId));

                if (irn == null)
                {
                    // Missing content is an error, not a skip. The message carries the interview
                    // name, its content type name and the activity id.
                    throw new Common.Exceptions.AttachedExternalResourceNotFoundException(activity.InterviewId.Name, activity.InterviewId.TypeId.ContentTypeName, activity.Id);
                }

                questionnaire = irn.GetRootnode();
            }

            return questionnaire;
        }
    }
}
