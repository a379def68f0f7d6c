/*
 * Shows a workflow activity in three tabs: general properties, access control and static data. The
 * constructor only keeps the activity and command stack, and binding happens when the control
 * loads, through UpdateUI. Every tab's editor works on the same command stack. The selected tab is
 * read from and written back to state kept by WorkflowEditor, and F1 help opens a topic only while
 * the security tab is selected.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using IM = Zenleza.OC.OCMS.WorkflowEditor.Components;
using Zenleza.OC.OCMS.WorkflowEditor.Acl;
using Zenleza.OC.OCMS.WorkflowEditor.Components;
using System.IO;

namespace Zenleza.OC.OCMS.WorkflowEditor.Editors
{
	/// <summary>
	/// Summary description for ActivityEditor.
	/// </summary>
	public class ActivityEditor : UserControl, IWorkflowItemEditor
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Zenleza.OC.Core.Activity _act = null;

		/// <summary>
		/// The security tab is index 1; on any other tab the help settings for this control are
		/// reset.
		/// </summary>
		private void setHelp()
		{
			if (this.tabControl1.SelectedIndex == 1)
				hlp.SetHelpKeyword(this, "Workflow_editor/Security.htm");
			else
				hlp.ResetShowHelp(this);
		}

		private Zenleza.OC.OCMS.WorkflowEditor.Components.ItemBaseEdit itemBaseEdit1;

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage generalTab;
		private System.Windows.Forms.TabPage securityTab;
		private Zenleza.OC.Design.Common.LegacyFramework.CommandStack _cmdStack;
		private Zenleza.OC.OCMS.WorkflowEditor.Acl.AclPresenter aclPresenter1;
		private System.Windows.Forms.TabPage staticDataPage;
		private HelpProvider hlp = new HelpProvider();
		private StaticDataEditor staticDataEditor1;

		public ActivityEditor(Zenleza.OC.Core.Activity act, Zenleza.OC.Design.Common.LegacyFramework.CommandStack cmdStack)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Nothing is bound here; the Load handler passes this activity to UpdateUI.
			this._act = act;
			_cmdStack = cmdStack;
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityEditor));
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
            resources.ApplyResources(this.itemBaseEdit1, "itemBaseEdit1");
            this.itemBaseEdit1.CommandStack = null;
            this.itemBaseEdit1.DataSource = null;
            this.itemBaseEdit1.HidePredecessorAndSuccessors = false;
            this.itemBaseEdit1.Name = "itemBaseEdit1";
            this.itemBaseEdit1.SecurityToken = null;
            this.itemBaseEdit1.Server = null;
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.generalTab);
            this.tabControl1.Controls.Add(this.securityTab);
            this.tabControl1.Controls.Add(this.staticDataPage);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // generalTab
            // 
            this.generalTab.Controls.Add(this.itemBaseEdit1);
            resources.ApplyResources(this.generalTab, "generalTab");
            this.generalTab.Name = "generalTab";
            // 
            // securityTab
            // 
            this.securityTab.Controls.Add(this.aclPresenter1);
            resources.ApplyResources(this.securityTab, "securityTab");
            this.securityTab.Name = "securityTab";
            // 
            // aclPresenter1
            // 
            resources.ApplyResources(this.aclPresenter1, "aclPresenter1");
            this.aclPresenter1.AclView = null;
            this.aclPresenter1.Name = "aclPresenter1";
            // 
            // staticDataPage
            // 
            this.staticDataPage.Controls.Add(this.staticDataEditor1);
            resources.ApplyResources(this.staticDataPage, "staticDataPage");
            this.staticDataPage.Name = "staticDataPage";
            // 
            // staticDataEditor1
            // 
            resources.ApplyResources(this.staticDataEditor1, "staticDataEditor1");
            this.staticDataEditor1.Model = null;
            this.staticDataEditor1.Name = "staticDataEditor1";
            // 
            // ActivityEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tabControl1);
            this.Name = "ActivityEditor";
            this.Load += new System.EventHandler(this.ActivityEditor_Load);
            this.tabControl1.ResumeLayout(false);
            this.generalTab.ResumeLayout(false);
            this.securityTab.ResumeLayout(false);
            this.staticDataPage.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        private void ActivityEditor_Load(object sender, System.EventArgs e)
        {
            UpdateUI(this._act);
        }

        /// <summary>
        /// The tab saved in WorkflowEditor is restored before the SelectedIndexChanged handler is
        /// attached, so restoring it does not write the same index back.
        /// </summary>
        public void UpdateUI(Zenleza.OC.Core.ItemBase businessObject)
        {
            this.itemBaseEdit1.DataSource = businessObject;
            this.itemBaseEdit1.CommandStack = this._cmdStack;

            AclView view = new AclView(businessObject, _cmdStack);
            aclPresenter1.AclView = view;

            // The Static data grid
            staticDataEditor1.Model = StaticDataUIModel.GetModel(businessObject);

            // Keep the same tab selected
            OCMS.WorkflowEditor.WorkflowEditor.setSelectedTab(tabControl1);
            // Store it
            tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);

            // Application.StartupPath is the folder of the running executable, so the help file
            // must sit beside it.
            hlp.HelpNamespace = Path.Combine(System.Windows.Forms.Application.StartupPath, 
                                             "OCMS_Online_Help.chm");


            // With Topic navigation, the keyword set in setHelp is opened as a page inside the
            // help file.
            hlp.SetHelpNavigator(this, HelpNavigator.Topic);
            setHelp();

        }

        #region IWorkflowEditor Members

        void IWorkflowItemEditor.UpdateUI(object businessObject)
        {
            // An object that is not an ItemBase makes this cast throw InvalidCastException.
            UpdateUI((Zenleza.OC.Core.ItemBase)businessObject);
        }

        #endregion




        private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Saves the new index so the next setSelectedTab call selects the same tab.
            OCMS.WorkflowEditor.WorkflowEditor.storeSelectedTab(this.tabControl1.SelectedIndex);
            setHelp();
        }
    }
}
