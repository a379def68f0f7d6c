/*
 * Saves a project under a new name to either a file or a server, and records each successful save
 * in the host's recent list. Both save paths first show the project id in the designer's status
 * display, moving the call onto the UI thread when needed. Then they set the project id from the
 * suggested name and call ResourceStore.Save with QueryOverride as the overwrite callback.
 * QueryOverride asks the user through a dialog only when the conflict reports a server name, and
 * otherwise approves the overwrite.
 */
using System;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.ImportExport;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;

namespace Zenleza.OC.OCMS.ProjectBuilder.Commands
{
    public class SaveAsCommand : SaveAsCommandBase
    {
        private readonly IProject _project;
        /// <summary>
        /// A parameterless delegate, so that DisplaySavingStatus can run on the parent form's
        /// thread through Control.Invoke.
        /// </summary>
        private delegate void DisplaySavingStatusDelegate();

        /// <summary>
        /// Set by DoSaveToFile and read by AddToRecentList for file entries, and it stays empty for
        /// server saves.
        /// </summary>
        private string _fileName = String.Empty;
        private string _userName = String.Empty;

        #region Constructor

        private SaveAsCommand(IProject project, string fileExtension, IConfigurationSection configuration, string suggestedPath, Form parent)
            : base(fileExtension, string.Format(Properties.Resources.SaveToFileFilter, fileExtension), Properties.Resources.SaveToFileDialogTitle, project.Id, suggestedPath, Properties.Resources.SaveDialogTitle,
                   Properties.Resources.SaveDialogInstructions, configuration, parent)
        {
            _project = project;
            IsDiffThread = true;
        }

        /// <summary>
        /// This public entry point uses the project type's default file extension. It passes the
        /// designer as the parent so that DisplaySavingStatus can cast ParentForm back to
        /// ProjectDesigner.
        /// </summary>
        public SaveAsCommand(IProject project, IConfigurationSection configuration, string suggestedPath, ProjectDesigner designer)
            : this(project, ContentTypeFacade.GetDefaultFileExtension(ContentTypeIds.Project), configuration, suggestedPath, designer)
        {
            IsDiffThread = true;
        }

        #endregion

        #region Methods

        protected override bool DoSaveToFile(string filenameAndPath)
        {
            // Invoke blocks until the status update has run on the UI thread, so the display is
            // current before saving starts.
            if (ParentForm.InvokeRequired)
            {
                DisplaySavingStatusDelegate saveingStatusDelegate = DisplaySavingStatus;
                ParentForm.Invoke(saveingStatusDelegate);
            }
            else
            {
                DisplaySavingStatus();
            }

            // The id is replaced only after the status has been shown, so the status shows the
            // previous id while the project is saved under the suggested name.
            _project.Id = _suggestedFilename;
            var status = ResourceStore.Save(_project,filenameAndPath, QueryOverride);
            // This is recorded even when the save fails, but it is only read when status is true.
            _fileName = filenameAndPath;
            if (status)
            {
                AddToRecentList(true);
            }
            return status;

        }

        private void AddToRecentList(bool isfile)
        {
            // A file entry uses the path for its name, location and friendly name, so saving to
            // Proj.xml gives "Proj.xml - File". A server entry uses the project id and server name
            // and keeps the credentials, so id P1 on server S gives "P1 - S". Each entry gets a
            // new Guid.
            var savedAs = isfile
                          ? new RecentInfoItem
                          {
                              Id = Guid.NewGuid(),
                              Name = _fileName,
                              TimeofSave = DateTime.Now,
                              Location = _fileName,
                              FriendlyName = _fileName + " - File"
                          }
                          :
                          new RecentInfoItem
                          {
                              Id = Guid.NewGuid(),
                              Name = _project.Id,
                              TimeofSave = DateTime.Now,
                              Credentials = _credentials,
                              ServerName = _serverName,
                              FriendlyName = _project.Id + " - " + _serverName
                          };
            ProjectBuilderPlugin.HostApp.AddResourceToList(savedAs);
        }

        protected override bool DoSaveToServer(string serverName, Credentials credentials)
        {
            // Builds the save target from the server and credentials, which are also kept for the
            // recent-list entry written on success.
            var environmentSource = ResourceSelectorFacade.CreateContentEnvironment(serverName, credentials);

            _serverName = serverName;
            _credentials = credentials;

            if (ParentForm.InvokeRequired)
            {
                DisplaySavingStatusDelegate saveingStatusDelegate = DisplaySavingStatus;
                ParentForm.Invoke(saveingStatusDelegate);
            }
            else
            {
                DisplaySavingStatus();
            }

            _project.Id = _suggestedFilename;
            var status = ResourceStore.Save(_project, environmentSource, QueryOverride);
            if (status)
            {
                AddToRecentList(false);
            }
            return status;
        }

        private void DisplaySavingStatus()
        {
            ((ProjectDesigner)ParentForm).SetDisplayStatus(_project.Id);
        }

        private void QueryOverride(object sender, QueryOverrideContentItemEventArgs args)
        {
            // Only conflicts that report a server name prompt the user, and any other conflict is
            // overwritten without asking.
            if (args.ServerName != null)
            {
                var filedialog = new OverwriteFileDialog();
                var typeName = args.ContentId.TypeId.ContentTypeName.ToLower();
                filedialog.SetStringLabel(typeName, args.ContentId.Name, args.ServerName);

                if (ParentForm.InvokeRequired)
                {
                    Action<QueryOverrideContentItemEventArgs> evtQueryOverrideContentItemAsync = itemEventArgs =>
                    {
                        filedialog.ShowDialog(ParentForm);
                        itemEventArgs.Cancel = filedialog.Cancel;
                        itemEventArgs.OverwriteAll = filedialog.OverWriteAll;
                        itemEventArgs.Overwrite = filedialog.Overwrite;
                    };
                    
                    // Invoke runs the dialog on the UI thread and waits, so Cancel, OverwriteAll
                    // and Overwrite are set on args before the save continues.
                    ParentForm.Invoke(evtQueryOverrideContentItemAsync, new object[] { args });
                }
                else
                {
                    filedialog.ShowDialog(ParentForm);
                    args.Cancel = filedialog.Cancel;
                    args.OverwriteAll = filedialog.OverWriteAll;
                    args.Overwrite = filedialog.Overwrite;
                }
            }
            else
            {
                args.Overwrite = true;
            }
        }


        #endregion
    }
}
