/*
 * Dialog that hosts a purpose overview control for a project and its command stack. The
 * constructor only stores the two values, and the Load handler hands them to the control just
 * before the form is shown. Save asks the control to write its changes into the project and then
 * closes the form. Cancel closes it with DialogResult.Cancel, and the Escape key does the same.
 */
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.WorkflowEditor.Components;

namespace Zenleza.OC.OCMS.WorkflowEditor.Editors
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Zenleza.OC.OCMS.Localization;
	using Zenleza.OC.OCMS.WorkflowEditor.Util;
	using Zenleza.OC.Design.Common.LegacyFramework;
	
	public class PurposesOverview : System.Windows.Forms.Form
	{
        private Project _prj;
        private CommandStack _cmdStack;

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel _buttonsPanel;
		private System.Windows.Forms.Button _saveButton;
		private System.Windows.Forms.Button _cancelButton;
		private Zenleza.OC.OCMS.WorkflowEditor.Components.PurposeOverview purposeOverview1;

        #region Dispose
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
        #endregion

        #region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PurposesOverview));
			this._buttonsPanel = new System.Windows.Forms.Panel();
			this._cancelButton = new System.Windows.Forms.Button();
			this._saveButton = new System.Windows.Forms.Button();
			this.purposeOverview1 = new Zenleza.OC.OCMS.WorkflowEditor.Components.PurposeOverview();
			this._buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _buttonsPanel
			// 
			this._buttonsPanel.AccessibleDescription = resources.GetString("_buttonsPanel.AccessibleDescription");
			this._buttonsPanel.AccessibleName = resources.GetString("_buttonsPanel.AccessibleName");
			this._buttonsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_buttonsPanel.Anchor")));
			this._buttonsPanel.AutoScroll = ((bool)(resources.GetObject("_buttonsPanel.AutoScroll")));
			this._buttonsPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_buttonsPanel.AutoScrollMargin")));
			this._buttonsPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_buttonsPanel.AutoScrollMinSize")));
			this._buttonsPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_buttonsPanel.BackgroundImage")));
			this._buttonsPanel.Controls.Add(this._cancelButton);
			this._buttonsPanel.Controls.Add(this._saveButton);
			this._buttonsPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_buttonsPanel.Dock")));
			this._buttonsPanel.Enabled = ((bool)(resources.GetObject("_buttonsPanel.Enabled")));
			this._buttonsPanel.Font = ((System.Drawing.Font)(resources.GetObject("_buttonsPanel.Font")));
			this._buttonsPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_buttonsPanel.ImeMode")));
			this._buttonsPanel.Location = ((System.Drawing.Point)(resources.GetObject("_buttonsPanel.Location")));
			this._buttonsPanel.Name = "_buttonsPanel";
			this._buttonsPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_buttonsPanel.RightToLeft")));
			this._buttonsPanel.Size = ((System.Drawing.Size)(resources.GetObject("_buttonsPanel.Size")));
			this._buttonsPanel.TabIndex = ((int)(resources.GetObject("_buttonsPanel.TabIndex")));
			this._buttonsPanel.Text = resources.GetString("_buttonsPanel.Text");
			this._buttonsPanel.Visible = ((bool)(resources.GetObject("_buttonsPanel.Visible")));
			// 
			// _cancelButton
			// 
			this._cancelButton.AccessibleDescription = resources.GetString("_cancelButton.AccessibleDescription");
			this._cancelButton.AccessibleName = resources.GetString("_cancelButton.AccessibleName");
			this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_cancelButton.Anchor")));
			this._cancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_cancelButton.BackgroundImage")));
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_cancelButton.Dock")));
			this._cancelButton.Enabled = ((bool)(resources.GetObject("_cancelButton.Enabled")));
			this._cancelButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_cancelButton.FlatStyle")));
			this._cancelButton.Font = ((System.Drawing.Font)(resources.GetObject("_cancelButton.Font")));
			this._cancelButton.Image = ((System.Drawing.Image)(resources.GetObject("_cancelButton.Image")));
			this._cancelButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_cancelButton.ImageAlign")));
			this._cancelButton.ImageIndex = ((int)(resources.GetObject("_cancelButton.ImageIndex")));
			this._cancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_cancelButton.ImeMode")));
			this._cancelButton.Location = ((System.Drawing.Point)(resources.GetObject("_cancelButton.Location")));
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_cancelButton.RightToLeft")));
			this._cancelButton.Size = ((System.Drawing.Size)(resources.GetObject("_cancelButton.Size")));
			this._cancelButton.TabIndex = ((int)(resources.GetObject("_cancelButton.TabIndex")));
			this._cancelButton.Text = resources.GetString("_cancelButton.Text");
			this._cancelButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_cancelButton.TextAlign")));
			this._cancelButton.Visible = ((bool)(resources.GetObject("_cancelButton.Visible")));
			// 
			// _saveButton
			// 
			this._saveButton.AccessibleDescription = resources.GetString("_saveButton.AccessibleDescription");
			this._saveButton.AccessibleName = resources.GetString("_saveButton.AccessibleName");
			this._saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_saveButton.Anchor")));
			this._saveButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_saveButton.BackgroundImage")));
			this._saveButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_saveButton.Dock")));
			this._saveButton.Enabled = ((bool)(resources.GetObject("_saveButton.Enabled")));
			this._saveButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_saveButton.FlatStyle")));
			this._saveButton.Font = ((System.Drawing.Font)(resources.GetObject("_saveButton.Font")));
			this._saveButton.Image = ((System.Drawing.Image)(resources.GetObject("_saveButton.Image")));
			this._saveButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_saveButton.ImageAlign")));
			this._saveButton.ImageIndex = ((int)(resources.GetObject("_saveButton.ImageIndex")));
			this._saveButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_saveButton.ImeMode")));
			this._saveButton.Location = ((System.Drawing.Point)(resources.GetObject("_saveButton.Location")));
			this._saveButton.Name = "_saveButton";
			this._saveButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_saveButton.RightToLeft")));
			this._saveButton.Size = ((System.Drawing.Size)(resources.GetObject("_saveButton.Size")));
			this._saveButton.TabIndex = ((int)(resources.GetObject("_saveButton.TabIndex")));
			this._saveButton.Text = resources.GetString("_saveButton.Text");
			this._saveButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_saveButton.TextAlign")));
			this._saveButton.Visible = ((bool)(resources.GetObject("_saveButton.Visible")));
			this._saveButton.Click += new System.EventHandler(this._saveButton_Click);
			// 
			// purposeOverview1
			// 
			this.purposeOverview1.AccessibleDescription = resources.GetString("purposeOverview1.AccessibleDescription");
			this.purposeOverview1.AccessibleName = resources.GetString("purposeOverview1.AccessibleName");
			this.purposeOverview1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("purposeOverview1.Anchor")));
			this.purposeOverview1.AutoScroll = ((bool)(resources.GetObject("purposeOverview1.AutoScroll")));
			this.purposeOverview1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("purposeOverview1.AutoScrollMargin")));
			this.purposeOverview1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("purposeOverview1.AutoScrollMinSize")));
			this.purposeOverview1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("purposeOverview1.BackgroundImage")));
			this.purposeOverview1.CommandStack = null;
			this.purposeOverview1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("purposeOverview1.Dock")));
			this.purposeOverview1.DockPadding.All = 6;
			this.purposeOverview1.Enabled = ((bool)(resources.GetObject("purposeOverview1.Enabled")));
			this.purposeOverview1.Font = ((System.Drawing.Font)(resources.GetObject("purposeOverview1.Font")));
			this.purposeOverview1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("purposeOverview1.ImeMode")));
			this.purposeOverview1.Location = ((System.Drawing.Point)(resources.GetObject("purposeOverview1.Location")));
			this.purposeOverview1.Name = "purposeOverview1";
			this.purposeOverview1.Project = null;
			this.purposeOverview1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("purposeOverview1.RightToLeft")));
			this.purposeOverview1.Size = ((System.Drawing.Size)(resources.GetObject("purposeOverview1.Size")));
			this.purposeOverview1.TabIndex = ((int)(resources.GetObject("purposeOverview1.TabIndex")));
			this.purposeOverview1.Visible = ((bool)(resources.GetObject("purposeOverview1.Visible")));
			// 
			// PurposesOverview
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this._cancelButton;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.purposeOverview1);
			this.Controls.Add(this._buttonsPanel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "PurposesOverview";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.PurposesOverview_Load);
			this._buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        private HelpProvider hlp = new HelpProvider();
		#endregion
		
        /// <summary>
        /// InitializeComponent leaves the control's Project and CommandStack null, and they stay
        /// null until Load copies these two values in.
        /// </summary>
        public PurposesOverview(Project prj, CommandStack cmdStack)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            _prj = prj;
            _cmdStack = cmdStack;
		}

        private void PurposesOverview_Load(object sender, EventArgs e)
        {
            // The icon from the form's resources is kept when the purpose icon is not among the
            // embedded icons.
            Icon icon = IconFactory.Instance.GetIcon(IconFactory.Icon_Purpose);
            if ( icon != null )
                Icon = icon;

            purposeOverview1.Project = _prj;
            purposeOverview1.CommandStack = _cmdStack;

            // help setup
            hlp.HelpNamespace = System.IO.Path.Combine(Application.StartupPath, "OCMS_Online_Help.chm");
            // F1 on this form opens the given topic in the help file next to the executable.
            hlp.SetHelpNavigator(this, HelpNavigator.Topic);
            hlp.SetHelpKeyword(this, "Workflow_editor/Purposes_Overview.htm");		
        }

        private void _saveButton_Click(object sender, EventArgs e)
        {
            try
            {
                Zenleza.OC.OCMS.WorkflowEditor.Util.Cursors.SetCursor(System.Windows.Forms.Cursors.WaitCursor);

                // If UpdateProject throws, Close is skipped and the form stays open, but the
                // finally block still restores the default cursor.
                purposeOverview1.UpdateProject();

                Close();
            }
            finally
            {
                Zenleza.OC.OCMS.WorkflowEditor.Util.Cursors.SetCursor(System.Windows.Forms.Cursors.Default);
            }
        }
	}
}
