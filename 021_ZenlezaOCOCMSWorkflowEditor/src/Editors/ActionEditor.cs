/*
 * Hosts the editing UI for one workflow action on three tabs: general, security and static data.
 * The constructor builds the designer layout and then places two sub-editors into the general
 * tab's panels. UpdateUI binds every sub-editor to the given action and gives them the command
 * stack received at construction. It also restores the selected tab through WorkflowEditor, and
 * the help keyword follows tab changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Zenleza.OC.OCMS.WorkflowEditor.Components;
using Zenleza.OC.OCMS.WorkflowEditor.Acl;
using System.IO;

namespace Zenleza.OC.OCMS.WorkflowEditor.Editors
{
	/// <summary>
	/// Editor for a workflow action.
	/// </summary>
	public class ActionEditor : System.Windows.Forms.UserControl, IWorkflowItemEditor
	{
        private System.ComponentModel.Container components;

        private Core.Action _action;
		private ItemBaseEdit itemBaseEdit1;
		private ActionEdit actionEdit1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage generalTab;
		private System.Windows.Forms.TabPage securityTab;
		private System.Windows.Forms.Panel topPanel;
		private System.Windows.Forms.Panel panel1;
		private Zenleza.OC.Design.Common.LegacyFramework.CommandStack _cmdStack;
		private AclPresenter aclPresenter1;
		private System.Windows.Forms.TabPage staticDataPage;
		private StaticDataEditor staticDataEditor1;
		private HelpProvider hlp = new HelpProvider();

        public ActionEditor(Core.Action action, Zenleza.OC.Design.Common.LegacyFramework.CommandStack cmdStack)
		{
			// This must run first because it creates topPanel and panel1, which receive the
			// sub-editors below.
			InitializeComponent();

			_action = action;
			_cmdStack = cmdStack;

			itemBaseEdit1 = new ItemBaseEdit();
			itemBaseEdit1.Dock = DockStyle.Fill;
			topPanel.Controls.Add(itemBaseEdit1);

			actionEdit1 = new ActionEdit();
			actionEdit1.Dock = DockStyle.Fill;
			panel1.Controls.Add(actionEdit1);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ActionEditor));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.generalTab = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.topPanel = new System.Windows.Forms.Panel();
            this.securityTab = new System.Windows.Forms.TabPage();
            this.aclPresenter1 = new Zenleza.OC.OCMS.WorkflowEditor.Acl.AclPresenter();
            this.staticDataPage = new System.Windows.Forms.TabPage();
            this.staticDataEditor1 = new StaticDataEditor();
            this.tabControl1.SuspendLayout();
            this.generalTab.SuspendLayout();
            this.securityTab.SuspendLayout();
            this.staticDataPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.AccessibleDescription = resources.GetString("tabControl1.AccessibleDescription");
            this.tabControl1.AccessibleName = resources.GetString("tabControl1.AccessibleName");
            this.tabControl1.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabControl1.Alignment")));
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControl1.Anchor")));
            this.tabControl1.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabControl1.Appearance")));
            this.tabControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControl1.BackgroundImage")));
            this.tabControl1.Controls.Add(this.generalTab);
            this.tabControl1.Controls.Add(this.securityTab);
            this.tabControl1.Controls.Add(this.staticDataPage);
            this.tabControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControl1.Dock")));
            this.tabControl1.Enabled = ((bool)(resources.GetObject("tabControl1.Enabled")));
            this.tabControl1.Font = ((System.Drawing.Font)(resources.GetObject("tabControl1.Font")));
            this.tabControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControl1.ImeMode")));
            this.tabControl1.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabControl1.ItemSize")));
            this.tabControl1.Location = ((System.Drawing.Point)(resources.GetObject("tabControl1.Location")));
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = ((System.Drawing.Point)(resources.GetObject("tabControl1.Padding")));
            this.tabControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControl1.RightToLeft")));
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowToolTips = ((bool)(resources.GetObject("tabControl1.ShowToolTips")));
            this.tabControl1.Size = ((System.Drawing.Size)(resources.GetObject("tabControl1.Size")));
            this.tabControl1.TabIndex = ((int)(resources.GetObject("tabControl1.TabIndex")));
            this.tabControl1.Text = resources.GetString("tabControl1.Text");
            this.tabControl1.Visible = ((bool)(resources.GetObject("tabControl1.Visible")));
            // 
            // generalTab
            // 
            this.generalTab.AccessibleDescription = resources.GetString("generalTab.AccessibleDescription");
            this.generalTab.AccessibleName = resources.GetString("generalTab.AccessibleName");
            this.generalTab.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("generalTab.Anchor")));
            this.generalTab.AutoScroll = ((bool)(resources.GetObject("generalTab.AutoScroll")));
            this.generalTab.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("generalTab.AutoScrollMargin")));
            this.generalTab.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("generalTab.AutoScrollMinSize")));
            this.generalTab.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("generalTab.BackgroundImage")));
            this.generalTab.Controls.Add(this.panel1);
            this.generalTab.Controls.Add(this.topPanel);
            this.generalTab.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("generalTab.Dock")));
            this.generalTab.Enabled = ((bool)(resources.GetObject("generalTab.Enabled")));
            this.generalTab.Font = ((System.Drawing.Font)(resources.GetObject("generalTab.Font")));
            this.generalTab.ImageIndex = ((int)(resources.GetObject("generalTab.ImageIndex")));
            this.generalTab.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("generalTab.ImeMode")));
            this.generalTab.Location = ((System.Drawing.Point)(resources.GetObject("generalTab.Location")));
            this.generalTab.Name = "generalTab";
            this.generalTab.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("generalTab.RightToLeft")));
            this.generalTab.Size = ((System.Drawing.Size)(resources.GetObject("generalTab.Size")));
            this.generalTab.TabIndex = ((int)(resources.GetObject("generalTab.TabIndex")));
            this.generalTab.Text = resources.GetString("generalTab.Text");
            this.generalTab.ToolTipText = resources.GetString("generalTab.ToolTipText");
            this.generalTab.Visible = ((bool)(resources.GetObject("generalTab.Visible")));
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = resources.GetString("panel1.AccessibleDescription");
            this.panel1.AccessibleName = resources.GetString("panel1.AccessibleName");
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel1.Anchor")));
            this.panel1.AutoScroll = ((bool)(resources.GetObject("panel1.AutoScroll")));
            this.panel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMargin")));
            this.panel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMinSize")));
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel1.Dock")));
            this.panel1.Enabled = ((bool)(resources.GetObject("panel1.Enabled")));
            this.panel1.Font = ((System.Drawing.Font)(resources.GetObject("panel1.Font")));
            this.panel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel1.ImeMode")));
            this.panel1.Location = ((System.Drawing.Point)(resources.GetObject("panel1.Location")));
            this.panel1.Name = "panel1";
            this.panel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel1.RightToLeft")));
            this.panel1.Size = ((System.Drawing.Size)(resources.GetObject("panel1.Size")));
            this.panel1.TabIndex = ((int)(resources.GetObject("panel1.TabIndex")));
            this.panel1.Text = resources.GetString("panel1.Text");
            this.panel1.Visible = ((bool)(resources.GetObject("panel1.Visible")));
            // 
            // topPanel
            // 
            this.topPanel.AccessibleDescription = resources.GetString("topPanel.AccessibleDescription");
            this.topPanel.AccessibleName = resources.GetString("topPanel.AccessibleName");
            this.topPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("topPanel.Anchor")));
            this.topPanel.AutoScroll = ((bool)(resources.GetObject("topPanel.AutoScroll")));
            this.topPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("topPanel.AutoScrollMargin")));
            this.topPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("topPanel.AutoScrollMinSize")));
            this.topPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("topPanel.BackgroundImage")));
            this.topPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("topPanel.Dock")));
            this.topPanel.Enabled = ((bool)(resources.GetObject("topPanel.Enabled")));
            this.topPanel.Font = ((System.Drawing.Font)(resources.GetObject("topPanel.Font")));
            this.topPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("topPanel.ImeMode")));
            this.topPanel.Location = ((System.Drawing.Point)(resources.GetObject("topPanel.Location")));
            this.topPanel.Name = "topPanel";
            this.topPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("topPanel.RightToLeft")));
            this.topPanel.Size = ((System.Drawing.Size)(resources.GetObject("topPanel.Size")));
            this.topPanel.TabIndex = ((int)(resources.GetObject("topPanel.TabIndex")));
            this.topPanel.Text = resources.GetString("topPanel.Text");
            this.topPanel.Visible = ((bool)(resources.GetObject("topPanel.Visible")));
            // 
            // securityTab
            // 
            this.securityTab.AccessibleDescription = resources.GetString("securityTab.AccessibleDescription");
            this.securityTab.AccessibleName = resources.GetString("securityTab.AccessibleName");
            this.securityTab.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("securityTab.Anchor")));
            this.securityTab.AutoScroll = ((bool)(resources.GetObject("securityTab.AutoScroll")));
            this.securityTab.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("securityTab.AutoScrollMargin")));
            this.securityTab.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("securityTab.AutoScrollMinSize")));
            this.securityTab.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("securityTab.BackgroundImage")));
            this.securityTab.Controls.Add(this.aclPresenter1);
            this.securityTab.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("securityTab.Dock")));
            this.securityTab.Enabled = ((bool)(resources.GetObject("securityTab.Enabled")));
            this.securityTab.Font = ((System.Drawing.Font)(resources.GetObject("securityTab.Font")));
            this.securityTab.ImageIndex = ((int)(resources.GetObject("securityTab.ImageIndex")));
            this.securityTab.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("securityTab.ImeMode")));
            this.securityTab.Location = ((System.Drawing.Point)(resources.GetObject("securityTab.Location")));
            this.securityTab.Name = "securityTab";
            this.securityTab.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("securityTab.RightToLeft")));
            this.securityTab.Size = ((System.Drawing.Size)(resources.GetObject("securityTab.Size")));
            this.securityTab.TabIndex = ((int)(resources.GetObject("securityTab.TabIndex")));
            this.securityTab.Text = resources.GetString("securityTab.Text");
            this.securityTab.ToolTipText = resources.GetString("securityTab.ToolTipText");
            this.securityTab.Visible = ((bool)(resources.GetObject("securityTab.Visible")));
            // 
            // aclPresenter1
            // 
            this.aclPresenter1.AccessibleDescription = resources.GetString("aclPresenter1.AccessibleDescription");
            this.aclPresenter1.AccessibleName = resources.GetString("aclPresenter1.AccessibleName");
            this.aclPresenter1.AclView = null;
            this.aclPresenter1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("aclPresenter1.Anchor")));
            this.aclPresenter1.AutoScroll = ((bool)(resources.GetObject("aclPresenter1.AutoScroll")));
            this.aclPresenter1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("aclPresenter1.AutoScrollMargin")));
            this.aclPresenter1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("aclPresenter1.AutoScrollMinSize")));
            this.aclPresenter1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("aclPresenter1.BackgroundImage")));
            this.aclPresenter1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("aclPresenter1.Dock")));
            this.aclPresenter1.Enabled = ((bool)(resources.GetObject("aclPresenter1.Enabled")));
            this.aclPresenter1.Font = ((System.Drawing.Font)(resources.GetObject("aclPresenter1.Font")));
            this.aclPresenter1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("aclPresenter1.ImeMode")));
            this.aclPresenter1.Location = ((System.Drawing.Point)(resources.GetObject("aclPresenter1.Location")));
            this.aclPresenter1.Name = "aclPresenter1";
            this.aclPresenter1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("aclPresenter1.RightToLeft")));
            this.aclPresenter1.Size = ((System.Drawing.Size)(resources.GetObject("aclPresenter1.Size")));
            this.aclPresenter1.TabIndex = ((int)(resources.GetObject("aclPresenter1.TabIndex")));
            this.aclPresenter1.Visible = ((bool)(resources.GetObject("aclPresenter1.Visible")));
            // 
            // staticDataPage
            // 
            this.staticDataPage.AccessibleDescription = resources.GetString("staticDataPage.AccessibleDescription");
            this.staticDataPage.AccessibleName = resources.GetString("staticDataPage.AccessibleName");
            this.staticDataPage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("staticDataPage.Anchor")));
            this.staticDataPage.AutoScroll = ((bool)(resources.GetObject("staticDataPage.AutoScroll")));
            this.staticDataPage.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("staticDataPage.AutoScrollMargin")));
            this.staticDataPage.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("staticDataPage.AutoScrollMinSize")));
            this.staticDataPage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("staticDataPage.BackgroundImage")));
            this.staticDataPage.Controls.Add(this.staticDataEditor1);
            this.staticDataPage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("staticDataPage.Dock")));
            this.staticDataPage.Enabled = ((bool)(resources.GetObject("staticDataPage.Enabled")));
            this.staticDataPage.Font = ((System.Drawing.Font)(resources.GetObject("staticDataPage.Font")));
            this.staticDataPage.ImageIndex = ((int)(resources.GetObject("staticDataPage.ImageIndex")));
            this.staticDataPage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("staticDataPage.ImeMode")));
            this.staticDataPage.Location = ((System.Drawing.Point)(resources.GetObject("staticDataPage.Location")));
            this.staticDataPage.Name = "staticDataPage";
            this.staticDataPage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("staticDataPage.RightToLeft")));
            this.staticDataPage.Size = ((System.Drawing.Size)(resources.GetObject("staticDataPage.Size")));
            this.staticDataPage.TabIndex = ((int)(resources.GetObject("staticDataPage.TabIndex")));
            this.staticDataPage.Text = resources.GetString("staticDataPage.Text");
            this.staticDataPage.ToolTipText = resources.GetString("staticDataPage.ToolTipText");
            this.staticDataPage.Visible = ((bool)(resources.GetObject("staticDataPage.Visible")));
            // 
            // staticDataEditor1
            // 
            this.staticDataEditor1.AccessibleDescription = resources.GetString("staticDataEditor1.AccessibleDescription");
            this.staticDataEditor1.AccessibleName = resources.GetString("staticDataEditor1.AccessibleName");
            this.staticDataEditor1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("staticDataEditor1.Anchor")));
            this.staticDataEditor1.AutoScroll = ((bool)(resources.GetObject("staticDataEditor1.AutoScroll")));
            this.staticDataEditor1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("staticDataEditor1.AutoScrollMargin")));
            this.staticDataEditor1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("staticDataEditor1.AutoScrollMinSize")));
            this.staticDataEditor1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("staticDataEditor1.BackgroundImage")));
            this.staticDataEditor1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("staticDataEditor1.Dock")));
            this.staticDataEditor1.Enabled = ((bool)(resources.GetObject("staticDataEditor1.Enabled")));
            this.staticDataEditor1.Font = ((System.Drawing.Font)(resources.GetObject("staticDataEditor1.Font")));
            this.staticDataEditor1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("staticDataEditor1.ImeMode")));
            this.staticDataEditor1.Location = ((System.Drawing.Point)(resources.GetObject("staticDataEditor1.Location")));
            this.staticDataEditor1.Model = null;
            this.staticDataEditor1.Name = "staticDataEditor1";
            this.staticDataEditor1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("staticDataEditor1.RightToLeft")));
            this.staticDataEditor1.Size = ((System.Drawing.Size)(resources.GetObject("staticDataEditor1.Size")));
            this.staticDataEditor1.TabIndex = ((int)(resources.GetObject("staticDataEditor1.TabIndex")));
            this.staticDataEditor1.Visible = ((bool)(resources.GetObject("staticDataEditor1.Visible")));
            // 
            // ActionEditor
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.tabControl1);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ActionEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.tabControl1.ResumeLayout(false);
            this.generalTab.ResumeLayout(false);
            this.securityTab.ResumeLayout(false);
            this.staticDataPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region "private methods"
		private void setHelp()
		{
			// Index 1 is securityTab, the second page added to tabControl1. Any other tab clears
			// this control's help settings.
			if (tabControl1.SelectedIndex == 1)
				hlp.SetHelpKeyword(this, @"Workflow_editor/Security.htm");
			else 
				hlp.ResetShowHelp(this);  
		}
		
		#endregion
		#region IWorkflowItemEditor Members

		public void UpdateUI(Core.Action action)
		{
			itemBaseEdit1.DataSource = action;
			itemBaseEdit1.HidePredecessorAndSuccessors = true;
			itemBaseEdit1.CommandStack = this._cmdStack;
			actionEdit1.DataSource = action;
			actionEdit1.CommandStack = _cmdStack;
			AclView aclView = new AclView(action, _cmdStack);
			aclPresenter1.AclView = aclView;
			this.staticDataEditor1.Model = StaticDataUIModel.GetModel(action);



            // This restores the tab before the handler below is attached, so restoring does not
            // call storeSelectedTab.
            OCMS.WorkflowEditor.WorkflowEditor.setSelectedTab(tabControl1); 

			this.tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);
			// The help file is resolved relative to the executable's startup folder.
			hlp.HelpNamespace = Path.Combine(Application.StartupPath, "OCMS_Online_Help.chm");
			hlp.SetHelpNavigator(this, HelpNavigator.Topic);
			setHelp(); 
		}

		void IWorkflowItemEditor.UpdateUI(object businessObject)
		{
			// The cast throws InvalidCastException when the object is not a Core.Action.
			UpdateUI((Core.Action)businessObject);
		}

		#endregion
            
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The new index is recorded with WorkflowEditor before the help keyword is refreshed
			// for the selected tab.
			OCMS.WorkflowEditor.WorkflowEditor.storeSelectedTab(tabControl1.SelectedIndex);
			setHelp(); 
		}


    }
}
