/*
 * Runs a questionnaire save, or a save-as, on a BackgroundWorker so the form stays responsive
 * while saving. The constructor picks the inner command, and Execute hands that command to the
 * worker as its argument. While the save runs, the Save menu item is disabled. When the worker
 * completes, the form's dirty state and title are updated and the menu item is enabled again. A
 * successful plain save also adds the questionnaire to the host's recent list; a save-as does not.
 * Dispose detaches both worker handlers before disposing the worker.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zenleza.OC.OCMS.InterviewEditor.Editors;
using Zenleza.OC.OCMS.Plugins.RecentInformation;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using System.IO;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
  class BackgroundWorkerQuestionnaireSaveCommand: ICommand, IDisposable
    {
      #region Variables And Properties

      private readonly BackgroundWorker _worker = new BackgroundWorker();
      private readonly InterviewTreeForm _interviewForm;
      private readonly IQuestionnaire _questionnaire;
      private readonly ICommand _saveCommand;
      private IConfigurationSection _section;
      /// <summary>
      /// Set only on the worker thread when the plain save path runs, and read later in the
      /// completion handler to decide whether to add a recent-list entry.
      /// </summary>
      private bool _isSaveCommand;

      private bool SaveStatus { get; set; }
      
      #endregion
      
      #region Constractor
      public BackgroundWorkerQuestionnaireSaveCommand(InterviewTreeForm designer, IQuestionnaire project,IConfigurationSection section,bool isSaveAs)
      {
        _interviewForm = designer;
        _questionnaire = project;
        _section = section;

        // For save-as, the dialog starts in the directory of the questionnaire's current location;
        // if no location is known, the starting path stays an empty string.
        if (isSaveAs)
        {
          var newPath = "";
          var loc = ContentEnvironmentFactory.Instance.GetLocation(_questionnaire.ContentId);
          if(loc.HasValue)
            newPath = Path.GetDirectoryName(loc.Value.LocationName);
          _saveCommand = new SaveAsCommand(_questionnaire, _section, newPath, _interviewForm);
        }
        else
          _saveCommand = _questionnaire.CreateCommand("save");
     
        _worker.DoWork += BackgroundDoworkEvent;
        _worker.RunWorkerCompleted += BackgroundWorkCompleted; 
      }


      #endregion

      #region ICommand Implementation
      public bool ModifiesState
      {
        get { return false; }
      }

      public void Execute()
      {
        // The inner command travels as the worker argument. BackgroundDoworkEvent works out by
        // type which kind of save it is.
        _worker.RunWorkerAsync(_saveCommand); 
      }
      #endregion

      #region Implement IDisposable

      public void Dispose()
      {
        _worker.DoWork -= BackgroundDoworkEvent;
        _worker.RunWorkerCompleted -= BackgroundWorkCompleted;
        _worker.Dispose();
      }

      #endregion

      #region Private Methods
      private void BackgroundWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
        // When the save throws, the error message is shown and the menu item is re-enabled, but
        // the dirty state and the title are left as they were.
        if(e.Error != null)
        {
          SetSavetoEnable(true);
          MessageBox.Show(e.Error.Message,"Saving Error.",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
          return;
        } 
        if(e.Cancelled)
        {
          SetSavetoEnable(true);  
          return;
        }

        // The result is true for a plain save and SaveSucceded for a save-as. A failed save-as
        // leaves the form marked dirty.
        SaveStatus = (bool) e.Result;
        _interviewForm.SetDirtyState(!SaveStatus);
        SetSavetoEnable(true);
        
        _interviewForm.UpdateFormTitle();

        if (SaveStatus && _isSaveCommand)
        {
            AddToRecentList();
        } 
      }
      
      /// <summary>
      /// Disabling happens on the worker thread and enabling happens in the completion handler, so
      /// the menu item is updated through Invoke whenever the caller is not on the thread that owns
      /// the menu.
      /// </summary>
      private void SetSavetoEnable(bool isEnable)
      {
          //the calling thread is not create main menu.
          if (_interviewForm.MainMenu.InvokeRequired)
          {
              var setSaveEnabledDelegate = new SetSaveEnabledelegate(_interviewForm.SetSaveMenuItemEnable);
              _interviewForm.Invoke(setSaveEnabledDelegate, new object[] { isEnable });
          }
          else
          {
              _interviewForm.SetSaveMenuItemEnable(isEnable);  
          } 
      }
      
      private void BackgroundDoworkEvent(object sender, DoWorkEventArgs e)
      {
        // The SaveAsCommand check has to come first, because a SaveAsCommand is also an ICommand
        // and would otherwise fall into the plain-save branch.
        var saveAsCmd = e.Argument as SaveAsCommand;
        var cast_command  = e.Argument as ICommand;

        SetSavetoEnable(false);
      
        if (saveAsCmd != null)
        {
          saveAsCmd.Execute();
          e.Result = saveAsCmd.SaveSucceded;
          return; 
        }
        
        if (cast_command  != null)
        {
          _isSaveCommand = true;
          cast_command.Execute();
          // A plain save reports true unconditionally; if it fails, it throws, and the exception
          // arrives as e.Error in the completion handler.
          e.Result = true; 
        }
      }
 
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      private void AddToRecentList()
      {
        var item = RecentInfoContainer.CreateRecentInfoItemFromContentIdInfo(_questionnaire.ContentId.Name, _questionnaire.LastUsedServer, _questionnaire.ContentId.Location, _questionnaire.LastCredentials);
        InterviewEditorPlugin.HostApp.AddResourceToList(item); 
      }
      
     private delegate void SetSaveEnabledelegate(bool isTrue);

      #endregion
    }
}
