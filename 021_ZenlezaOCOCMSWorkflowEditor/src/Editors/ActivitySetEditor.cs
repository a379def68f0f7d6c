/*
 * Edits one activity set in three tabs: general item properties, access control and static data.
 * The constructor only stores the business object and command stack; the Load event then calls
 * UpdateUI, which binds each tab's editor to the object and shares the command stack with the
 * general and access editors. UpdateUI also hands the tab control to
 * WorkflowEditor.setSelectedTab, stores later tab changes through storeSelectedTab, and sets up F1
 * help so the security topic is tied to the second tab.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;

using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.WorkflowEditor.Components;
using Zenleza.OC.OCMS.WorkflowEditor.Acl;

namespace Zenleza.OC.OCMS.WorkflowEditor.Editors
{
	/// <summary>
	/// Summary description for ActivitySetEditor.
	/// </summary>
	public class ActivitySetEditor : System.Windows.Forms.UserControl, IWorkflowItemEditor
	{
		private System.ComponentModel.Container components = null;
		private Zenleza.OC.Core.ActivitySet _actSet = null;
		private Zenleza.OC.OCMS.WorkflowEditor.Components.ItemBaseEdit itemBaseEdit1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage generalTab;
		private System.Windows.Forms.TabPage securityTab;
		private Zenleza.OC.Design.Common.LegacyFramework.CommandStack _cmdStack;
		private Zenleza.OC.OCMS.WorkflowEditor.Acl.AclPresenter aclPresenter1;
		
		private System.Windows.Forms.TabPage staticDataPage;

		private StaticDataEditor staticDataEditor1;
        private System.Windows.Forms.HelpProvider hlp = new HelpProvider();

		public ActivitySetEditor(ActivitySet actSet, Zenleza.OC.Design.Common.LegacyFramework.CommandStack cmdStack)
		{
			InitializeComponent();
			// Kept here and bound only when Load runs UpdateUI, so building the control does not
			// touch the business object.
			_actSet = actSet;
			_cmdStack = cmdStack;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ActivitySetEditor));
			this.itemBaseEdit1 = new Zenleza.OC.OCMS.WorkflowEditor.Components.ItemBaseEdit();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.generalTab = new System.Windows.Forms.TabPage();
			this.securityTab = new System.Windows.Forms.TabPage();
			this.aclPresenter1 = new Zenleza.OC.OCMS.WorkflowEditor.Acl.AclPresenter();
			this.staticDataPage = new System.Windows.Forms.TabPage();
			this.staticDataEditor1 = new Zenleza.OC.OCMS.WorkflowEditor.Editors.StaticDataEditor();
			this.tabControl1.SuspendLayout();
			this.generalTab.SuspendLayout();
			this.securityTab.SuspendLayout();
			this.staticDataPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// itemBaseEdit1
			// 
			this.itemBaseEdit1.AccessibleDescription = resources.GetString("itemBaseEdit1.AccessibleDescription");
			this.itemBaseEdit1.AccessibleName = resources.GetString("itemBaseEdit1.AccessibleName");
			this.itemBaseEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("itemBaseEdit1.Anchor")));
			this.itemBaseEdit1.AutoScroll = ((bool)(resources.GetObject("itemBaseEdit1.AutoScroll")));
			this.itemBaseEdit1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("itemBaseEdit1.AutoScrollMargin")));
			this.itemBaseEdit1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("itemBaseEdit1.AutoScrollMinSize")));
			this.itemBaseEdit1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("itemBaseEdit1.BackgroundImage")));
			this.itemBaseEdit1.CommandStack = null;
			this.itemBaseEdit1.DataSource = null;
			this.itemBaseEdit1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("itemBaseEdit1.Dock")));
			this.itemBaseEdit1.Enabled = ((bool)(resources.GetObject("itemBaseEdit1.Enabled")));
			this.itemBaseEdit1.Font = ((System.Drawing.Font)(resources.GetObject("itemBaseEdit1.Font")));
			this.itemBaseEdit1.HidePredecessorAndSuccessors = false;
			this.itemBaseEdit1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("itemBaseEdit1.ImeMode")));
			this.itemBaseEdit1.Location = ((System.Drawing.Point)(resources.GetObject("itemBaseEdit1.Location")));
			this.itemBaseEdit1.Name = "itemBaseEdit1";
			this.itemBaseEdit1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("itemBaseEdit1.RightToLeft")));
			this.itemBaseEdit1.SecurityToken = null;
			this.itemBaseEdit1.Server = null;
			this.itemBaseEdit1.Size = ((System.Drawing.Size)(resources.GetObject("itemBaseEdit1.Size")));
			this.itemBaseEdit1.TabIndex = ((int)(resources.GetObject("itemBaseEdit1.TabIndex")));
			this.itemBaseEdit1.Visible = ((bool)(resources.GetObject("itemBaseEdit1.Visible")));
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
			this.generalTab.Controls.Add(this.itemBaseEdit1);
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
			// ActivitySetEditor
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
			this.Name = "ActivitySetEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.ActivitySetEditor_Load);
			this.tabControl1.ResumeLayout(false);
			this.generalTab.ResumeLayout(false);
			this.securityTab.ResumeLayout(false);
			this.staticDataPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void setHelp()
		{
			// Index 1 is the security tab, the second page added to tabControl1; reordering the
			// pages changes which one gets this keyword.
			if (this.tabControl1.SelectedIndex == 1)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Security.htm");
			}
			else
			{
				hlp.ResetShowHelp(this);
			}
		}

		private void ActivitySetEditor_Load(object sender, System.EventArgs e)
		{
			UpdateUI(_actSet);
		}

        #region IWorkflowItemEditor Members

		void IWorkflowItemEditor.UpdateUI(object businessObject)
		{
			// The cast throws if the object is not an ItemBase.
			UpdateUI((ItemBase) businessObject);
		}

		#endregion


		public void UpdateUI(ItemBase businessObject)
		{
			itemBaseEdit1.DataSource = businessObject;
			itemBaseEdit1.CommandStack = _cmdStack;
			AclView aclView = new AclView(businessObject, _cmdStack); ;
			aclPresenter1.AclView = aclView;

			staticDataEditor1.Model = StaticDataUIModel.GetModel(businessObject);

			OCMS.WorkflowEditor.WorkflowEditor.setSelectedTab(this.tabControl1);
			// Subscribed after setSelectedTab, so any index change that call makes is not stored
			// back by the handler.
			tabControl1.SelectedIndexChanged +=new EventHandler(tabControl1_SelectedIndexChanged);

			// The help file is looked up in the application's startup folder.
			hlp.HelpNamespace = Path.Combine(Application.StartupPath, "OCMS_Online_Help.chm");
			hlp.SetHelpNavigator(this, HelpNavigator.Topic);
			setHelp();
        }

		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			OCMS.WorkflowEditor.WorkflowEditor.storeSelectedTab(this.tabControl1.SelectedIndex);
			setHelp();
		}
	
	}
}
