using System.ComponentModel;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Conversion.Exporter;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.OCMS.ProjectBuilder.Commands
{
    /// <summary>
    /// Runs the project-plan export on a BackgroundWorker, keeps the save menu item disabled
    /// meanwhile, and shows a link to the finished file when done. It does not implement ICommand,
    /// although it has the same members.
    /// </summary>
    public class BackgroundWorkerExportToProjectCommand
    {
        private string _filename;
        private readonly ProjectDesigner _designer;
        private readonly ICommand _exportCommand;
        private readonly BackgroundWorker _worker = new BackgroundWorker();

        public BackgroundWorkerExportToProjectCommand(IProject project, ProjectDesigner designer, string fileName)
        {
            _designer = designer;
            _exportCommand = new ExportToMsProjectCommand(project, fileName);
            _worker.DoWork += BackgroundDoworkEvent;
            _worker.RunWorkerCompleted += BackgroundWorkCompleted;
        }
        #region ICommand Members

        public bool ModifiesState
        {
            get { return false; }
        }

        public void Execute()
        {
            _worker.RunWorkerAsync(_exportCommand);
        }
        #endregion 

        /// <summary>
        /// Enable or disabled save menu item
        /// </summary>
        /// <param name="isEnable">Determine the menu item is enable or disable</param>
        private void SetSavetoEnable(bool isEnable)
        {
            if (_designer.MainMenu.InvokeRequired == true)
            {
                var d = new SetSaveEnabledelegate(_designer.SetSaveMenuItemEnable);
               _designer.Invoke(d, isEnable);
            }
            else
            {
                _designer.SetSaveMenuItemEnable(isEnable);
            }
        }

        /// <summary>
        /// Executed when BackgroundWorker class raises the RunWorkerCompleted event.
        /// </summary>
        /// <param name="sender">The object which raise event</param>
        /// <param name="e">An event argument instance</param>
        private void BackgroundWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs even when the export threw; the link button is shown only when the file
            // was written.
            SetSavetoEnable(true);
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                return;
            }
            _designer.ShowCompleteLinkButton(_filename, WorkflowExporterFiletTypes.Project);
        }

        /// <summary>
        /// Executed when the background worker start.
        /// </summary>
        /// <param name="sender">The object which raise event.</param>
        /// <param name="e">The background worker's event argument.</param>
        private void BackgroundDoworkEvent(object sender, DoWorkEventArgs e)
        {
            SetSavetoEnable(false);
            var command = e.Argument as ExportToMsProjectCommand;
            // The file name is read before the null check, so a non-ExportToMsProjectCommand
            // argument throws NullReferenceException here. The completed handler then still runs.
            _filename = command.FileName;
            if (command!=null)
            {
                command.Execute();
            }
        }
        delegate void SetSaveEnabledelegate(bool isTrue);
    }
}
