using System;
using System.IO;
using System.Windows.Forms;

using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Plugins.Properties;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Diagnostics;

namespace Zenleza.OC.OCMS.Plugins.Commands
{
    /// <summary>
    /// This class handles save as command for resource editor's (project/report editor in our case) 
    /// </summary>
    public abstract class SaveAsCommandBase : ICommand
    {
          
        #region Fields
        /// <summary>
        /// Configuration interface for POC
        /// </summary>
        private readonly IConfigurationSection _configuration;

        /// <summary>
        /// Parent form of the save dialog
        /// </summary>
        private readonly Form _mdiParent;

        /// <summary>
        /// file extension
        /// </summary>
        private readonly string _fileExtension;

        /// <summary>
        /// Filter for opening file system
        /// </summary>
        private readonly string _saveDialogFilter;

        /// <summary>
        /// Instructions in save dialog
        /// </summary>
        private readonly string _saveDialogInstructions;

        /// <summary>
        /// Title of a save dialog
        /// </summary>
        private readonly string _saveDialogTitle;

        /// <summary>
        /// Title of a save dialog when is folderBrowserDialog opened
        /// </summary>
        private readonly string _saveToFileDialogTitle;

        /// <summary>
        /// suggested file name in save dialog
        /// </summary>
        protected string _suggestedFilename;

        /// <summary>
        /// suggested path in save dialog
        /// </summary>
        private readonly string _suggestedPath;

        /// <summary>
        /// Server name
        /// </summary>
        protected string _serverName;

        /// <summary>
        /// save was successful ?
        /// </summary>
        private bool _saveSuccesfull;

        /// <summary>
        /// Credentials
        /// </summary>
        protected Credentials _credentials;

        /// <summary>
        ///  Dialog form for Save.
        /// </summary>
        private SaveResourceDialog saveForm;

        /// <summary>
        /// To check whether to show save dialog or resource selector form depending on state of dialog.
        /// </summary>
        private bool isSecondCalled = false;

        /// <summary>
        /// To check whether plugin is in different thread or main Thread
        /// </summary>
        protected bool IsDiffThread  = false;

        #endregion

        #region Constructor
        /// <summary>
        /// This method creates the instance of a save as command
        /// </summary>
        /// <param name="fileExtension">File extension</param>
        /// <param name="saveDialogFilter">Filter</param>
        /// <param name="saveToFileDialogTitle">Save dialog title</param>
        /// <param name="suggestedFilename">Suggested filename</param>
        /// <param name="suggestedPath">Suggested path</param>
        /// <param name="saveDialogTitle">Save dialog dialog</param>
        /// <param name="saveDialogInstructions">Save dialog instructions</param>
        /// <param name="configuration">Configuration</param>
        /// <param name="mdiParent">MDI parent</param>
        protected SaveAsCommandBase(string fileExtension, 
                                    string saveDialogFilter, 
                                    string saveToFileDialogTitle, 
                                    string suggestedFilename, 
                                    string suggestedPath, 
                                    string saveDialogTitle, 
                                    string saveDialogInstructions,
                                    IConfigurationSection configuration,
                                    Form mdiParent)
        {
            if (fileExtension == null)
            {
                throw new ArgumentNullException("fileExtension");
            }

            if (saveDialogFilter == null)
            {
                throw new ArgumentNullException("saveDialogFilter");
            }

            if (saveToFileDialogTitle == null)
            {
                throw new ArgumentNullException("saveToFileDialogTitle");
            }

            if (suggestedFilename == null)
            {
                throw new ArgumentNullException("suggestedFilename");
            }

            if (saveDialogTitle == null)
            {
                throw new ArgumentNullException("saveDialogTitle");
            }

            if (saveDialogInstructions == null)
            {
                throw new ArgumentNullException("saveDialogInstructions");
            }

            _fileExtension = fileExtension;
            _saveDialogFilter = saveDialogFilter;
            _saveToFileDialogTitle = saveToFileDialogTitle;
            // Colons are replaced up front, so the suggested name is usable as a file name, for
            // example "a:b" becomes "a-b".
            _suggestedFilename = ChangeToAppropriateName(suggestedFilename);
            _suggestedPath = suggestedPath;
            _saveDialogTitle = saveDialogTitle;
            _saveDialogInstructions = saveDialogInstructions;
            _configuration = configuration;
            _mdiParent = mdiParent;
            // The dialog is created right here with this parent, so construction cannot continue
            // without one.
            if (mdiParent == null)
            {
                throw new Exception("Cannot find dialog parent");              
            }
            saveForm = new SaveResourceDialog(_configuration,mdiParent);
            saveForm.SuggestSaveName = _suggestedFilename;
            saveForm.Instructions = _saveDialogInstructions;
            saveForm.Title = _saveDialogTitle;
            // TopMost and TopLevel keep the save dialog above the other windows while the user
            // chooses a target.
            saveForm.TopMost = true;
            saveForm.TopLevel = true;            
        }
        #endregion

        #region Properties
        /// <summary>
        /// This property stores parent
        /// </summary>
        protected Form ParentForm
        {
            get { return _mdiParent; }
        }

        /// <summary>
        /// This method retrieves information if save was successful
        /// </summary>
        public bool SaveSucceded
        {
            get { return _saveSuccesfull; }
        }
        #endregion

        #region Functions
        /// <summary>
        /// This method executes start of save
        /// </summary>
        public void Execute()
        {
            Trace.WriteLine("current running thread: " +Thread.CurrentThread.ManagedThreadId);
            Trace.WriteLine("_StartSave");
            // If the user cancels the file dialog, the flag is set and the location dialog is
            // shown once more, so the user can pick a different target.
            isSecondCalled = false;
            _StartSave();

            if (isSecondCalled)
            {
                Trace.WriteLine("current running thread 2ndTime: " +Thread.CurrentThread.ManagedThreadId);
                Trace.WriteLine("_StartSave Second Time");
                _StartSave();
            }            
        }

        /// <summary>
        /// This method retrieves information whether command modifies the application state
        /// </summary>
        public bool ModifiesState
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// This method changes every the character : with the character -
        /// </summary>
        /// <param name="suggestedFilename">suggestedFilename</param>
        /// <returns>sggesteded file name</returns>
        private static string ChangeToAppropriateName(string suggestedFilename)
        {
            return suggestedFilename.Replace(":", "-");
        }

        /// <summary>
        /// This method saves resources (project/report) to server 
        /// </summary>
        private void _doSaveToServer()
        {
            _saveSuccesfull = this.DoSaveToServer(_serverName, _credentials);
        }

        /// <summary>
        /// This method saves resources (project/report) to file
        /// </summary>
        private void _doSaveToFile()
        {
            Trace.WriteLine("Inside dosaveFile running thread: " + Thread.CurrentThread.ManagedThreadId);
            // The file dialog needs an STA thread. When the command runs off the main thread, a
            // dedicated STA thread shows it (under Mono through the window's thread), and Join blocks
            // until the save is finished.
            if(IsDiffThread)
            {   
                Thread workThread = new Thread(startRunningThread);
                workThread.SetApartmentState(ApartmentState.STA);
                workThread.Name = "save";
                workThread.Start();
                Trace.WriteLine("Inside running thread THREAD(a new one) : " + workThread.ManagedThreadId);
                workThread.Join();
            
                Trace.WriteLine("Freeing Slot");
                // The slot name matches the worker thread's name.
                Thread.FreeNamedDataSlot("save");
                Trace.WriteLine("After execute Free Slot");
                           
            }
            else
            {   
                startRunningThread();
            }
        }


        /// <summary>
        /// Starts save process
        /// </summary>
        private void _StartSave()
        {           
            Trace.WriteLine("Inside StartSave running thread: " + Thread.CurrentThread.ManagedThreadId);
            saveForm.Credentials = _credentials;          
            // A server name chosen in an earlier save is offered again; a null one leaves the
            // dialog's own default.
            if (_serverName != null)
            {
                saveForm.ServerName = _serverName;
            }
            
            // The result is reset before each attempt, so a cancelled dialog reports failure even
            // after an earlier success.
            _saveSuccesfull = false;
            _suggestedFilename = ShowOnWindowThread(saveForm.ShowSetDialog);
            // A null or empty name means the user cancelled the location dialog, so nothing is
            // saved.
            if (string.IsNullOrEmpty(_suggestedFilename))
            {
                return;
            }

            switch (saveForm.ResourceLocationType)
            {
                case ResourceLocationType.File:
                    
                    this._doSaveToFile();
                    break;
                case ResourceLocationType.Server:
                    {
                        // The chosen server and credentials are kept in fields so the next save
                        // suggests them and subclasses can read them.
                        _serverName = saveForm.ServerName;
                        _credentials = saveForm.Credentials;
                        this._doSaveToServer();
                        break;
                    }
            }
        }

        /// <summary>
        /// This method shows the save file dialog and saves to the chosen file
        /// </summary>
        private void startRunningThread()
        {
            var f = new SaveFileDialog();
            f.AddExtension = true;
            f.CheckPathExists = true;
            f.CreatePrompt = false;
            f.DefaultExt = _fileExtension;
            f.OverwritePrompt = true;
            f.ValidateNames = true;
            f.Filter = _saveDialogFilter;
            f.Title = _saveToFileDialogTitle;
            // Appending "." before changing the extension keeps dots inside the name, for example
            // "Report.v2" with "xyz" gives "Report.v2.xyz" rather than "Report.xyz".
            f.FileName = Path.ChangeExtension(_suggestedFilename + ".", _fileExtension);
            f.InitialDirectory = _suggestedPath;

            // The file dialog is owned by the save form so it appears above that top-most window.
            DialogResult result = ShowOnWindowThread(() => f.ShowDialog(saveForm));

            if (result == DialogResult.OK)
            {   
               _saveSuccesfull =  this.DoSaveToFile(f.FileName);
            }
            else
            {
                // Cancelling the file dialog only marks a second pass; no save is attempted.
                isSecondCalled = true;
            }
        }

        /// <summary>
        /// Mono's WinForms keeps one X connection for all threads, so there a dialog of a save run
        /// off the window's thread is shown on the window's thread.
        /// </summary>
        private T ShowOnWindowThread<T>(Func<T> show)
        {
            return Type.GetType("Mono.Runtime") != null && _mdiParent.InvokeRequired ? (T)_mdiParent.Invoke(show) : show();
        }

        #endregion

        /// <summary>
        /// This is an abstract method for implementation of save to file functionality
        /// </summary>
        /// <param name="filenameAndPath">FileName</param>
        /// <returns>file saved ?</returns>
        protected abstract bool DoSaveToFile(string filenameAndPath);

        /// <summary>
        /// This is an abstract method for implementation of save to server functionality
        /// </summary>
        /// <param name="serverName">Server name</param>
        /// <param name="credentials">Credentials</param>
        /// <returns>file saved ?</returns>
        protected abstract bool DoSaveToServer(string serverName, Credentials credentials);
    }
}
