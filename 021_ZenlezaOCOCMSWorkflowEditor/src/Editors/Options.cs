/*
 * Shows the editor's shared settings in a dialog and writes the user's choices back to them.
 * Options_Load reads the settings row from SettingsFacade into the controls and sets _hasLoaded.
 * Persist later changes that same row and saves it. The clear and reset buttons act at once
 * through SettingsFacade and do not wait for Persist.
 */
using System;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Editors
{
    /// <summary>
    /// Summary description for Options.
    /// </summary>
    public sealed class Options : System.Windows.Forms.Form, IPersistableControl
	{
		private System.Windows.Forms.Label label1;
		private CheckBox chkUnlimitedUndo;
		private RegExTextBox txtUndoLevels;
        private GroupBox groupBox1;
		private Button cmdClearServerHistory;
		private GroupBox groupBox2;
		private Button cmdClearPrjHistory;
		private Button cmdClearFileHistory;
        private Label label2;
        private Button resetDialogsButton;
        private GroupBox groupBox3;
		private CheckBox chkEnableAdvancedEditor;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

	    /// <summary>
	    /// The settings row fetched in Options_Load. Persist edits this same row before calling
	    /// SaveSettings, so it stays null until the form has loaded.
	    /// </summary>
	    private WorkflowEditorSettings.SettingsRow _options;
	    /// <summary>
	    /// Set last in Options_Load. Until then Persist returns an empty StatusInfo without saving,
	    /// because _options is still null.
	    /// </summary>
	    private bool _hasLoaded;

        public Options()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.Text         = "Advanced Workflow Designer";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
    
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Options));
            this.label1 = new System.Windows.Forms.Label();
            this.chkUnlimitedUndo = new System.Windows.Forms.CheckBox();
            this.txtUndoLevels = new RegExTextBox();
            this.cmdClearServerHistory = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.resetDialogsButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdClearFileHistory = new System.Windows.Forms.Button();
            this.cmdClearPrjHistory = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chkEnableAdvancedEditor = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chkUnlimitedUndo
            // 
            resources.ApplyResources(this.chkUnlimitedUndo, "chkUnlimitedUndo");
            this.chkUnlimitedUndo.Name = "chkUnlimitedUndo";
            this.chkUnlimitedUndo.CheckedChanged += new System.EventHandler(this.chkUnlimitedUndo_CheckedChanged);
            // 
            // txtUndoLevels
            // 
            this.txtUndoLevels.AlertText = null;
            this.txtUndoLevels.AllowInvalidText = false;
            this.txtUndoLevels.ChangeInvalidTextOnLeave = false;
            this.txtUndoLevels.DisplayAlert = false;
            resources.ApplyResources(this.txtUndoLevels, "txtUndoLevels");
            this.txtUndoLevels.Name = "txtUndoLevels";
            this.txtUndoLevels.RegularExpression = "\\d*";
            // 
            // cmdClearServerHistory
            // 
            resources.ApplyResources(this.cmdClearServerHistory, "cmdClearServerHistory");
            this.cmdClearServerHistory.Name = "cmdClearServerHistory";
            this.cmdClearServerHistory.Click += new System.EventHandler(this.cmdClearServerHistory_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.resetDialogsButton);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtUndoLevels);
            this.groupBox1.Controls.Add(this.chkUnlimitedUndo);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // resetDialogsButton
            // 
            resources.ApplyResources(this.resetDialogsButton, "resetDialogsButton");
            this.resetDialogsButton.Name = "resetDialogsButton";
            this.resetDialogsButton.Click += new System.EventHandler(this.resetDialogsButton_Click);
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.cmdClearFileHistory);
            this.groupBox2.Controls.Add(this.cmdClearPrjHistory);
            this.groupBox2.Controls.Add(this.cmdClearServerHistory);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // cmdClearFileHistory
            // 
            resources.ApplyResources(this.cmdClearFileHistory, "cmdClearFileHistory");
            this.cmdClearFileHistory.Name = "cmdClearFileHistory";
            this.cmdClearFileHistory.Click += new System.EventHandler(this.cmdClearFileHistory_Click);
            // 
            // cmdClearPrjHistory
            // 
            resources.ApplyResources(this.cmdClearPrjHistory, "cmdClearPrjHistory");
            this.cmdClearPrjHistory.Name = "cmdClearPrjHistory";
            this.cmdClearPrjHistory.Click += new System.EventHandler(this.cmdClearPrjHistory_Click);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.chkEnableAdvancedEditor);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // chkEnableAdvancedEditor
            // 
            resources.ApplyResources(this.chkEnableAdvancedEditor, "chkEnableAdvancedEditor");
            this.chkEnableAdvancedEditor.Name = "chkEnableAdvancedEditor";
            this.chkEnableAdvancedEditor.UseVisualStyleBackColor = true;
            // 
            // Options
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "Options";
            this.Load += new System.EventHandler(this.Options_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        private void chkUnlimitedUndo_CheckedChanged(object sender, EventArgs e)
        {
            txtUndoLevels.Enabled = !chkUnlimitedUndo.Checked;
            // A negative undo count means unlimited. Load writes the raw value, so the text can
            // still read "-1" when the box is unchecked. Replacing it with "1" leaves a real
            // count. Example: UndoLevels = -1 loads as checked with "-1"; unchecking gives "1".
            if(!chkUnlimitedUndo.Checked && txtUndoLevels.Text == "-1")
            {
                txtUndoLevels.Text = "1";
            }
        }

		private void Options_Load(object sender, System.EventArgs e)
		{
            _options                    = SettingsFacade.Instance.GetSettings();
            chkEnableAdvancedEditor.Checked = _options.EnableAdvancedWorkflow;
            // Checked is set before Text, so for -1 the handler runs while the text is still old
            // and does not rewrite the "-1" written next.
            chkUnlimitedUndo.Checked    = _options.UndoLevels < 0;
            txtUndoLevels.Text          = _options.UndoLevels.ToString();
            // Each history button starts enabled only when its list has at least one entry.
            cmdClearServerHistory.Enabled   = SettingsFacade.Instance.GetServerList().Length > 0;
            cmdClearFileHistory.Enabled     = SettingsFacade.Instance.GetRecentFileList().Length > 0;
            cmdClearPrjHistory.Enabled      = SettingsFacade.Instance.GetRecentProjectList().Length > 0;
		    _hasLoaded                  = true;
		}
        
		#region IPersistableControl Members
 
		public StatusInfo Persist()
		{
            StatusInfo retVal = new StatusInfo();
            if(!_hasLoaded)
                return retVal;
            if (chkUnlimitedUndo.Checked)
            {
                _options.UndoLevels = -1;
            }
            else
            {
                int undoLevels;
                // The pattern "\d*" accepts empty text, and digits can overflow Int32. For
                // example, "" or "99999999999" fails TryParse and keeps the previous UndoLevels.
                if (Int32.TryParse(txtUndoLevels.Text, out undoLevels))
                    _options.UndoLevels = undoLevels;
            }
            _options.EnableAdvancedWorkflow = chkEnableAdvancedEditor.Checked;
            // Saves even when nothing changed, and returns the empty StatusInfo.
            SettingsFacade.Instance.SaveSettings();
            return retVal;
		}

        #endregion

        private void cmdClearServerHistory_Click(object sender, EventArgs e)
        {
            SettingsFacade.Instance.ClearServerList();
            // The list is already cleared at this point. Disabling the button blocks a repeat
            // click on an empty list.
            cmdClearServerHistory.Enabled = false;
        }

        private void cmdClearPrjHistory_Click(object sender, EventArgs e)
        {
            SettingsFacade.Instance.ClearRecentProjectList();
            cmdClearPrjHistory.Enabled = false;
        }

        private void cmdClearFileHistory_Click(object sender, EventArgs e)
        {
            SettingsFacade.Instance.ClearRecentFileList();
            cmdClearFileHistory.Enabled = false;
        }

        private void resetDialogsButton_Click(object sender, EventArgs e)
        {
            SettingsFacade.Instance.ClearDialogSettings();
            resetDialogsButton.Enabled = false;
        }
    }
}
