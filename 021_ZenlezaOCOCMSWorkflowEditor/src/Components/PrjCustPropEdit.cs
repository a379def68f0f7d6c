/*
 * Hosts a WinForms user control that edits the custom properties held in a
 * ProjectCustomPropertiesWrapper: expiry times, exit link and URL, menu and display options, wait
 * text, theme, relative navigation, end page, and a grid of project types. On Load it settles
 * which project types may be chosen, builds the grid styles, copies the wrapper's values into the
 * controls and only then subscribes to change events. Text and number boxes write back on Enter or
 * on losing focus, check boxes on every change. The shared _disableEvents flag is raised while
 * displayData fills the controls, so the handlers ignore the events those writes cause. Adding a
 * type may first need a server sign-in to fetch the allowed types.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Common;
using Zenleza.OC.AdminServiceWrapper;
using Zenleza.OC.OCMS.WorkflowEditor.Util;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Common.Controls;
using System.IO;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	public class PrjCustPropEdit : System.Windows.Forms.UserControl
	{
		private const string VARIABLE_NAME = "projectlistvariable";

		private System.Windows.Forms.Label _expiryTimeBeforeCompletionLabel;
		private System.Windows.Forms.NumericUpDown _expiryTimeBeforeCompletionNumBox;
		private System.Windows.Forms.Label _expiryTimeAfterCompletionLabel;
		private System.Windows.Forms.NumericUpDown _expiryTimeAfterCompletionNumBox;
		private System.Windows.Forms.Label _projectTypeLabel;
		private CommandStack _cmdStack;
		private System.Windows.Forms.DataGrid _projectTypesGrid;
		private System.Windows.Forms.Button _addProjectTypeButton;
		private System.Windows.Forms.Label _exitLinkLabel;
		private System.Windows.Forms.TextBox _exitLink;
		private System.Windows.Forms.Label _foldInOutSpeedExternalLabel;
		private System.Windows.Forms.NumericUpDown _foldInOutSpeedExternal;
		private System.Windows.Forms.CheckBox _hideMenuOnFirstPage;
		private System.Windows.Forms.Label _menuLabelLabel;
		private System.Windows.Forms.TextBox _menuLabel;
		private System.Windows.Forms.Label _menuScrollSpeedExternalLabel;
		private System.Windows.Forms.NumericUpDown _menuScrollSpeedExternal;
		private System.Windows.Forms.CheckBox _showActivitySets;
		private System.Windows.Forms.CheckBox _showPhases;
		private System.Windows.Forms.Label _waitTextLabel;
		private System.Windows.Forms.TextBox _waitText;
		private System.Windows.Forms.Label _flashThemeLabel;
		private System.Windows.Forms.TextBox _flashTheme;
		private System.Windows.Forms.TextBox _exitLinkUrl;
		private System.Windows.Forms.Label _exitLinkUrlLabel;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.CheckBox _relativeNavigationCheckBox;
		private System.Windows.Forms.Label projectEndPageLabel;
		private System.Windows.Forms.TextBox projectEndPageTextBox;
		private System.Windows.Forms.Button getProjectEndPageFromFileButton;
		private IContainer components;

		/// <summary>
		/// The property object being edited; every setter below writes straight into it, and its
		/// Changed event drives a redisplay.
		/// </summary>
		private ProjectCustomPropertiesWrapper _properties;
		private DataGridComboBoxColumn _prjTypeCol;
        /// <summary>
        /// The project types offered in the grid's combo column. It is null when none were passed
        /// in, and Load then fills it from the names already stored in the properties.
        /// </summary>
        private ResourceDescriptor[] _projectTypes;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// The decimal arrays here follow the Decimal(int[]) layout, where a set sign bit in the
		/// last element negates: {1,0,0,-2147483648} is -1 and {7300,0,0,0} is 7300. So both expiry
		/// boxes run from -1 to 7300 and start at -1, and both speed boxes have a minimum of -1 and
		/// also start at -1. Text boxes get their Leave and KeyUp handlers here, but the expiry
		/// boxes and three of the check boxes are only wired in addEventHandlers at Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrjCustPropEdit));
			this._expiryTimeBeforeCompletionLabel = new System.Windows.Forms.Label();
			this._expiryTimeBeforeCompletionNumBox = new System.Windows.Forms.NumericUpDown();
			this._expiryTimeAfterCompletionLabel = new System.Windows.Forms.Label();
			this._expiryTimeAfterCompletionNumBox = new System.Windows.Forms.NumericUpDown();
			this._projectTypeLabel = new System.Windows.Forms.Label();
			this._projectTypesGrid = new System.Windows.Forms.DataGrid();
			this._addProjectTypeButton = new System.Windows.Forms.Button();
			this._exitLinkLabel = new System.Windows.Forms.Label();
			this._exitLink = new System.Windows.Forms.TextBox();
			this._foldInOutSpeedExternalLabel = new System.Windows.Forms.Label();
			this._foldInOutSpeedExternal = new System.Windows.Forms.NumericUpDown();
			this._hideMenuOnFirstPage = new System.Windows.Forms.CheckBox();
			this._menuLabelLabel = new System.Windows.Forms.Label();
			this._menuLabel = new System.Windows.Forms.TextBox();
			this._menuScrollSpeedExternalLabel = new System.Windows.Forms.Label();
			this._menuScrollSpeedExternal = new System.Windows.Forms.NumericUpDown();
			this._showActivitySets = new System.Windows.Forms.CheckBox();
			this._showPhases = new System.Windows.Forms.CheckBox();
			this._waitTextLabel = new System.Windows.Forms.Label();
			this._waitText = new System.Windows.Forms.TextBox();
			this._flashThemeLabel = new System.Windows.Forms.Label();
			this._flashTheme = new System.Windows.Forms.TextBox();
			this._exitLinkUrlLabel = new System.Windows.Forms.Label();
			this._exitLinkUrl = new System.Windows.Forms.TextBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this._relativeNavigationCheckBox = new System.Windows.Forms.CheckBox();
			this.projectEndPageLabel = new System.Windows.Forms.Label();
			this.projectEndPageTextBox = new System.Windows.Forms.TextBox();
			this.getProjectEndPageFromFileButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._expiryTimeBeforeCompletionNumBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._expiryTimeAfterCompletionNumBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._projectTypesGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._foldInOutSpeedExternal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._menuScrollSpeedExternal)).BeginInit();
			this.SuspendLayout();
			// 
			// _expiryTimeBeforeCompletionLabel
			// 
			resources.ApplyResources(this._expiryTimeBeforeCompletionLabel, "_expiryTimeBeforeCompletionLabel");
			this._expiryTimeBeforeCompletionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._expiryTimeBeforeCompletionLabel.Name = "_expiryTimeBeforeCompletionLabel";
			// 
			// _expiryTimeBeforeCompletionNumBox
			// 
			resources.ApplyResources(this._expiryTimeBeforeCompletionNumBox, "_expiryTimeBeforeCompletionNumBox");
			this._expiryTimeBeforeCompletionNumBox.Maximum = new System.Decimal(new int[] {
                                                                                              7300,
                                                                                              0,
                                                                                              0,
                                                                                              0});
			this._expiryTimeBeforeCompletionNumBox.Minimum = new System.Decimal(new int[] {
                                                                                              1,
                                                                                              0,
                                                                                              0,
                                                                                              -2147483648});
			this._expiryTimeBeforeCompletionNumBox.Name = "_expiryTimeBeforeCompletionNumBox";
			this.toolTip1.SetToolTip(this._expiryTimeBeforeCompletionNumBox, resources.GetString("_expiryTimeBeforeCompletionNumBox.ToolTip"));
			this._expiryTimeBeforeCompletionNumBox.Value = new System.Decimal(new int[] {
                                                                                            1,
                                                                                            0,
                                                                                            0,
                                                                                            -2147483648});
			// 
			// _expiryTimeAfterCompletionLabel
			// 
			resources.ApplyResources(this._expiryTimeAfterCompletionLabel, "_expiryTimeAfterCompletionLabel");
			this._expiryTimeAfterCompletionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._expiryTimeAfterCompletionLabel.Name = "_expiryTimeAfterCompletionLabel";
			// 
			// _expiryTimeAfterCompletionNumBox
			// 
			resources.ApplyResources(this._expiryTimeAfterCompletionNumBox, "_expiryTimeAfterCompletionNumBox");
			this._expiryTimeAfterCompletionNumBox.Maximum = new System.Decimal(new int[] {
                                                                                             7300,
                                                                                             0,
                                                                                             0,
                                                                                             0});
			this._expiryTimeAfterCompletionNumBox.Minimum = new System.Decimal(new int[] {
                                                                                             1,
                                                                                             0,
                                                                                             0,
                                                                                             -2147483648});
			this._expiryTimeAfterCompletionNumBox.Name = "_expiryTimeAfterCompletionNumBox";
			this.toolTip1.SetToolTip(this._expiryTimeAfterCompletionNumBox, resources.GetString("_expiryTimeAfterCompletionNumBox.ToolTip"));
			this._expiryTimeAfterCompletionNumBox.Value = new System.Decimal(new int[] {
                                                                                           1,
                                                                                           0,
                                                                                           0,
                                                                                           -2147483648});
			// 
			// _projectTypeLabel
			// 
			resources.ApplyResources(this._projectTypeLabel, "_projectTypeLabel");
			this._projectTypeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._projectTypeLabel.Name = "_projectTypeLabel";
			// 
			// _projectTypesGrid
			// 
			resources.ApplyResources(this._projectTypesGrid, "_projectTypesGrid");
			this._projectTypesGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			this._projectTypesGrid.CaptionVisible = false;
			this._projectTypesGrid.DataMember = "";
			this._projectTypesGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this._projectTypesGrid.Name = "_projectTypesGrid";
			this.toolTip1.SetToolTip(this._projectTypesGrid, resources.GetString("_projectTypesGrid.ToolTip"));
			// 
			// _addProjectTypeButton
			// 
			resources.ApplyResources(this._addProjectTypeButton, "_addProjectTypeButton");
			this._addProjectTypeButton.Name = "_addProjectTypeButton";
			this._addProjectTypeButton.Click += new System.EventHandler(this._addProjectTypeButton_Click);
			// 
			// _exitLinkLabel
			// 
			resources.ApplyResources(this._exitLinkLabel, "_exitLinkLabel");
			this._exitLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._exitLinkLabel.Name = "_exitLinkLabel";
			// 
			// _exitLink
			// 
			resources.ApplyResources(this._exitLink, "_exitLink");
			this._exitLink.Name = "_exitLink";
			this.toolTip1.SetToolTip(this._exitLink, resources.GetString("_exitLink.ToolTip"));
			this._exitLink.Leave += new System.EventHandler(this._exitLink_Leave);
			this._exitLink.KeyUp += new System.Windows.Forms.KeyEventHandler(this._exitLink_KeyUp);
			// 
			// _foldInOutSpeedExternalLabel
			// 
			resources.ApplyResources(this._foldInOutSpeedExternalLabel, "_foldInOutSpeedExternalLabel");
			this._foldInOutSpeedExternalLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._foldInOutSpeedExternalLabel.Name = "_foldInOutSpeedExternalLabel";
			// 
			// _foldInOutSpeedExternal
			// 
			resources.ApplyResources(this._foldInOutSpeedExternal, "_foldInOutSpeedExternal");
			this._foldInOutSpeedExternal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this._foldInOutSpeedExternal.Name = "_foldInOutSpeedExternal";
			this.toolTip1.SetToolTip(this._foldInOutSpeedExternal, resources.GetString("_foldInOutSpeedExternal.ToolTip"));
			this._foldInOutSpeedExternal.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this._foldInOutSpeedExternal.Leave += new System.EventHandler(this._foldInOutSpeedExternal_Leave);
			this._foldInOutSpeedExternal.KeyUp += new System.Windows.Forms.KeyEventHandler(this._foldInOutSpeedExternal_KeyUp);
			// 
			// _hideMenuOnFirstPage
			// 
			resources.ApplyResources(this._hideMenuOnFirstPage, "_hideMenuOnFirstPage");
			this._hideMenuOnFirstPage.Name = "_hideMenuOnFirstPage";
			this.toolTip1.SetToolTip(this._hideMenuOnFirstPage, resources.GetString("_hideMenuOnFirstPage.ToolTip"));
			// 
			// _menuLabelLabel
			// 
			resources.ApplyResources(this._menuLabelLabel, "_menuLabelLabel");
			this._menuLabelLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._menuLabelLabel.Name = "_menuLabelLabel";
			// 
			// _menuLabel
			// 
			resources.ApplyResources(this._menuLabel, "_menuLabel");
			this._menuLabel.Name = "_menuLabel";
			this.toolTip1.SetToolTip(this._menuLabel, resources.GetString("_menuLabel.ToolTip"));
			this._menuLabel.Leave += new System.EventHandler(this._menuLabel_Leave);
			this._menuLabel.KeyUp += new System.Windows.Forms.KeyEventHandler(this._menuLabel_KeyUp);
			// 
			// _menuScrollSpeedExternalLabel
			// 
			resources.ApplyResources(this._menuScrollSpeedExternalLabel, "_menuScrollSpeedExternalLabel");
			this._menuScrollSpeedExternalLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._menuScrollSpeedExternalLabel.Name = "_menuScrollSpeedExternalLabel";
			// 
			// _menuScrollSpeedExternal
			// 
			resources.ApplyResources(this._menuScrollSpeedExternal, "_menuScrollSpeedExternal");
			this._menuScrollSpeedExternal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this._menuScrollSpeedExternal.Name = "_menuScrollSpeedExternal";
			this.toolTip1.SetToolTip(this._menuScrollSpeedExternal, resources.GetString("_menuScrollSpeedExternal.ToolTip"));
			this._menuScrollSpeedExternal.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this._menuScrollSpeedExternal.Leave += new System.EventHandler(this.__menuScrollSpeedExternal_Leave);
			this._menuScrollSpeedExternal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.__menuScrollSpeedExternal_KeyUp);
			// 
			// _showActivitySets
			// 
			resources.ApplyResources(this._showActivitySets, "_showActivitySets");
			this._showActivitySets.Name = "_showActivitySets";
			this.toolTip1.SetToolTip(this._showActivitySets, resources.GetString("_showActivitySets.ToolTip"));
			// 
			// _showPhases
			// 
			resources.ApplyResources(this._showPhases, "_showPhases");
			this._showPhases.Name = "_showPhases";
			this.toolTip1.SetToolTip(this._showPhases, resources.GetString("_showPhases.ToolTip"));
			// 
			// _waitTextLabel
			// 
			resources.ApplyResources(this._waitTextLabel, "_waitTextLabel");
			this._waitTextLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._waitTextLabel.Name = "_waitTextLabel";
			// 
			// _waitText
			// 
			resources.ApplyResources(this._waitText, "_waitText");
			this._waitText.Name = "_waitText";
			this.toolTip1.SetToolTip(this._waitText, resources.GetString("_waitText.ToolTip"));
			this._waitText.Leave += new System.EventHandler(this._waitText_Leave);
			this._waitText.KeyUp += new System.Windows.Forms.KeyEventHandler(this._waitText_KeyUp);
			// 
			// _flashThemeLabel
			// 
			resources.ApplyResources(this._flashThemeLabel, "_flashThemeLabel");
			this._flashThemeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._flashThemeLabel.Name = "_flashThemeLabel";
			// 
			// _flashTheme
			// 
			resources.ApplyResources(this._flashTheme, "_flashTheme");
			this._flashTheme.Name = "_flashTheme";
			this.toolTip1.SetToolTip(this._flashTheme, resources.GetString("_flashTheme.ToolTip"));
			this._flashTheme.Leave += new System.EventHandler(this._flashTheme_Leave);
			this._flashTheme.KeyUp += new System.Windows.Forms.KeyEventHandler(this._flashTheme_KeyUp);
			// 
			// _exitLinkUrlLabel
			// 
			resources.ApplyResources(this._exitLinkUrlLabel, "_exitLinkUrlLabel");
			this._exitLinkUrlLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._exitLinkUrlLabel.Name = "_exitLinkUrlLabel";
			// 
			// _exitLinkUrl
			// 
			resources.ApplyResources(this._exitLinkUrl, "_exitLinkUrl");
			this._exitLinkUrl.Name = "_exitLinkUrl";
			this.toolTip1.SetToolTip(this._exitLinkUrl, resources.GetString("_exitLinkUrl.ToolTip"));
			this._exitLinkUrl.Leave += new System.EventHandler(this._exitLinkUrl_Leave);
			this._exitLinkUrl.KeyUp += new System.Windows.Forms.KeyEventHandler(this._exitLinkUrl_KeyUp);
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 100;
			this.toolTip1.AutoPopDelay = 10000;
			this.toolTip1.InitialDelay = 100;
			this.toolTip1.ReshowDelay = 20;
			this.toolTip1.ShowAlways = true;
			// 
			// _relativeNavigationCheckBox
			// 
			resources.ApplyResources(this._relativeNavigationCheckBox, "_relativeNavigationCheckBox");
			this._relativeNavigationCheckBox.Name = "_relativeNavigationCheckBox";
			this._relativeNavigationCheckBox.CheckedChanged += new System.EventHandler(this._relativeNavigationCheckBox_CheckedChanged);
			// 
			// projectEndPageLabel
			// 
			resources.ApplyResources(this.projectEndPageLabel, "projectEndPageLabel");
			this.projectEndPageLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.projectEndPageLabel.Name = "projectEndPageLabel";
			// 
			// projectEndPageTextBox
			// 
			resources.ApplyResources(this.projectEndPageTextBox, "projectEndPageTextBox");
			this.projectEndPageTextBox.Name = "projectEndPageTextBox";
			this.projectEndPageTextBox.Leave += new System.EventHandler(this.projectEndPageTextBox_Leave);
			// 
			// getProjectEndPageFromFileButton
			// 
			resources.ApplyResources(this.getProjectEndPageFromFileButton, "getProjectEndPageFromFileButton");
			this.getProjectEndPageFromFileButton.Name = "getProjectEndPageFromFileButton";
			this.getProjectEndPageFromFileButton.Click += new System.EventHandler(this.getProjectEndPageFromFileButton_Click);
			// 
			// PrjCustPropEdit
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.getProjectEndPageFromFileButton);
			this.Controls.Add(this.projectEndPageTextBox);
			this.Controls.Add(this.projectEndPageLabel);
			this.Controls.Add(this._relativeNavigationCheckBox);
			this.Controls.Add(this._exitLinkUrl);
			this.Controls.Add(this._exitLinkUrlLabel);
			this.Controls.Add(this._flashTheme);
			this.Controls.Add(this._flashThemeLabel);
			this.Controls.Add(this._waitText);
			this.Controls.Add(this._waitTextLabel);
			this.Controls.Add(this._showPhases);
			this.Controls.Add(this._showActivitySets);
			this.Controls.Add(this._menuScrollSpeedExternal);
			this.Controls.Add(this._menuScrollSpeedExternalLabel);
			this.Controls.Add(this._menuLabel);
			this.Controls.Add(this._menuLabelLabel);
			this.Controls.Add(this._hideMenuOnFirstPage);
			this.Controls.Add(this._foldInOutSpeedExternal);
			this.Controls.Add(this._foldInOutSpeedExternalLabel);
			this.Controls.Add(this._exitLink);
			this.Controls.Add(this._exitLinkLabel);
			this.Controls.Add(this._addProjectTypeButton);
			this.Controls.Add(this._projectTypesGrid);
			this.Controls.Add(this._projectTypeLabel);
			this.Controls.Add(this._expiryTimeAfterCompletionNumBox);
			this.Controls.Add(this._expiryTimeAfterCompletionLabel);
			this.Controls.Add(this._expiryTimeBeforeCompletionNumBox);
			this.Controls.Add(this._expiryTimeBeforeCompletionLabel);
			this.Name = "PrjCustPropEdit";
			this.Load += new System.EventHandler(this.PrjCustPropEdit_Load);
			((System.ComponentModel.ISupportInitialize)(this._expiryTimeBeforeCompletionNumBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._expiryTimeAfterCompletionNumBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._projectTypesGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._foldInOutSpeedExternal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._menuScrollSpeedExternal)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Properties

		/// <summary>
		/// Key and value column styles, created in configureDataGrid.
		/// </summary>
		private DataGridTextBoxColumn _keyCol;
		private DataGridTextBoxColumn _valueCol;
        private Zenleza.OC.Core.Project _project;
        /// <summary>
        /// Sign-in state for fetching project types: null means not yet signed in, and
        /// addProjectType clears _server and _securityToken again when the server returns no types.
        /// </summary>
        private string _securityToken;
        private string _server;
        private Credentials _credentials;
        /// <summary>
        /// Raised only while displayData pushes wrapper values into the controls; every handler
        /// returns early while it is set, so those programmatic changes are not written back.
        /// </summary>
        private bool _disableEvents;
		#endregion

		#region Constructor
		/// <summary>
		/// Only stores its arguments; projectTypes may be null. Nothing is shown or subscribed
		/// until the Load event runs.
		/// </summary>
		public PrjCustPropEdit(ProjectCustomPropertiesWrapper propertiesWrapper, ResourceDescriptor[] projectTypes,
            CommandStack cmdStack, Zenleza.OC.Core.Project project)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_properties = propertiesWrapper;
			_projectTypes = projectTypes;
			_cmdStack = cmdStack;
            _project = project;
		}
		#endregion


		#region Private Methods

		#region Setup Methods
		/// <summary>
		/// Builds a key and value column style for ProjectListVariable arrays, with header texts
		/// looked up by this control's type.
		/// </summary>
		private void configureDataGrid()
		{
			DataGridTableStyle tableStyle = ControlDefaults.GetDefaultDataGridTableStyle();
			tableStyle.MappingName = typeof(ProjectListVariable[]).Name;
			_keyCol = new DataGridTextBoxColumn();
			_keyCol.MappingName = "Key";
			_keyCol.HeaderText = ResourceFacade.GetString(this.GetType(),"ProjectVariableKeyHeader");
			_keyCol.Width = 120;
			_keyCol.ReadOnly = false;
			tableStyle.GridColumnStyles.Add(_keyCol);

			_valueCol = new DataGridTextBoxColumn();
			_valueCol.MappingName = "Value";
			_valueCol.HeaderText = ResourceFacade.GetString(this.GetType(),"ProjectVariableValueHeader");
			_valueCol.Width = 200;
			_valueCol.ReadOnly = false;
			tableStyle.GridColumnStyles.Add(_valueCol);
		}

		/// <summary>
		/// The mapping name is the array type's Name, for example "ProjectType[]", which matches
		/// the array bound in displayProjectTypes. The combo column is built from the current
		/// _projectTypes array, so whenever that array is replaced the style must be cleared and
		/// rebuilt, as addProjectType does.
		/// </summary>
		private void configureProjectTypesGrid()
		{
			DataGridTableStyle tableStyle = ControlDefaults.GetDefaultDataGridTableStyle();
			tableStyle.MappingName = typeof(ProjectType[]).Name;
			
			_prjTypeCol = new DataGridComboBoxColumn(_projectTypes,"Name","Name");
			_prjTypeCol.MappingName = "Name";
			_prjTypeCol.HeaderText = ResourceFacade.GetString(this.GetType(),"ProjectTypesNameHeader");
			_prjTypeCol.Width = 300;
			_prjTypeCol.ReadOnly = false;
			tableStyle.GridColumnStyles.Add(_prjTypeCol);

			_projectTypesGrid.TableStyles.Add(tableStyle);
		}
		#endregion

		#region Event Registration

		/// <summary>
		/// Called once from Load after displayData, so the first fill of the controls happens
		/// before these handlers exist.
		/// </summary>
		private void addEventHandlers()
		{
			ProjectTypeCollection projTypes = this._properties.ProjectTypes;
			projTypes.CollectionChange += new ProjectTypeCollectionChangeEventHandler(ProjectTypes_CollectionChange);
			projTypes.ItemChanged += new EventHandler(ProjectTypes_ItemChanged);

			_expiryTimeAfterCompletionNumBox.Leave += new EventHandler(ExpiryTimeAfterCompletionNumBox_Leave);
			_expiryTimeAfterCompletionNumBox.KeyUp += new KeyEventHandler(ExpiryTimeAfterCompletionNumBox_KeyUp);
			_expiryTimeBeforeCompletionNumBox.Leave += new EventHandler(ExpiryTimeBeforeCompletionNumBox_Leave);
			_expiryTimeBeforeCompletionNumBox.KeyUp += new KeyEventHandler(ExpiryTimeBeforeCompletionNumBox_KeyUp);
			_hideMenuOnFirstPage.CheckedChanged += new EventHandler(_hideMenuOnFirstPage_CheckedChanged);
			_showActivitySets.CheckedChanged += new EventHandler(_showActivitySets_CheckedChanged);
			_showPhases.CheckedChanged += new EventHandler(_showPhases_CheckedChanged);
			_properties.Changed += new EventHandler(_properties_Changed);
		}
		#endregion

		#region Display Methods
		/// <summary>
		/// NumericUpDown.Value throws ArgumentOutOfRangeException for values outside its range,
		/// such as an expiry of 8000 against the maximum of 7300. The finally block still lowers
		/// _disableEvents, so later edits are not ignored after such a failure.
		/// </summary>
		private void displayData()
		{
			try
			{
				_disableEvents = true;

				_expiryTimeBeforeCompletionNumBox.Value = _properties.ExpiryTimeBeforeCompletion;
                _expiryTimeAfterCompletionNumBox.Value = _properties.ExpiryTimeAfterCompletion;
                _exitLink.Text = _properties.ExitLink;
                _exitLinkUrl.Text = _properties.ExitLinkUrl;
                _flashTheme.Text = _properties.FlashTheme;
                _foldInOutSpeedExternal.Value = _properties.FoldInOutSpeedExternal;
                _hideMenuOnFirstPage.Checked = _properties.HideMenuOnFirstPage;
                _menuLabel.Text = _properties.MenuLabel;
                _menuScrollSpeedExternal.Value = _properties.MenuScrollSpeedExternal;
                _showActivitySets.Checked = _properties.ShowActivitySets;
                _showPhases.Checked = _properties.ShowPhases;
                _waitText.Text = _properties.WaitText;
                _relativeNavigationCheckBox.Checked = _properties.RelativeNavigation;
                projectEndPageTextBox.Text = _properties.ProjectEndPage;
			}
			finally
			{
				_disableEvents = false;
			}
		}

		/// <summary>
		/// Binds a fresh array from ToArray. Adds and removes rebind through this method, while
		/// changes to a single item only repaint via refreshProjectTypes.
		/// </summary>
		private void displayProjectTypes()
		{
			ProjectType[] proTypes = _properties.ProjectTypes.ToArray();
			_projectTypesGrid.SetDataBinding(proTypes,"");
		}

		private void refreshProjectTypes()
		{
			_projectTypesGrid.Refresh();
		}
		#endregion

		#region DataSet manipulators

		private void addVariable()
		{
			_properties.ProjectVariables.AddNew();
		}

		/// <summary>
		/// The (int) cast drops any fraction toward zero, so 2.7 becomes 2; the same holds for the
		/// other numeric setters.
		/// </summary>
		private void setExpiryTimeBeforeCompletion()
		{
			_properties.ExpiryTimeBeforeCompletion = (int)_expiryTimeBeforeCompletionNumBox.Value;
		}

		private void setExpiryTimeAfterCompletion()
		{
			_properties.ExpiryTimeAfterCompletion = (int)_expiryTimeAfterCompletionNumBox.Value;
		}

		private void setFlashTheme()
		{
			_properties.FlashTheme = _flashTheme.Text;
		}

		/// <summary>
		/// Once signed in, the server and token stay set, so later clicks skip straight to the add.
		/// Reaching that add means a fetch in this control returned at least one type, so index 0
		/// exists. When the dialog is cancelled _server stays null and nothing is added.
		/// </summary>
		private void addProjectType()
		{
            if (_server == null || _securityToken == null)
            {
                promptForLoginInfo();

                if (_server == null) return;

                _projectTypes = ProjectRepository.Instance.GetProjectTypeList(_server,_securityToken, _credentials);
                // A null or empty server list means there is nothing valid to offer, so no row is
                // added and the sign-in is cleared so that the next click fetches the list again.
                if (_projectTypes == null || _projectTypes.Length < 1)
                {
                    _server = null;
                    _securityToken = null;
                    string err = ResourceFacade.Instance.GetMessage("err_no_prj_types_available");
                    string title = ResourceFacade.Instance.GetMessage("err_title_no_prj_types");
                    MessageBox.Show(err, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Stored types missing from the fetched list are dropped first, then the grid
                // style is rebuilt so the combo offers the new list.
                validateProjectTypes();
                this._projectTypesGrid.TableStyles.Clear();
                this.configureProjectTypesGrid();
            }
			// Each new row starts with the first available type name.
			_properties.ProjectTypes.Add(new ProjectType(_projectTypes[0].Name));
        }

        /// <summary>
        /// Stored project information with a token is reused without asking. Otherwise the dialog
        /// is shown, and on cancel the three fields keep their earlier values, which the caller
        /// sees as a null _server.
        /// </summary>
        private void promptForLoginInfo()
        {
            ProjectInformation prjInfo = ProjectRepository.Instance.GetProjectInformation(_project);
            if (prjInfo != null && prjInfo.SecurityToken != null)
            {
                _securityToken = prjInfo.SecurityToken;
                _server = prjInfo.Location;
                _credentials = prjInfo.Credentials;
                return;
            }

            using (ServerUserNamePasswordDialog dlg = new ServerUserNamePasswordDialog())
            {
                if (dlg.ShowDialog(this.FindForm()) == DialogResult.OK)
                {
                    this._securityToken = dlg.UserName;
                    this._server = dlg.ServerName;
                    this._credentials = new Credentials(dlg.UserName,
                        dlg.Password,
                        dlg.Domain,
                        dlg.UseWindowsAuthentication,
                        dlg.UseCurrentWindowsUser);
                    return;
                }
                return;
            }
        }

		/// <summary>
		/// Without a server list, the choices are the names already in the properties, each used
		/// for all three descriptor fields; with no stored types the result is an empty array.
		/// </summary>
		private void createProjectTypesFromProperties()
		{
            ArrayList ret = new ArrayList();
			foreach(ProjectType type in _properties.ProjectTypes)
			{
				ret.Add(new ResourceDescriptor(type.Name,type.Name,type.Name));
			}
            _projectTypes = (ResourceDescriptor[])ret.ToArray(typeof(ResourceDescriptor));
		}

		/// <summary>
		/// Hashtable.Add throws ArgumentException on a repeated name, so the offered names must be
		/// unique and non-null. The loop walks a ToArray copy, so removing from the collection does
		/// not disturb it. Example: offered {A,B}, stored {A,C}: C is removed, the count goes from
		/// 2 to 1, and the warning is shown.
		/// </summary>
		private void validateProjectTypes()
		{
			if(_projectTypes == null || _projectTypes.Length < 1) return;

			Hashtable types = new Hashtable();
			foreach(ResourceDescriptor desc in _projectTypes)
			{
				types.Add(desc.Name,null);
			}

			ProjectType[] currentTypes = _properties.ProjectTypes.ToArray();
			int previousLength = currentTypes.Length;
			foreach(ProjectType type in currentTypes)
			{
				if(!types.ContainsKey(type.Name))
				{
					_properties.ProjectTypes.Remove(type);
				}
			}
			if(previousLength != _properties.ProjectTypes.Count)
			{
				string err = ResourceFacade.Instance.GetMessage("err_removed_invalid_prj_types");
				string title = ResourceFacade.Instance.GetMessage("err_title_removed_invalid");
				MessageBox.Show(err,title,MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}

		private void setExitLink()
		{
			_properties.ExitLink = _exitLink.Text;
		}

		private void setExitLinkUrl()
		{
			_properties.ExitLinkUrl = _exitLinkUrl.Text;
		}

		private void setFoldInOutSpeedExternal()
		{
			_properties.FoldInOutSpeedExternal = (int)_foldInOutSpeedExternal.Value;
		}

		private void setMenuLabel()
		{
			_properties.MenuLabel = _menuLabel.Text;
		}

		private void setMenuScrollSpeedExternal()
		{
			_properties.MenuScrollSpeedExternal = (int)_menuScrollSpeedExternal.Value;
		}

		private void setWaitText()
		{
			_properties.WaitText = _waitText.Text;
		}
		
		/// <summary>
		/// origTypes is read once before the loop, so each selected index still points into the
		/// array the selection was taken from, even if a removal rebinds the grid.
		/// </summary>
		private void removeSelectedTypes()
		{
			int[] selectedRows = getDataGridSelectedRows(_projectTypesGrid);
            ProjectType[] origTypes = (ProjectType[])_projectTypesGrid.DataSource;
			foreach(int index in selectedRows)
			{
				_properties.ProjectTypes.Remove(origTypes[index]);
			}
		}

		/// <summary>
		/// Checks every bound row, including rows scrolled out of view. Returns an empty array
		/// when nothing is selected.
		/// </summary>
		private int[] getDataGridSelectedRows(DataGrid grid)
		{
			// A data source that is not a collection counts as zero rows and yields an empty
			// array.
			ICollection boundRows = grid.DataSource as ICollection;
			int visibleRows = boundRows != null ? boundRows.Count : 0;
			ArrayList selected = new ArrayList();
			for(int i = 0;i < visibleRows;i++)
			{
				if(grid.IsSelected(i))
				{
					selected.Add(i);
				}
			}
			if(selected.Count >0)
			{
				return (int[])selected.ToArray(typeof(int));
			}
			return new int[0];
		}

        private void setRelativePath()
        {
            _properties.RelativeNavigation = this._relativeNavigationCheckBox.Checked;
        }

        private void setProjectEndPage()
        {
            _properties.ProjectEndPage = this.projectEndPageTextBox.Text;
        }
		#endregion		

		#endregion

		#region Event Handlers

		#region Load
		/// <summary>
		/// Types are settled before configureProjectTypesGrid because the combo column is built
		/// from _projectTypes; when a list was passed in, stored types not in it are removed first.
		/// </summary>
		private void PrjCustPropEdit_Load(object sender, System.EventArgs e)
		{
            if (this._projectTypes == null)
                this.createProjectTypesFromProperties();
            else
                this.validateProjectTypes();

			this.configureDataGrid();
			this.configureProjectTypesGrid();
			this.displayData();
			this.displayProjectTypes();
			this.addEventHandlers();
		}

		#endregion

		#region Data Changes
		/// <summary>
		/// Redraws every field when the wrapper reports a change; the guard keeps a change raised
		/// during displayData from starting another pass.
		/// </summary>
		private void _properties_Changed(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			displayData();
		}

		private void ExpiryTimeAfterCompletionNumBox_Leave(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			setExpiryTimeAfterCompletion();
		}

		/// <summary>
		/// Enter commits the value at once, and Leave commits it when focus moves on, so both paths
		/// write the same setter.
		/// </summary>
		private void ExpiryTimeAfterCompletionNumBox_KeyUp(object sender, KeyEventArgs e)
		{
			if(_disableEvents) return;
			if(e.KeyCode == Keys.Return)
			{
				setExpiryTimeAfterCompletion();
			}
		}

		private void ExpiryTimeBeforeCompletionNumBox_Leave(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			setExpiryTimeBeforeCompletion();
		}

		private void ExpiryTimeBeforeCompletionNumBox_KeyUp(object sender, KeyEventArgs e)
		{
			if(_disableEvents) return;
			if(e.KeyCode == Keys.Return)
			{
				setExpiryTimeBeforeCompletion();
			}
		}

		/// <summary>
		/// A structural change needs a rebind, because the grid holds an array taken before the
		/// change.
		/// </summary>
		private void ProjectTypes_CollectionChange(object sender, ProjectTypeCollectionChangeEventArgs e)
		{
			if(_disableEvents) return;
			displayProjectTypes();
		}

		private void ProjectTypes_ItemChanged(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			refreshProjectTypes();
		}
		#endregion

		#region UI Events
		private void _addProjectTypeButton_Click(object sender, System.EventArgs e)
		{
			if(_disableEvents) return;
			addProjectType();
		}

		private void _exitLink_KeyUp(object sender, KeyEventArgs e)
		{
			if(_disableEvents) return;
			if(e.KeyCode == Keys.Return)
			{
				setExitLink();
			}
		}

		private void _exitLink_Leave(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			setExitLink();
		}

		private void _foldInOutSpeedExternal_KeyUp(object sender, KeyEventArgs e)
		{
			if(_disableEvents) return;
			if(e.KeyCode == Keys.Return)
			{
				setFoldInOutSpeedExternal();
			}
		}

		private void _foldInOutSpeedExternal_Leave(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			setFoldInOutSpeedExternal();
		}

		private void _hideMenuOnFirstPage_CheckedChanged(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			_properties.HideMenuOnFirstPage = _hideMenuOnFirstPage.Checked;
		}

		private void _menuLabel_KeyUp(object sender, KeyEventArgs e)
		{
			if(_disableEvents) return;
			if(e.KeyCode == Keys.Return)
			{
				setMenuLabel();
			}
		}

		private void _menuLabel_Leave(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			setMenuLabel();
		}

		private void __menuScrollSpeedExternal_KeyUp(object sender, KeyEventArgs e)
		{
			if(_disableEvents) return;
			if(e.KeyCode == Keys.Return)
			{
				setMenuScrollSpeedExternal();
			}
		}

		private void __menuScrollSpeedExternal_Leave(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			setMenuScrollSpeedExternal();
		}

		private void _showActivitySets_CheckedChanged(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			_properties.ShowActivitySets = _showActivitySets.Checked;
		}

		private void _showPhases_CheckedChanged(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			_properties.ShowPhases = _showPhases.Checked;
		}

		private void _waitText_KeyUp(object sender, KeyEventArgs e)
		{
			if(_disableEvents) return;
			if(e.KeyCode == Keys.Return)
			{
				setWaitText();
			}
		}

		private void _waitText_Leave(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			setWaitText();
		}

		/// <summary>
		/// Not wired to the grid itself; ProcessCmdKey forwards Delete here.
		/// </summary>
		private void _projectTypesGrid_KeyUp(object sender, KeyEventArgs e)
		{
			if(_disableEvents) return;
			if(e.KeyCode == Keys.Delete)
			{
				removeSelectedTypes();
			}
		}

		/// <summary>
		/// Delete with rows selected is taken before the grid sees it: Mono's DataGrid hands KeyUp
		/// to its edit box, so the types stayed, and the key went on to other windows' shortcuts.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Delete is taken only when focus is inside the types grid and at least one row is
			// selected; otherwise it passes on, so Delete keeps working in the text boxes.
			if(keyData == Keys.Delete && _projectTypesGrid.ContainsFocus && getDataGridSelectedRows(_projectTypesGrid).Length > 0)
			{
				_projectTypesGrid_KeyUp(_projectTypesGrid, new KeyEventArgs(keyData));
				// Returning true marks the key as handled, so it goes no further.
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void _flashTheme_KeyUp(object sender, KeyEventArgs e)
		{
			if(_disableEvents) return;
			if(e.KeyCode == Keys.Return)
			{
				setFlashTheme();
			}
		}

		private void _flashTheme_Leave(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			setFlashTheme();
		}

		private void _exitLinkUrl_KeyUp(object sender, KeyEventArgs e)
		{
			if(_disableEvents) return;
			if(e.KeyCode == Keys.Return)
			{
				setExitLinkUrl();
			}
		}

		private void _exitLinkUrl_Leave(object sender, EventArgs e)
		{
			if(_disableEvents) return;
			setExitLinkUrl();
		}

        private void _relativeNavigationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if(_disableEvents) return;
            setRelativePath();
        }

        /// <summary>
        /// This box has no KeyUp handler, so its value is written only when focus leaves it.
        /// </summary>
        private void projectEndPageTextBox_Leave(object sender, EventArgs e)
        {
            if(_disableEvents) return;
            setProjectEndPage();
        }

        /// <summary>
        /// The filter string comes from localized resources.
        /// </summary>
        private void getProjectEndPageFromFileButton_Click(object sender, System.EventArgs e)
        {
            string fileFilter = ResourceFacade.Instance.GetString("Components.PrjCustPropEdit.ProjectendPageFileFilter");

            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = fileFilter;

                if (dlg.ShowDialog(this.FindForm()) != DialogResult.OK)
                    return;

                // Loads the chosen file's whole text into the box, not its path; the reader
                // detects the encoding from a byte order mark.
                using (StreamReader reader = new StreamReader(dlg.FileName, true))
                {
                    projectEndPageTextBox.Text = reader.ReadToEnd();
                }

                // Setting Text in code raises no Leave event, so the value is written to the
                // properties here.
                setProjectEndPage();
            }
        }
		#endregion

		#endregion

	}
}
