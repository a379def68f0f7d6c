/*
 * Save As through the SaveAsCommandBase dialogs, which call back into DoSaveToFile or
 * DoSaveToServer. Both methods rename the questionnaire to the chosen name and save it through
 * ResourceStore, with QueryOverride deciding conflicts. On success each records a recent entry in
 * the shape OpenRecentInterviewCommand reads back: file entries carry a Location and no server
 * name, and server entries carry a server name and credentials.
 */
using System;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.OCMS.InterviewEditor.Editors;
using Zenleza.OC.OCMS.InterviewEditor.Properties;
using Zenleza.OC.OCMS.Plugins.Commands;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    /// <summary>
    /// Save As for a questionnaire: to a file or to a server, chosen in the save dialog. The
    /// questionnaire takes the chosen name; each successful save goes on the recent list.
    /// </summary>
    public class SaveAsCommand : SaveAsCommandBase
    {
        private readonly IQuestionnaire _questionnaire;

        /// <summary>
        /// The extension is worked out once and passed to the private constructor, which needs it
        /// twice: as the file extension and inside the file filter.
        /// </summary>
        public SaveAsCommand(IQuestionnaire questionnaire, IConfigurationSection configuration, string suggestedPath, Form parent)
            : this(questionnaire, ContentTypeFacade.GetDefaultFileExtension(ContentTypeIds.Questionnaire), configuration, suggestedPath, parent)
        {
        }

        /// <summary>
        /// questionnaire.Id is the name first offered in the dialogs; a null questionnaire fails
        /// with NullReferenceException on that read.
        /// </summary>
        private SaveAsCommand(IQuestionnaire questionnaire, string fileExtension, IConfigurationSection configuration, string suggestedPath, Form parent)
            : base(fileExtension, string.Format(Resources.SaveToFileFilter, fileExtension), Resources.SaveToFileDialogTitle, questionnaire.Id, suggestedPath,
                   Resources.SaveDialogTitle, Resources.SaveDialogInstructions, configuration, parent)
        {
            _questionnaire = questionnaire;
            // The save runs on the editor's background worker, so the dialogs are shown through the
            // editor's thread.
            IsDiffThread = true;
        }

        protected override bool DoSaveToFile(string filenameAndPath)
        {
            // The status is shown before the Id changes and before the save begins.
            ShowSavingStatus();
            // The Id changes before saving, so it keeps the chosen name even when the save returns
            // false.
            _questionnaire.Id = _suggestedFilename;
            bool saved = ResourceStore.Save(_questionnaire, filenameAndPath, QueryOverride);
            if (saved)
            {
                // A new Guid per save means saving twice makes two entries with different Ids.
                // Name and Location are both the full path, and FriendlyName is that path followed
                // by " - File".
                InterviewEditorPlugin.HostApp.AddResourceToList(new RecentInfoItem
                                                                    {
                                                                        Id = Guid.NewGuid(),
                                                                        Name = filenameAndPath,
                                                                        TimeofSave = DateTime.Now,
                                                                        Location = filenameAndPath,
                                                                        FriendlyName = filenameAndPath + " - File"
                                                                    }, InterviewEditorPlugin.Instance);
            }
            return saved;
        }

        protected override bool DoSaveToServer(string serverName, Credentials credentials)
        {
            // Created before anything else changes, so if creation throws, the questionnaire's Id
            // and last server stay as they were.
            IContentEnvironment<IRootnode> environment = ResourceSelectorFacade.CreateContentEnvironment(serverName, credentials);
            ShowSavingStatus();
            _questionnaire.Id = _suggestedFilename;
            // The server and credentials are stored on the questionnaire before the save, whatever
            // its result.
            _questionnaire.LastUsedServer = serverName;
            _questionnaire.LastCredentials = credentials;
            bool saved = ResourceStore.Save(_questionnaire, environment, QueryOverride);
            if (saved)
            {
                // Name is the new Id, which OpenRecentInterviewCommand compares with the server's
                // list ignoring case. No Location is set, so that command takes the server branch.
                InterviewEditorPlugin.HostApp.AddResourceToList(new RecentInfoItem
                                                                    {
                                                                        Id = Guid.NewGuid(),
                                                                        Name = _questionnaire.Id,
                                                                        TimeofSave = DateTime.Now,
                                                                        Credentials = credentials,
                                                                        ServerName = serverName,
                                                                        FriendlyName = _questionnaire.Id + " - " + serverName
                                                                    }, InterviewEditorPlugin.Instance);
            }
            return saved;
        }

        /// <summary>
        /// A file is replaced; a questionnaire of the same name on a server is replaced only when
        /// the user agrees.
        /// </summary>
        private void QueryOverride(object sender, QueryOverrideContentItemEventArgs args)
        {
            // No server name means a file target, which is overwritten without asking.
            if (args.ServerName == null)
            {
                args.Overwrite = true;
                return;
            }
            string question = string.Format(Resources.OverwriteOnServerText, args.ContentId.Name, args.ServerName);
            Func<DialogResult> ask = delegate { return MessageBox.Show(ParentForm, question, Resources.SaveDialogTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question); };
            // Invoke runs the message box on the form's thread and waits for it, because this
            // handler can run on the worker thread. The boxed result is cast back to DialogResult.
            DialogResult answer = ParentForm.InvokeRequired ? (DialogResult)ParentForm.Invoke(ask) : ask();
            // Yes overwrites and Cancel cancels. No sets neither, so both flags end false.
            args.Overwrite = answer == DialogResult.Yes;
            args.Cancel = answer == DialogResult.Cancel;
        }

        private void ShowSavingStatus()
        {
            // Only an InterviewTreeForm parent gets the status; any other parent, or none, is
            // skipped.
            InterviewTreeForm editor = ParentForm as InterviewTreeForm;
            if (editor == null)
            {
                return;
            }
            if (editor.InvokeRequired)
            {
                // Invoke is synchronous, so the status is set before the save goes on.
                editor.Invoke(new MethodInvoker(editor.SetDisplayStatus));
            }
            else
            {
                editor.SetDisplayStatus();
            }
        }
    }
}
