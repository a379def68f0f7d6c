/*
 * A WinForms user control that edits one Project: its name, description, public flag, default
 * purposes, script references and auto-close setting, plus tabs for security, static data and
 * custom properties. Edits made in the controls become command objects run on the shared
 * CommandStack. The project's OnChange event sends control back to displayData, which redraws the
 * fields. Two flags keep this loop from feeding itself: _disableEvents mutes the control handlers
 * while displayData fills the controls, and _isChanging mutes redrawing while this editor's own
 * command runs. CustomProperties must be set before Load, because Load builds the custom
 * properties editor from it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using Zenleza.OC.OCMS.WorkflowEditor.Acl;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.OCMS.WorkflowEditor.Components;
using Zenleza.OC.OCMS.WorkflowEditor.Util;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.LegacyFramework;


using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Editors
{
	public class ProjectEditor : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Read once per type from the localized resources; it is shown beside the name box
		/// whenever the text fails the name regular expression.
		/// </summary>
		private static string invalidNameMsg =
            Localization.ResourceFacade.Instance.GetMessage("msg_invalid_entity_name");

		/// <summary>
		/// Points this control at a topic in the compiled help file. The keyword changes with the
		/// selected tab in setHelp.
		/// </summary>
		private HelpProvider hlp = new HelpProvider();

		#region Private Members
		private Project _project = null;
		private CommandStack _cmdStack = null;
		/// <summary>
		/// True only while changeName, changeDescription or changeIsPublic run, so the OnChange
		/// raised by their own command does not redraw the fields.
		/// </summary>
		private bool _isChanging = false;
		/// <summary>
		/// True only while displayData writes into the controls, so those writes are not turned
		/// back into commands.
		/// </summary>
		private bool _disableEvents = false;
		#endregion

		#region Controls
		private System.Windows.Forms.TabControl tabPages;
		private System.Windows.Forms.TabPage pgData;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox scriptRefBox;
		private System.Windows.Forms.ListBox lstDefaultPurposes;
		private System.Windows.Forms.Label lblDefaultPurposes;
		private System.Windows.Forms.CheckBox chkIsPublic;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.TabPage securityTab;
		private System.Windows.Forms.TabPage pgCustomProperties;
		/// <summary>
		/// Supplied through CustomProperties and handed to PrjCustPropEdit in addControls.
		/// </summary>
		private ProjectCustomPropertiesWrapper _customProperties;
		private System.Windows.Forms.Label lblName;
		private Design.Common.LegacyFramework.RegExTextBox txtName;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.CheckBox attemptAutoClose;
		private Zenleza.OC.OCMS.WorkflowEditor.Acl.AclPresenter aclPresenter1;
		private StaticDataEditor staticDataEditor1;
		private System.Windows.Forms.TabPage staticDataPage;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.ComponentModel.IContainer components;
		#endregion


		#region Constructor(s)
		public ProjectEditor(Project prj, CommandStack cmdStack)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			//
			_cmdStack = cmdStack;
			_project = prj;
			// This runs after InitializeComponent, so it overrides the false the designer code
			// sets. Nothing is displayed until Load.
			txtName.ChangeInvalidTextOnLeave = true;
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
                
                // Unhooks from the project's OnChange and the editor form's Saving, so those
                // objects no longer call into the disposed control.
                RemoveEventHandlers();
			}
			base.Dispose( disposing );
		}
		#endregion


        #region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectEditor));
			this.tabPages = new System.Windows.Forms.TabControl();
			this.pgData = new System.Windows.Forms.TabPage();
			this.attemptAutoClose = new System.Windows.Forms.CheckBox();
			this.txtName = new Design.Common.LegacyFramework.RegExTextBox();
			this.scriptRefBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lstDefaultPurposes = new System.Windows.Forms.ListBox();
			this.lblDefaultPurposes = new System.Windows.Forms.Label();
			this.chkIsPublic = new System.Windows.Forms.CheckBox();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.securityTab = new System.Windows.Forms.TabPage();
			this.aclPresenter1 = new Zenleza.OC.OCMS.WorkflowEditor.Acl.AclPresenter();
			this.staticDataPage = new System.Windows.Forms.TabPage();
			this.staticDataEditor1 = new Zenleza.OC.OCMS.WorkflowEditor.Editors.StaticDataEditor();
			this.pgCustomProperties = new System.Windows.Forms.TabPage();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.tabPages.SuspendLayout();
			this.pgData.SuspendLayout();
			this.securityTab.SuspendLayout();
			this.staticDataPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// tabPages
			// 
			this.tabPages.Controls.Add(this.pgData);
			this.tabPages.Controls.Add(this.securityTab);
			this.tabPages.Controls.Add(this.staticDataPage);
			this.tabPages.Controls.Add(this.pgCustomProperties);
			resources.ApplyResources(this.tabPages, "tabPages");
			this.tabPages.Name = "tabPages";
			this.tabPages.SelectedIndex = 0;
			// 
			// pgData
			// 
			resources.ApplyResources(this.pgData, "pgData");
			this.pgData.Controls.Add(this.attemptAutoClose);
			this.pgData.Controls.Add(this.txtName);
			this.pgData.Controls.Add(this.scriptRefBox);
			this.pgData.Controls.Add(this.label1);
			this.pgData.Controls.Add(this.lstDefaultPurposes);
			this.pgData.Controls.Add(this.lblDefaultPurposes);
			this.pgData.Controls.Add(this.chkIsPublic);
			this.pgData.Controls.Add(this.txtDescription);
			this.pgData.Controls.Add(this.lblDescription);
			this.pgData.Controls.Add(this.lblName);
			this.pgData.Name = "pgData";
			// 
			// attemptAutoClose
			// 
			this.attemptAutoClose.Checked = true;
			this.attemptAutoClose.CheckState = System.Windows.Forms.CheckState.Indeterminate;
			resources.ApplyResources(this.attemptAutoClose, "attemptAutoClose");
			this.attemptAutoClose.Name = "attemptAutoClose";
			this.attemptAutoClose.ThreeState = true;
			this.toolTip1.SetToolTip(this.attemptAutoClose, resources.GetString("attemptAutoClose.ToolTip"));
			this.attemptAutoClose.CheckStateChanged += new System.EventHandler(this.attemptAutoClose_CheckStateChanged);
			// 
			// txtName
			// 
			this.txtName.AlertText = "";
			this.txtName.AllowInvalidText = true;
			resources.ApplyResources(this.txtName, "txtName");
			this.txtName.ChangeInvalidTextOnLeave = false;
			this.txtName.DisplayAlert = false;
			this.errorProvider1.SetIconPadding(this.txtName, ((int)(resources.GetObject("txtName.IconPadding"))));
			this.txtName.Name = "txtName";
			this.txtName.RegularExpression = null;
			this.toolTip1.SetToolTip(this.txtName, resources.GetString("txtName.ToolTip"));
			this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.txtName_Validating);
			this.txtName.Validated += new System.EventHandler(this.txtName_Validated);
			// 
			// scriptRefBox
			// 
			resources.ApplyResources(this.scriptRefBox, "scriptRefBox");
			this.scriptRefBox.Name = "scriptRefBox";
			this.toolTip1.SetToolTip(this.scriptRefBox, resources.GetString("scriptRefBox.ToolTip"));
			this.scriptRefBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.scriptRefBox_KeyUp);
			this.scriptRefBox.Leave += new System.EventHandler(this.scriptRefBox_Leave);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Name = "label1";
			// 
			// lstDefaultPurposes
			// 
			this.lstDefaultPurposes.AllowDrop = true;
			resources.ApplyResources(this.lstDefaultPurposes, "lstDefaultPurposes");
			this.lstDefaultPurposes.Name = "lstDefaultPurposes";
			this.lstDefaultPurposes.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.toolTip1.SetToolTip(this.lstDefaultPurposes, resources.GetString("lstDefaultPurposes.ToolTip"));
			this.lstDefaultPurposes.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstDefaultPurposes_DragDrop);
			this.lstDefaultPurposes.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstDefaultPurposes_DragEnter);
			// 
			// lblDefaultPurposes
			// 
			resources.ApplyResources(this.lblDefaultPurposes, "lblDefaultPurposes");
			this.lblDefaultPurposes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblDefaultPurposes.Name = "lblDefaultPurposes";
			// 
			// chkIsPublic
			// 
			resources.ApplyResources(this.chkIsPublic, "chkIsPublic");
			this.chkIsPublic.Name = "chkIsPublic";
			this.toolTip1.SetToolTip(this.chkIsPublic, resources.GetString("chkIsPublic.ToolTip"));
			// 
			// txtDescription
			// 
			resources.ApplyResources(this.txtDescription, "txtDescription");
			this.txtDescription.Name = "txtDescription";
			this.toolTip1.SetToolTip(this.txtDescription, resources.GetString("txtDescription.ToolTip"));
			// 
			// lblDescription
			// 
			this.lblDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblDescription, "lblDescription");
			this.lblDescription.Name = "lblDescription";
			// 
			// lblName
			// 
			this.lblName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.Name = "lblName";
			// 
			// securityTab
			// 
			this.securityTab.Controls.Add(this.aclPresenter1);
			resources.ApplyResources(this.securityTab, "securityTab");
			this.securityTab.Name = "securityTab";
			// 
			// aclPresenter1
			// 
			this.aclPresenter1.AclView = null;
			resources.ApplyResources(this.aclPresenter1, "aclPresenter1");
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
			// pgCustomProperties
			// 
			resources.ApplyResources(this.pgCustomProperties, "pgCustomProperties");
			this.pgCustomProperties.Name = "pgCustomProperties";
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 100;
			this.toolTip1.AutoPopDelay = 10000;
			this.toolTip1.InitialDelay = 100;
			this.toolTip1.ReshowDelay = 20;
			this.toolTip1.ShowAlways = true;
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			resources.ApplyResources(this.errorProvider1, "errorProvider1");
			// 
			// ProjectEditor
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tabPages);
			this.Name = "ProjectEditor";
			this.Load += new System.EventHandler(this.ProjectEditor_Load);
			this.tabPages.ResumeLayout(false);
			this.pgData.ResumeLayout(false);
			this.pgData.PerformLayout();
			this.securityTab.ResumeLayout(false);
			this.staticDataPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Private Functions
		/// <summary>
		/// Used to add the custom components.
		/// </summary>
		private void addControls()
		{
			// Built at Load rather than in the constructor, because _customProperties is only
			// assigned after construction.
			PrjCustPropEdit ctl = new PrjCustPropEdit(_customProperties, null, _cmdStack, _project);
			ctl.Dock = DockStyle.Fill; 
			pgCustomProperties.Controls.Add(ctl);
		}


		private void displayData()
		{
			_disableEvents = true;
			txtName.Text = _project.Name;
			txtDescription.Text = _project.Description;
			chkIsPublic.Checked = _project.PublicProject;

			if(_project.DefaultPurposes != null) 
			{
				// DefaultPurposes is one comma-separated string. ", " is normalized first, so "A,
				// B,C" splits into A, B and C. Empty pieces, such as one left by a trailing comma,
				// are skipped.
				string s = _project.DefaultPurposes.Replace(", ", ",");
				_defPurposes = s.Split(",".ToCharArray()); 

				lstDefaultPurposes.BeginUpdate();
				lstDefaultPurposes.Items.Clear();
				foreach (string ds in _defPurposes)
				{
					if(ds.Length > 0)
					{
						lstDefaultPurposes.Items.Add(ds);
					}
				}
				lstDefaultPurposes.EndUpdate();
			}
			scriptRefBox.Text = SetItemBaseScriptRefCommand.ConvertStriptsToString(_project.Scripts);
			// Maps the nullable AutoCloseIfPossible onto the three-state checkbox: null is
			// Indeterminate, true is Checked, false is Unchecked.
			if (!_project.AutoCloseIfPossible.HasValue)
			{
				attemptAutoClose.CheckState = CheckState.Indeterminate;
			}
			else if ((bool)_project.AutoCloseIfPossible == true)
			{
				attemptAutoClose.CheckState = CheckState.Checked;
			}
			else if ((bool)_project.AutoCloseIfPossible == false)
			{
				attemptAutoClose.CheckState = CheckState.Unchecked;
			}
			// Cleared only after every control is written, so no handler sees a half-filled form.
			_disableEvents = false;
		}

		/// <summary>
		/// Sets all of the event handlers for the fields in the editor.
		/// </summary>
        
		private void setEventHandlers()
		{
			// FindForm only finds the form once the control is parented, which is why this runs
			// from Load. Saving calls Validate so pending text edits are committed before a save.
			editor = this.FindForm() as WorkflowEditor;
			if (editor != null)
			{
				editor.Saving += new EventHandler(editor_Saving);
			}
			_project.OnChange += new EventHandler(Project_Changed);

			this.txtName.Leave += new EventHandler(txtName_Leave);
			this.txtName.KeyUp += new KeyEventHandler(txtName_KeyUp);
			this.txtDescription.Validating += new CancelEventHandler(txtDescription_Validating);
			this.chkIsPublic.CheckedChanged += new EventHandler(chkIsPublic_CheckedChanged);
			this.tabPages.SelectedIndexChanged += new EventHandler(tabPages_SelectedIndexChanged);
			this.lstDefaultPurposes.KeyUp += new KeyEventHandler(lstDefaultPurposes_KeyUp);
		}
        
        
		/// <summary>
		/// Mirrors setEventHandlers. Removing a new delegate works because delegates compare equal
		/// by target and method. If Load never ran, editor is null and the removals change nothing.
		/// </summary>
		private void RemoveEventHandlers()
		{
            _project.OnChange -= new EventHandler(Project_Changed);       
            if (editor != null)
			{
				editor.Saving -= new EventHandler(editor_Saving);
			}

			this.txtName.Leave -= new EventHandler(txtName_Leave);
			this.txtName.KeyUp -= new KeyEventHandler(txtName_KeyUp);
			this.txtDescription.Validating -= new CancelEventHandler(txtDescription_Validating);
			this.chkIsPublic.CheckedChanged -= new EventHandler(chkIsPublic_CheckedChanged);
			this.tabPages.SelectedIndexChanged -= new EventHandler(tabPages_SelectedIndexChanged);
			this.lstDefaultPurposes.KeyUp -= new KeyEventHandler(lstDefaultPurposes_KeyUp);
		}
        
        
		/// <summary>
		/// Runs from txtName_Validated. It issues a rename only when the text differs from the
		/// current name. A project whose name is null always gets the command.
		/// </summary>
		private void changeName()
		{
			_isChanging = true;
			if (_project.Name != null)
			{
				if (_project.Name == txtName.Text)
				{
					_isChanging = false;
					return;
				}
			}
			ChangeItemNameCommand cmd = new ChangeItemNameCommand(_project, txtName.Text);
			_cmdStack.Execute(cmd);
			_isChanging = false;
		}

		private void changeDescription()
		{
			_isChanging = true;
			// A project without a description matches the empty box.
			if ((_project.Description ?? string.Empty) == txtDescription.Text)
			{
				_isChanging = false;
				return;
			}
			// The command gets the new text and a null third argument.
			ChangeItemDescriptionCommand cmd = new ChangeItemDescriptionCommand(_project, txtDescription.Text, null);
			_cmdStack.Execute(cmd);
			_isChanging = false;
		}

		private void changeIsPublic()
		{
			_isChanging = true;
			// The command takes only the project, not the new value, so it is issued only when the
			// checkbox and the project disagree.
			if (_project.PublicProject == chkIsPublic.Checked)
			{
				_isChanging = false;
				return;
			}
			ChangeProjectIsPublicCommand cmd = new ChangeProjectIsPublicCommand(_project);
			_cmdStack.Execute(cmd);
			_isChanging = false;
		}

		/// <summary>
		/// Replaces the whole purpose set in one command: the current list items plus the dropped
		/// purpose's name. No duplicate check is made, so dropping a listed purpose adds it again.
		/// </summary>
		private void addDefaultPurpose(Purpose p)
		{
			Util.Cursors.SetCursor(System.Windows.Forms.Cursors.WaitCursor);
			try
			{
				// Get current list of default purpse names, and add in the new one.
				ArrayList list = new ArrayList();
				foreach (string s in lstDefaultPurposes.Items)
				{
					list.Add(s);
				}
				list.Add(p.Name);
				SetProjectDefaultPurposesCommand cmd =
					new SetProjectDefaultPurposesCommand(_project, (string[])list.ToArray(typeof(string)));
				_cmdStack.Execute(cmd);
			}
			finally
			{
				// Restored in finally, so the wait cursor does not stay if the command throws.
				Util.Cursors.SetCursor(System.Windows.Forms.Cursors.Default);
			}
		}

		/// <summary>
		/// Keeps every unselected item and sends the rest as the new set. For example, with A, B
		/// and C listed and B selected, the command gets A and C. With all of them selected, it
		/// gets an empty array.
		/// </summary>
		private void deleteDefaultPurposes()
		{
			// With nothing selected, no command is issued.
			if (lstDefaultPurposes.SelectedItems.Count < 1) return;

			Util.Cursors.SetCursor(System.Windows.Forms.Cursors.WaitCursor);
			try
			{
				// Get list of default purpose names, and remove their references.
				ArrayList list = new ArrayList();
				for (int n = 0; n < lstDefaultPurposes.Items.Count; n++)
				{
					if (!lstDefaultPurposes.GetSelected(n))
					{
						list.Add(lstDefaultPurposes.Items[n]);
					}
				}
				string[] purps;
				if (list.Count > 0)
					purps = (string[])list.ToArray(typeof(string));
				else
					purps = new string[0];
				SetProjectDefaultPurposesCommand cmd =
					new SetProjectDefaultPurposesCommand(_project, purps);
				_cmdStack.Execute(cmd);
			}
			finally
			{
				Util.Cursors.SetCursor(System.Windows.Forms.Cursors.Default);
			}
		}

		private void setSelectedTab()
		{
			// Restores the tab index that WorkflowEditor remembered through storeSelectedTab, so
			// each project editor opens on the tab last used.
			OCMS.WorkflowEditor.WorkflowEditor.setSelectedTab(this.tabPages);
		}

		/// <summary>
		/// Reuses the token and location cached in the repository when a token exists. Otherwise it
		/// asks through a dialog and, on OK, stores the dialog's user name as the token, along with
		/// the server and authentication choice.
		/// </summary>
		private void promptForLoginInfo()
		{
			// Look up the control repository and see if this node has been logged in previously.
			ProjectInformation prjInfo = 
				ProjectRepository.Instance.GetProjectInformation(_project);
			if (prjInfo != null)
			{
				if (prjInfo.SecurityToken != null)
				{
					_securityToken = prjInfo.SecurityToken;
					_server = prjInfo.Location;
					return;
				}
			}
			using(ServerUserNamePasswordDialog serverDialog = new ServerUserNamePasswordDialog())
			{
				if (serverDialog.ShowDialog(this.FindForm()) == DialogResult.OK)
				{
					_securityToken = serverDialog.UserName;
					_server = serverDialog.ServerName;
					_useWindowsAuthentication = serverDialog.UseWindowsAuthentication;
				}
			}
		}
		#endregion

		#region Public Properties
		internal ProjectCustomPropertiesWrapper CustomProperties
		{
			get { return _customProperties; }
			set { _customProperties = value; }
		}
		#endregion

		#region Event Handlers

		private string[] _defPurposes = null;
		private string _securityToken = null;
		private string _server = null;
		private bool _useWindowsAuthentication = false;

		/// <summary>
		/// Tab index 1 and 2 each get their own help topic; any other index removes help from this
		/// control.
		/// </summary>
		private void setHelp()
		{
			if (tabPages.SelectedIndex == 1)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Security.htm");
			}
			else if (tabPages.SelectedIndex == 2)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Project_Custom_Properties.htm");
			}
			else
			{
				hlp.ResetShowHelp(this);
			}
		}
		
        private WorkflowEditor editor;
		#endregion

        private void ChangeAttemptAutoClose()
        {
            if (_project == null)
            {
                return;
            }

            bool? newValue = CalculateActiveStateFromControl();

            // The nullable comparison treats null and null as equal, so Indeterminate over an
            // unset value issues no command.
            if (newValue == _project.AutoCloseIfPossible)
            {
                return;
            }
            // Sets the property by name. Without a command stack, the command is executed directly
            // instead.
            PropertySettingCommand cmd = new PropertySettingCommand(_project, newValue, "AutoCloseIfPossible");
            if (_cmdStack != null)
            {
                _cmdStack.Execute(cmd);
            }
            else
            {
                cmd.Execute();
            }
        }

        private bool? CalculateActiveStateFromControl()
        {
            CheckState state = this.attemptAutoClose.CheckState;
            if (state == CheckState.Checked)
            {
                return true;
            }
            else if (state == CheckState.Unchecked)
            {
                return false;
            }
            else
            {
                return null;
            }
        }

        #region Event Handlers
        /// <summary>
        /// Order matters here. The regex must be in place before the name is displayed. addControls
        /// needs _customProperties. displayData runs before setEventHandlers, so filling the fields
        /// triggers none of the handlers added there.
        /// </summary>
        private void ProjectEditor_Load(object sender, EventArgs e)
        {
            txtName.RegularExpression = ProjectRepository.Instance.GetNamedEntityValidNameExpression();
            addControls();
            displayData();
            setEventHandlers();

            AclView aclView = new AclView(_project, _cmdStack);
            aclPresenter1.AclView = aclView;

            staticDataEditor1.Model = ProjectRepository.Instance.GetProjectInformation(_project).Model;

            setSelectedTab();

            // The help file is expected in the application's startup folder.
            hlp.HelpNamespace = Path.Combine(Application.StartupPath
                , "OCMS_Online_Help.chm");
            hlp.SetHelpNavigator(this, HelpNavigator.Topic);

            setHelp();
        }

        /// <summary>
        /// Redraws only for changes made elsewhere, not for this editor's own commands or its own
        /// redraw.
        /// </summary>
        private void Project_Changed(object sender, EventArgs e)
        {
            if (!_isChanging && !_disableEvents)
            {
                displayData();
            }
        }
        private void txtName_Leave(object sender, EventArgs e)
        {
        }



        /// <summary>
        /// Refreshes the error icon as the user types. Pressing Return moves focus onward, which
        /// fires Validating and Validated and so commits the name.
        /// </summary>
        private void txtName_KeyUp(object sender, KeyEventArgs e)
        {
            if (_disableEvents) return;
            Design.Common.LegacyFramework.RegExTextBox txt = 
                sender as Design.Common.LegacyFramework.RegExTextBox;
            if (!txt.IsValid)
            {
                this.errorProvider1.SetError(txt, invalidNameMsg);
            }
            else
            {
                this.errorProvider1.SetError(txt, "");
            }

            if (e.KeyCode == Keys.Return)
            {
                this.SelectNextControl(this.txtName, true, true, true, true);
            }
        }

        private void txtDescription_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Description changes are committed on validation, which happens when focus leaves the box
        /// or when Validate runs during a save.
        /// </summary>
        private void txtDescription_Validating(object sender, CancelEventArgs e)
        {
            if (!_disableEvents)
            {
                changeDescription();
            }
        }

        private void chkIsPublic_CheckedChanged(object sender, EventArgs e)
        {
            if (!_disableEvents)
            {
                changeIsPublic();
            }
        }

        private void lstDefaultPurposes_DragEnter(object sender, DragEventArgs e)
        {
            // Only allow valid Purpose items to be dropped.
            if (e.Data.GetDataPresent(typeof(Components.PurposeTreeNode)))
            {
                // Only PurposeTreeNode data gets the Copy effect; anything else keeps the default
                // effect, so the drop is refused.
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void lstDefaultPurposes_DragDrop(object sender, DragEventArgs e)
        {
            // Only do something if this is a purpose we can use.
            if (e.Data.GetDataPresent(typeof(Components.PurposeTreeNode)))
            {
                Components.PurposeTreeNode node =
                    (Components.PurposeTreeNode)e.Data.GetData(typeof(Components.PurposeTreeNode));
                addDefaultPurpose(node.Purpose);
            }
        }
        
        private void lstDefaultPurposes_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete removes every selected purpose in one command.
            if (e.KeyCode == Keys.Delete)
            {
                deleteDefaultPurposes();
            }
        }

        private void scriptRefBox_Leave(object sender, System.EventArgs e)
        {
        }

        private void scriptRefBox_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void tabPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Remembered so the next project editor can reopen on the same tab.
            OCMS.WorkflowEditor.WorkflowEditor.storeSelectedTab(this.tabPages.SelectedIndex);

            setHelp();
        }

        private void attemptAutoClose_CheckStateChanged(object sender, EventArgs e)
        {
            // The designer wires this handler, so it also fires during InitializeComponent, before
            // _project is set, and during displayData. This guard turns both into no-ops.
            if (this._disableEvents || this._project == null)
            {
                return;
            }

            ChangeAttemptAutoClose();
        }

        private void editor_Saving(object sender, System.EventArgs e)
        {
            // Validating the container validates its active child, pushing pending name or
            // description text into commands before the save.
            this.Validate();
        }

        private void txtName_Validating(object sender, CancelEventArgs e)
        {
            Design.Common.LegacyFramework.RegExTextBox txt =
                sender as Design.Common.LegacyFramework.RegExTextBox;
            // e.Cancel is never set, so focus can still leave with invalid text and
            // txtName_Validated runs anyway.
            if (!txt.IsValid)
            {
                this.errorProvider1.SetError(txt, invalidNameMsg);
                txt.SelectAll();
            }
            else
            {
                this.errorProvider1.SetError(txt, "");
            }

        }

        private void txtName_Validated(object sender, EventArgs e)
        {
            // Runs after each successful validation; changeName skips the command when the name is
            // unchanged.
            changeName();
        }
        #endregion
    }
}
