/*
 * Publishing runs in a fixed order. The questionnaire is imported first. Then a workflow project
 * is taken from the template folder or built in code, renamed, and given one purpose per purpose
 * name the questionnaire uses. Every activity without a planning reference is then linked to the
 * questionnaire, and last the project is imported as a project content item. Only an
 * OcmsFriendlyException is caught: it is shown as a warning over the owner window and leaves
 * Succeded false, while other exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Shared;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    /// <summary>
    /// Publishes a questionnaire as a workflow on a server: the questionnaire is uploaded, and a
    /// workflow named after it (one phase, one activity set and one activity that shows the
    /// questionnaire, with the purposes the questionnaire uses) is made from the workflow template
    /// in the template folder, or built when the folder holds none, and uploaded as well.
    /// </summary>
    public class PublishCommand : ICommand
    {
        private readonly IQuestionnaire _questionnaire;
        /// <summary>
        /// May be null, empty or name a missing folder; LoadTemplate then returns null and
        /// BuildProject is used instead.
        /// </summary>
        private readonly string _templateLocation;
        /// <summary>
        /// Used only as the owner of the warning shown for an OcmsFriendlyException; it may be
        /// null.
        /// </summary>
        private readonly IWin32Window _owner;
        private readonly OcRuntimeContentEnvironment _contentEnvironment;

        public PublishCommand(IQuestionnaire questionnaire, string templateLocation, IWin32Window owner, OcRuntimeContentEnvironment contentEnvironment)
        {
            if (questionnaire == null)
            {
                throw new ArgumentNullException("questionnaire");
            }
            if (contentEnvironment == null)
            {
                throw new ArgumentNullException("contentEnvironment");
            }
            _questionnaire = questionnaire;
            _templateLocation = templateLocation;
            _owner = owner;
            _contentEnvironment = contentEnvironment;
        }

        /// <summary>
        /// True once the questionnaire and its workflow are on the server.
        /// </summary>
        public bool Succeded { get; private set; }

        /// <summary>
        /// The name of the workflow made, once Execute has run.
        /// </summary>
        public string GeneratedProjectName { get; private set; }

        public bool ModifiesState
        {
            get { return false; }
        }

        public void Execute()
        {
            // Reset first, so a later run that fails does not report an earlier success.
            Succeded = false;
            // Set before the try block, so the name is there even when publishing fails. An Id of
            // Intake gives Intake_Workflow.
            GeneratedProjectName = _questionnaire.Id + "_Workflow";
            try
            {
                // If this import throws an OcmsFriendlyException, no project is loaded or built.
                _contentEnvironment.Import(_questionnaire, null);

                // A template's own name and text are replaced next, so any template file name
                // works.
                Project project = LoadTemplate() ?? BuildProject();
                project.Name = GeneratedProjectName;
                project.Text = _questionnaire.Text;
                foreach (string purposeName in _questionnaire.GetAllUsedPurposesInQuestionnaire())
                {
                    Purpose purpose = new Purpose();
                    purpose.InitNew(project);
                    purpose.Name = purposeName;
                    purpose.Text = purposeName;
                }
                // Starts from the project's children and recurses, so activities at any depth are
                // reached, including a template's own.
                AttachQuestionnaire(project.Children);

                // The content id carries the generated name, so the workflow goes to the server
                // under, for example, Intake_Workflow.
                ProjectContentItem contentItem = new ProjectContentItem(project, new ContentId(project.Name, ContentTypeIds.Project));
                bool cancelled;
                bool? overwrite = true;
                // Succeded becomes true only when the import returns true and did not report a
                // cancel. A false result leaves it false without any message.
                Succeded = _contentEnvironment.ImportContentItem(contentItem, null, out cancelled, ref overwrite) && !cancelled;
            }
            catch (OcmsFriendlyException ex)
            {
                ex.Show(_owner, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The first workflow in the template folder, or null when the folder holds none.
        /// </summary>
        private Project LoadTemplate()
        {
            // These checks keep Directory.GetFiles from throwing for a blank or missing folder.
            if (string.IsNullOrEmpty(_templateLocation) || !Directory.Exists(_templateLocation))
            {
                return null;
            }
            // Files are tried in the order Directory.GetFiles returns them, which follows no
            // promised sort. Each one is read under its file name without the extension.
            foreach (string file in Directory.GetFiles(_templateLocation, "*" + ContentTypeFacade.GetDefaultFileExtension(ContentTypeIds.Project)))
            {
                ProjectContentItem item = FileSystemContentItemReader.Read(new ContentId(Path.GetFileNameWithoutExtension(file), ContentTypeIds.Project), file) as ProjectContentItem;
                // A file that reads as another kind of item, or that carries no LegacyProject, is
                // skipped rather than ending the search.
                if (item != null && item.LegacyProject != null)
                {
                    return item.LegacyProject;
                }
            }
            return null;
        }

        private Project BuildProject()
        {
            Project project = new Project(null);
            project.InitNew();
            project.PublicProject = false;

            // The role is made before the phase, activity set and activity, because each of their
            // ACLs grants it access. Each InitNew gets the project and the node above it, giving
            // the chain project, phase, activity set, activity.
            ProjectRole ownerRole = new ProjectRole();
            // Name and Text are both the localized string for name_owner_role.
            ownerRole.Name = ownerRole.Text = ResourceFacade.Instance.GetString("name_owner_role");
            ownerRole.InitNew(project);

            Phase phase = new Phase(null);
            phase.Name = phase.Text = "Phase";
            phase.InitNew(project, project);
            AddAcl(phase, ownerRole, project);

            ActivitySet activitySet = new ActivitySet(null);
            activitySet.Name = activitySet.Text = "ActivitySet";
            activitySet.InitNew(project, phase);
            AddAcl(activitySet, ownerRole, project);

            Activity activity = new Activity(null);
            activity.Name = "Activity";
            // The activity shows the questionnaire's text, while the phase and activity set keep
            // fixed text.
            activity.Text = _questionnaire.Text;
            activity.InitNew(project, activitySet);
            AddAcl(activity, ownerRole, project);
            return project;
        }

        /// <summary>
        /// Every activity of the workflow that shows no questionnaire yet shows this one.
        /// </summary>
        private void AttachQuestionnaire(IEnumerable<INamedEntity> items)
        {
            foreach (INamedEntity entity in items)
            {
                Activity activity = entity as Activity;
                // An activity that already has a PlanningRef keeps it, so a template activity
                // bound to something else is left alone. With Id Intake, the others get
                // Questionnaire: Intake.
                if (activity != null && string.IsNullOrEmpty(activity.PlanningRef))
                {
                    activity.PlanningRef = "Questionnaire: " + _questionnaire.Id;
                }
                ItemBase item = entity as ItemBase;
                if (item != null)
                {
                    // Every ItemBase is searched, activities included, so nesting depth does not
                    // matter.
                    AttachQuestionnaire(item.Children);
                }
            }
        }

        private static void AddAcl(ItemBase item, ProjectRole role, Project owner)
        {
            // Any ACL the item already had is replaced by a new one.
            item.Acl = new Acl();
            item.Acl.Init(item);
            item.Acl.InitNew(owner);
            // The role gets two Allow entries, one for Read and one for Write, each created under
            // the new ACL.
            foreach (PermissionType permission in new[] { PermissionType.Read, PermissionType.Write })
            {
                AclEntry entry = new AclEntry();
                entry.InitNew(item.Acl);
                entry.Permission = permission;
                entry.Type = AccessType.Allow;
                entry.Role = role;
            }
        }
    }
}
