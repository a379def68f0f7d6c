using System.ComponentModel;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Conversion.Exporter;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.OCMS.ProjectBuilder.Commands
{
    /// <summary>
    /// Runs the spreadsheet export on a BackgroundWorker, keeps the save menu item disabled
    /// meanwhile, and shows a link to the finished file when done.
    /// </summary>
    public class BackgroundWorkerExportToExcelCommand : ICommand
    {
        private readonly ProjectDesigner _designer;
        private readonly ICommand _exportCommand;
        private string _fileName;
        private readonly BackgroundWorker _worker = new BackgroundWorker();

        public BackgroundWorkerExportToExcelCommand(IProject project, ProjectDesigner designer, string fileName)
        {
            _designer = designer;
            _exportCommand = new ExportToExcelCommand(project, fileName);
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
            // Runs even when the export threw; the link button is shown only when the export
            // completed without an error.
            SetSavetoEnable(true);
            if (e.Error == null)
            {
                _designer.ShowCompleteLinkButton(_fileName, WorkflowExporterFiletTypes.Excel);
            }
        }

        /// <summary>
        /// Executed when the background worker start.
        /// </summary>
        /// <param name="sender">The object which raise event.</param>
        /// <param name="e">The background worker's event argument.</param>
        private void BackgroundDoworkEvent(object sender, DoWorkEventArgs e)
        {
            SetSavetoEnable(false);
            var command = e.Argument as ExportToExcelCommand;
            // The file name is read before the null check, so a wrong argument type throws here.
            // Only the constructor sets the argument, and it always passes an
            // ExportToExcelCommand.
            _fileName = command.FileName;
            if (command!=null)
            {
                command.Execute();
            }
        }
        delegate void SetSaveEnabledelegate(bool isTrue);
    }
}
