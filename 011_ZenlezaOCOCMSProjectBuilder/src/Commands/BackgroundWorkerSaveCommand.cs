using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.RecentInformation;
using System.Diagnostics;

namespace Zenleza.OC.OCMS.ProjectBuilder.Commands
{
    /// <summary>
    /// Runs a save or save-as command on a BackgroundWorker. The save menu item is disabled while
    /// it runs, and the dirty state and the recent list are updated when it completes. Dispose
    /// unhooks the worker events and disposes the worker.
    /// </summary>
    internal class BackgroundWorkerSaveCommand : ICommand,IDisposable
    {
        private readonly ProjectDesigner _designer;
        private readonly IProject _project;
        private readonly ICommand _saveCommand;
        /// <summary>
        /// Once set, this flag is never cleared, so one instance keeps treating later runs as plain
        /// saves.
        /// </summary>
        private bool _isSaveCommand;
        private readonly BackgroundWorker _worker = new BackgroundWorker();

        public BackgroundWorkerSaveCommand(ProjectDesigner designer, ICommand saveCommand, IProject project)
        {
            _designer = designer;
            _project = project;
            _saveCommand = saveCommand;
            _worker.DoWork += BackgroundDoworkEvent;
            _worker.RunWorkerCompleted += BackgroundWorkCompleted;
        }

        private bool SaveStatus { get; set; }
        #region ICommand Members

        public bool ModifiesState
        {
            get { return false; }
        }

        public void Execute()
        {
            Trace.WriteLine("Start BackgroundDoworkEvent thread: " + Thread.CurrentThread.ManagedThreadId);
            // RunWorkerAsync throws if the worker is still busy. Disabling the save menu item
            // during the run is what keeps a second save from starting.
            _worker.RunWorkerAsync(_saveCommand);
        }

        #endregion

        /// <summary>
        /// Executed when BackgroundWorker class raises the RunWorkerCompleted event.
        /// </summary>
        /// <param name="sender">The object which raise event</param>
        /// <param name="e">An event argument instance</param>
        private void BackgroundWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Each branch re-enables saving, so the menu item comes back even after an error or a
            // cancel.
            if (e.Error!= null)
            {
                SetSavetoEnable(true);
                MessageBox.Show(e.Error.Message,"Saving Error.",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
            }
            else if (e.Cancelled)
            {
                SetSavetoEnable(true);
            }
            else
            {
                // On success, e.Result is always a bool set by the DoWork handler, so the cast
                // holds. A failed save-as leaves the designer dirty.
                SaveStatus = (bool) e.Result;
                _designer.SetDirtyState(!SaveStatus);
                SetSavetoEnable(true);
                // The recent list is only updated for successful plain saves. A save-as does not
                // set _isSaveCommand.
                if (SaveStatus && _isSaveCommand)
                {
                    AddToRecentList();
                }
            }
        }

        public void Dispose()
        {
            //unhook events
            _worker.DoWork -= BackgroundDoworkEvent;
            _worker.RunWorkerCompleted -= BackgroundWorkCompleted;
            _worker.Dispose();
            
        }

        /// <summary>
        /// Enable or disabled save menu item
        /// </summary>
        /// <param name="isEnable">Determine the menu item is enable or disable</param>
        private void SetSavetoEnable(bool isEnable)
        {
            // The handlers can run on the worker thread, so the menu change is marshalled to the
            // UI thread through the designer.
            if (_designer.MainMenu.InvokeRequired == true)
            {
                var d=new SetSaveEnabledelegate(_designer.SetSaveMenuItemEnable);
               
                _designer.Invoke(d, isEnable);
            }
            else
            {
                _designer.SetSaveMenuItemEnable(isEnable);
            }
        }

        /// <summary>
        /// Executed when the background worker start.
        /// </summary>
        /// <param name="sender">The object which raise event.</param>
        /// <param name="e">The background worker's event argument.</param>
        private void BackgroundDoworkEvent(object sender, DoWorkEventArgs e)
        {
            // SaveAsCommand is tested before the general ICommand because a save-as also matches
            // ICommand. Only the save-as reports whether it succeeded. A plain save is reported as
            // true whenever it returns without throwing.
            var save = e.Argument as SaveAsCommand;
            var command = e.Argument as ICommand;
            Trace.WriteLine("current BackgroundDoworkEvent thread: " + Thread.CurrentThread.ManagedThreadId);
            SetSavetoEnable(false);
            if (save!=null)
            {
                
                save.Execute();
                e.Result = save.SaveSucceded;
            }
            else if (command != null)
            {
                //Save Command
                _isSaveCommand = true;
                command.Execute();
                e.Result = true;
            }
        }

        /// <summary>
        /// Add the resouce to recent information list.
        /// There are two level to add resource, one is in the project builder
        /// The other one is in the main framework. So this method will be called in the main
        /// thread to update the recent information List
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddToRecentList()
        {
            RecentInfoItem item = RecentInfoContainer.CreateRecentInfoItemFromContentIdInfo(_project.ContentId.Name, _project.LastUsedServer, _project.ContentId.Location, _project.LastCredentials);
            ProjectBuilderPlugin.HostApp.AddResourceToList(item);
        }

        delegate void SetSaveEnabledelegate(bool isTrue);
    }
}
