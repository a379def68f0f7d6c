/*
 * Opens a runtime preview of an eForm that is being edited. ShowPreview creates a new facade for
 * each call, flushes each page's layout, converts the design questionnaire into a backend
 * questionnaire and picks a preview name, then starts a new thread for the rest. On that thread, a
 * workflow project with a single activity is imported under the preview name, and the backend
 * questionnaire is imported under the same name. The preview URL is run only if both imports
 * succeed. The fields carry state from the UI-thread steps to the worker thread, so they are all
 * set before the thread starts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using Zenleza.OC.Core;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.InterviewEditor.LayoutEditor;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.Shared;
using Purpose = Zenleza.OC.Core.Purpose;


namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
    public sealed class QuestionnairePreviewFacade
    {
        private QuestionnairePreviewFacade()
        {
            var ocFrontEndPath = InterviewEditor.Facades.SettingsFacade.OcFrontEndPath;
            // The path is not kept. Trace.Assert reports a null path through the trace listeners
            // and does not throw, so construction still goes on.
            Trace.Assert(ocFrontEndPath != null, "Cannot find OC Frontend Path.");
        }

        #region Control Members

        public static void ShowPreview(IQuestionnaire questionnaire, IWin32Window ownerWindow, OcRuntimeContentEnvironment contentEnvironment, Credentials credentials)
        {
            // The private constructor makes each call get its own instance, so one preview's
            // fields never mix with another's.
            QuestionnairePreviewFacade facade = new QuestionnairePreviewFacade { _contentEnvironment = contentEnvironment, _questionnaire = questionnaire };

            #region Show Preview

            facade.showPreview(questionnaire);

            #endregion
        }

        #endregion

        #region Business Members

        private Zenleza.OC.Interview.Questionnaire.Questionnaire _backendQuestionnaire;
        private Design.Interview.Business.ImportExport.OcRuntimeContentEnvironment _contentEnvironment;
        private string _projectName;
        private IQuestionnaire _questionnaire;
        private string _questionnaireName;

        private void showPreview(IQuestionnaire questionnaire)
        {
            //Build controls layout
            BuildLayout(questionnaire);

            //Build backend questionnaire
            _backendQuestionnaire = QuestionnaireBuilder.Build(questionnaire);

            //Get a preview project name
            Random random = new Random();
            string randomText = "-" + random.Next(99);
            // Random.Next(99) returns 0 to 98. For example, Id 42 with a draw of 7 gives
            // "OCMS_Preview_42-7". The same string names both the project and the questionnaire,
            // so the activity's PlanningRef and the saved eForm agree.
            _projectName = _questionnaireName = "OCMS_Preview_" + questionnaire.Id + randomText;

            //Start new workfor to avoid UI freeze
            ThreadStart run = Preview;
            // The imports and the run happen off the UI thread. Any message boxes they raise are
            // shown there with no owner window.
            var thread = new Thread(run);
            thread.Start();
        }

        private void Preview()
        {
            #region Create temporary workflow

            try
            {
                // The workflow project is imported before the questionnaire. An exception in
                // either step skips the rest of the try block and the run below.
                CreateTemporaryWorkflow();

                #region Save eForm to Repository

                SaveQuestionnaire();

                #endregion
            }
            catch (OcmsFriendlyException ex)
            {
                ex.Show(null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Returning skips opening the runtime when the workflow or eForm upload fails.
                return;
            }
            catch (Exception ex)
            {
                // Other exception types are reported here so they do not end the process.
                MessageBox.Show(ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            #endregion

            #region Run the project

            // The URL joins the environment's PreviewUrl with the project name, so it targets the
            // project that was just imported.
            var command = new RunProjectCommand(RunProjectCommand.CreateUrl(_contentEnvironment.PreviewUrl, _projectName));
            command.Execute();

            #endregion
        }

        private static void BuildLayout(IQuestionnaire questionnaire)
        {
            foreach (INode item in questionnaire.Children)
            {
                // Every top-level child must be an IPage. Any other node type makes this cast
                // throw an InvalidCastException.
                IPage page = (IPage)item;
                LayoutLoader.Flush(page.CoreLayoutElement);
            }
        }

        private void CreateTemporaryWorkflow()
        {
            Project project = new Project(null);
            project.InitNew();
            project.Name = _projectName;
            project.Text = string.Format("Preview workflow of eForm: {0}", _backendQuestionnaire.Text);
            // The preview project is marked non-public. It is named with the preview name, so the
            // activity's reference lines up.
            project.PublicProject = false;

            #region Create purposes

            // One Purpose is created under the project for each purpose name the questionnaire
            // reports. Each name also serves as its display text.
            var purposes = _questionnaire.GetAllUsedPurposesInQuestionnaire();
            foreach (var purposeName in purposes)
            {
                Purpose purpose = new Purpose();
                purpose.InitNew(project);
                purpose.Name = purposeName;
                purpose.Text = purposeName;
            }

            #endregion

            #region Create ACLs

            ProjectRole ownerRole = new ProjectRole();
            // The role's name and text both come from the localized "name_owner_role" resource,
            // set before InitNew attaches the role to the project.
            ownerRole.Name = ownerRole.Text = ResourceFacade.Instance.GetString("name_owner_role");
            ownerRole.InitNew(project);
            AddAcl(project, ownerRole, project);

            #endregion

            #region Create Phase

            // The hierarchy is built as project, then phase, then activity set, then activity.
            // Each InitNew attaches the item to its parent, and each level gets the same
            // owner-role ACL.
            Phase phase = new Phase(null);
            phase.Name = "Phase";
            phase.Text = "Phase (Preview)";
            phase.InitNew(project, project);
            AddAcl(phase, ownerRole, project);

            #endregion

            #region Create ActivitySet

            ActivitySet activitySet = new ActivitySet(null);
            activitySet.Text = "ActivitySet (Preview)";
            activitySet.Name = "ActivitySet";
            activitySet.InitNew(project, phase);
            AddAcl(activitySet, ownerRole, project);

            #endregion

            #region Create Activity

            Activity activity = new Activity(null);
            activity.Name = "Activity";
            activity.Text = string.Format("eForm Preview: {0}", _backendQuestionnaire.Text);
            activity.InitNew(project, activitySet);

            AddAcl(activity, ownerRole, project);
            // This reference points the activity at the questionnaire by name. SaveQuestionnaire
            // later gives the backend questionnaire exactly that name.
            activity.PlanningRef = "Questionnaire: " + _questionnaireName;

            var contentItem = new ProjectContentItem(project, new ContentId(project.Name, ContentTypeIds.Project));
            bool isCreated;
            IEnumerable<ContentId> requiredRelations;
            bool? overwrite = null;
            // The whole project is imported as one content item, identified by the project name
            // and the Project content type. A null overwrite is passed by reference.
            _contentEnvironment.ImportContentItem(contentItem, null, out isCreated, out requiredRelations, ref overwrite);
            
            foreach (var relation in requiredRelations)
            {
            }

            #endregion
        }

        private void AddAcl(ItemBase item, ProjectRole role, IProject owner)
        {
            // Any existing ACL on the item is replaced. The new ACL is owned by the project passed
            // in.
            item.Acl = new Acl();
            item.Acl.Init(item);
            item.Acl.InitNew(owner);

            // Two Allow entries are created, Read then Write, both for the same role. Each entry
            // is tied to the ACL only through InitNew, which is why the local variable can be
            // reused for the second entry.
            AclEntry entry = new AclEntry();
            entry.InitNew(item.Acl);
            entry.Permission = PermissionType.Read;
            entry.Type = AccessType.Allow;
            entry.Role = role;

            entry = new AclEntry();
            entry.InitNew(item.Acl);
            entry.Permission = PermissionType.Write;
            entry.Type = AccessType.Allow;
            entry.Role = role;
        }

        private void SaveQuestionnaire()
        {
            // The name must be set before the ContentId is built, because the id is taken from
            // Name.
            _backendQuestionnaire.Name = _questionnaireName;
            var contentItem = new QuestionnaireContentItem(_backendQuestionnaire, new ContentId(_backendQuestionnaire.Name, ContentTypeIds.Questionnaire));
            bool isCreated;
            bool? overwrite = null;
            IEnumerable<ContentId> requiredRelations;
            _contentEnvironment.ImportContentItem(contentItem, null, out isCreated, out requiredRelations, ref overwrite);
            
            foreach (var relation in requiredRelations)
            {
            }
        }

        #endregion
    }
}
