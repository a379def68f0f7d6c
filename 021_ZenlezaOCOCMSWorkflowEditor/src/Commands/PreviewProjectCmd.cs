/*
 * Previews a project by saving a private, renamed clone to a server and running it there. A
 * warning prompt can first be shown, unless the user has chosen never to see it again. A server
 * project reuses its own location and credentials; any other project asks the user for a login.
 * Network, URI and SOAP failures are shown as warnings instead of propagating.
 */
using System;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Exceptions;
using System.Net;
using System.Web.Services.Protocols;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.OCMS.WorkflowEditor.Dialogs;
using LocalizationFacade = Zenleza.OC.OCMS.Localization.ResourceFacade;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    internal class PreviewProjectCmd : ICommand
    {
        /// <summary>
        /// Preview numbers run from 1 to this value and then wrap around.
        /// </summary>
        const int maxPreviewNumber = 99;
        static object sync = new object();
        private Project prj;
        /// <summary>
        /// The counter is static and guarded by sync, so all instances share one sequence.
        /// </summary>
        private static int previewNumber;

        public PreviewProjectCmd(Project prj)
        {
            if (prj == null)
                throw new ArgumentNullException("prj");

            this.prj = prj;
        }

        #region ICommand Members

        public void Execute()
        {
            Form parent = WorkflowEditor.HostApp.GetMainForm();
            var settings = SettingsFacade.Instance.GetSettings();
            // The warning appears when the setting has never been stored or is true; ticking
            // never-show-again saves false.
            if (settings.IsShowPreviewWarningNull() || settings.ShowPreviewWarning)
            {
                string title = LocalizationFacade.Instance.GetMessage("WorkflowEditor.PreviewProjectCmd.PreviewWarningTitle");
                string message = LocalizationFacade.Instance.GetMessage("WorkflowEditor.PreviewProjectCmd.PreviewWarningMessage");
                using (var dialog = new AdvancedPrompt(title, message))
                {
                    dialog.ShowDialog(parent);
                    if (dialog.NeverShowAgain)
                    {
                        SettingsFacade.Instance.GetSettings().ShowPreviewWarning = false;
                        SettingsFacade.Instance.SaveSettings();
                    }
                }
            }
            try
            {
                 var prjInfo =
                    ProjectRepository.Instance.GetProjectInformation(prj);

                LoginData ld;
                // Projects not known to come from a server, including those without any project
                // information, need a login chosen through the dialog.
                if (prjInfo != null && prjInfo.Type == ProjectInformation.ProjectType.Server)
                {
                    ld = new LoginData(prjInfo.Location, prjInfo.Credentials);
                }
                else
                {
                    ld = GetCloneLoginData();
                }
                // A cancelled login dialog ends the preview quietly, before any clone is made.
                if (ld == LoginData.Empty)
                    return;

                // The clone, not the edited project, is marked non-public and renamed, so the open
                // project keeps its own name and flag.
                var clone = ProjectFile.Clone(prj);
                clone.PublicProject = false;
                clone.Name = CreatePreviewName(prj);

                ProjectRepository.Instance.SaveProjectToServer(clone, ld.ServerName, ld.Credentials, true);

                var runCommand = new RunProjectCommand(ld.ServerName, clone.Name);
                runCommand.Execute();
            }
            catch (WebException err)
            {
                OcmsFriendlyExceptionFactory.CreateException(err)
                    .Show(parent, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (UriFormatException err)
            {
                OcmsFriendlyExceptionFactory.CreateException(err)
                    .Show(parent, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (SoapException err)
            {
                OcmsFriendlyExceptionFactory.CreateException(err)
                    .Show(parent, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        public bool ModifiesState
        {
            get { return false; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Shows the server login dialog on the main form, prefilled from the resource dialog
        /// settings. OK returns the entered login, and any other result returns LoginData.Empty.
        /// </summary>
        private static LoginData GetCloneLoginData()
        {
            var service = (IConfigurationService)OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService));

            // the previewed project will be saved on the default server!
            var section = service.GetConfigurationSection("ResourceDialogs", false);

            using (var dlg = new ServerUserNamePasswordDialog(section))
            {
                if (dlg.ShowDialog(WorkflowEditor.HostApp.GetMainForm()) == DialogResult.OK)
                {
                    return new LoginData(dlg.UserName, dlg.Password, dlg.Domain, dlg.ServerName, dlg.UseWindowsAuthentication, dlg.UseCurrentWindowsUser);
                }
                return LoginData.Empty;
            }
        }

        /// <summary>
        /// The first call returns 1 and each call adds 1 up to 99; after 99 the next call returns 1
        /// again. For example, 98 is followed by 99 and then by 1.
        /// </summary>
        private static int GetPreviewNumber()
        {
            lock (sync)
            {
                if (previewNumber >= maxPreviewNumber)
                    return previewNumber = 1;
                return previewNumber = previewNumber + 1;
            }
        }

        private string CreatePreviewName(Project project)
        {
            // For a project named "Sales", the third preview is saved as "OCMS_Preview__Sales_3".
            // After 99 previews the names repeat.
            return string.Format("OCMS_Preview__{0}_{1}", project.Name, GetPreviewNumber());
        }
        #endregion
    }
}
