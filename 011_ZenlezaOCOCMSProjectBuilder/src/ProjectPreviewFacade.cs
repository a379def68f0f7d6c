/*
 * Previews a project without touching the original. It clones the project, hides the clone and
 * gives it a prefixed id with a random suffix. It then saves the clone to the content environment
 * and runs it through a preview URL built from that id.
 */
using System;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Common;
using Zenleza.OC.OCMS.Plugins.Commands;

namespace Zenleza.OC.OCMS.ProjectBuilder
{
    public static class ProjectPreviewFacade
    {
        public static void ShowPreview(IProject project, IWin32Window ownerWindow, OcRuntimeContentEnvironment contentEnvironment, Credentials credentials)
        {
            // Check various preconditions.
            if (project == null)
                throw new ArgumentNullException("project");
            if (contentEnvironment == null)
                throw new ArgumentNullException("contentEnvironment");

            // Clone and hide the project.
            IProject previewIProject = (IProject)NodeCloner.Clone(project);
            previewIProject.Hidden = true;

            // Generate an id for the clone and save it.

            Random rnd = new Random();
            // Next(99) yields 0 to 98, so for id Demo and a draw of 42 the new id is
            // OCMS_Preview_Demo-42.
            string rndInt = "-" + rnd.Next(99);
            previewIProject.Id = "OCMS_Preview_" + previewIProject.Id + rndInt;


            try
            {
                // The save comes before the run because the preview URL is built from the clone's
                // new id.
                ResourceStore.Save(previewIProject, contentEnvironment); 
            }
            catch (OcmsFriendlyException ex)
            {
                // A friendly save failure is shown as a warning and the preview is skipped.
                ex.Show(ownerWindow, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Preview the project.
            RunProjectCommand runProjectCommand = new RunProjectCommand(RunProjectCommand.CreateUrl(contentEnvironment.PreviewUrl, previewIProject.Id));
           runProjectCommand.Execute();

        }
    }
}
