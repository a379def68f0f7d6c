/*
 * Edits one workflow item (an activity, activity set, phase or action) in a WinForms panel: its
 * name, description, script list, purpose rule, purposes, auto-close state, predecessor and
 * successor links and, for activities only, an interview-session flag. Setting DataSource binds an
 * item, subscribes to its change and collection events and fills the controls. The Load handler
 * wires the control events, sets up the grid styles and sets the name pattern. Most edits become
 * commands, run through the CommandStack when one is set or executed directly otherwise, and the
 * model's events then redraw the affected views; the interview-session flag is instead written
 * straight into StaticData. The _disableEvents flag is raised while controls are filled, so their
 * handlers don't send displayed values back, and script browsing fetches the server's script list
 * once, reusing the project's login or prompting for one.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Zenleza.OC.Shared;
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.Localization;
using System.Collections;
using Zenleza.OC.AdminServiceWrapper;
using System.Configuration;
using Zenleza.OC.OCMS.Plugins.Dialogs;
using Zenleza.OC.OCMS.WorkflowEditor.Util;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.OCMS.WorkflowEditor.Editors;
using Cursors = Zenleza.OC.OCMS.WorkflowEditor.Util.Cursors;
using Zenleza.OC.Design.Common.Controls;
using ResourceDescriptor = Zenleza.OC.AdminServiceWrapper.ResourceDescriptor;
using System.Collections.Generic;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
    /// <summary>
    /// One instance can serve different items in turn: assigning DataSource again moves the
    /// OnChange subscription from the old item to the new one and redraws the controls.
    /// </summary>
    public class ItemBaseEdit : UserControl
    {
        /// <summary>
        /// Key in the application's appSettings whose value is passed to GetResourceList as the
        /// resource type when the script list is fetched; a missing key makes AppSettings return
        /// null.
        /// </summary>
        private const string ScriptResourceTypeKey = "ScriptResourceTypeName";

        /// <summary>
        /// Looked up once when the type is initialized, and shown through the error provider when
        /// txtName_Validating rejects a name.
        /// </summary>
        private static readonly string duplicateNameMsg = ResourceFacade.Instance.GetMessage("msg_duplicate_entity_name");
        private static readonly string invalidNameMsg = ResourceFacade.Instance.GetMessage("msg_invalid_entity_name");

        /// <summary>
        /// Holds the name label's text as loaded from resources; the DataSource setter puts a
        /// localized kind of item before it, so the label's own text is not lost when items are
        /// bound again.
        /// </summary>
        private readonly string _activityInternalIdText;
        private Button _editPurposeRuleButton;
        /// <summary>
        /// The four items of ctxPurposeRule; each appends the dropped purpose joined with AND, OR,
        /// AND NOT or OR NOT.
        /// </summary>
        private CloneableToolStripMenuItem andMenuItem;
        private CloneableToolStripMenuItem andNotMenuItem;
        private CheckBox attemptAutoClose;
        private Button browseScriptRefButton;
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip ctxPurposeRule;
        private ErrorProvider errorProvider1;
        private Label lblDescription;
        private Label lblName;

        private Label lblPredecessors;

        private Label lblPurposeRule;

        private Label lblPurposes;

        private Label lblScriptRef;

        private Label lblSuccessors;

        private ListBox lstPurposes;

        private CloneableToolStripMenuItem orMenuItem;

        private CloneableToolStripMenuItem orNotMenuItem;

        /// <summary>
        /// Shows the item's predecessor links; a Delete key press here is taken by ProcessCmdKey.
        /// </summary>
        private DataGrid predecessorsGrid;

        private DataGrid successorsGrid;

        private ToolTip toolTip1;

        private TextBox txtDescription;

        private Zenleza.OC.Design.Common.LegacyFramework.RegExTextBox txtName;

        private TextBox txtPurposeRule;
        private CheckBox chbEnableInterviewSession;

        private TextBox txtScriptRef;

        /// <summary>
        /// When null, commands are executed directly and are not recorded for undo/redo.
        /// </summary>
        private CommandStack _cmdStack;

        /// <summary>
        /// Cache of the server's script list, filled by the first getResourceDescriptors call that
        /// gets a token and server, and reused afterwards even if Server or SecurityToken are set
        /// again.
        /// </summary>
        private ResourceDescriptorCollection _descriptors;

        /// <summary>
        /// True while displayData writes model values into the controls; the change, leave and key
        /// handlers check it so the values being filled aren't sent back as commands, and the grid
        /// refreshers skip while it is set.
        /// </summary>
        private bool _disableEvents;

        /// <summary>
        /// Besides hiding the grids, this stops displayPredecesors and displaySuccessors from
        /// binding them.
        /// </summary>
        private bool _hidePredecessorsAndSuccessors;

        private ItemBase _itemBase;

        /// <summary>
        /// Delegate for ItemBase_Changed, created in the Load handler; the same instance is used
        /// for subscribing to and unsubscribing from the item's OnChange.
        /// </summary>
        private EventHandler _itemChanged;

        /// <summary>
        /// Together with _server and _credentials, filled either by the host through the properties
        /// or by promptForLoginInfo.
        /// </summary>
        private string _securityToken;

        private string _server;
        private Credentials _credentials;

        /// <summary>
        /// Mouse button held during the last DragOver on the purpose rule box; it decides at drop
        /// time whether the operator menu is shown.
        /// </summary>
        private MouseButtons dragButton;

        /// <summary>
        /// Purpose name from the last drop on the rule box, kept until a menu item or the
        /// left-button path appends it, after which AppendPurposeToRule clears it.
        /// </summary>
        private string droppedPurposeName;

        public ItemBaseEdit()
        {
            InitializeComponent();
            // InitializeComponent has already applied resources, so this captures the localized
            // label text.
            _activityInternalIdText = lblName.Text;
        }

        protected override void Dispose(bool disposing)
        {
            // The control handlers and the item's OnChange subscription are detached before the
            // designer's component container is disposed.
            if (disposing)
            {
                if (components != null)
                {
                    RemoveControlEventHandlers();
                    removeEventHandlers();
                    components.Dispose();
                }

            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemBaseEdit));
            this.lblName = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblScriptRef = new System.Windows.Forms.Label();
            this.txtScriptRef = new System.Windows.Forms.TextBox();
            this.lblPurposeRule = new System.Windows.Forms.Label();
            this.txtPurposeRule = new System.Windows.Forms.TextBox();
            this.lblPredecessors = new System.Windows.Forms.Label();
            this.lblSuccessors = new System.Windows.Forms.Label();
            this.lblPurposes = new System.Windows.Forms.Label();
            this.lstPurposes = new System.Windows.Forms.ListBox();
            this.predecessorsGrid = new System.Windows.Forms.DataGrid();
            this.successorsGrid = new System.Windows.Forms.DataGrid();
            this.browseScriptRefButton = new System.Windows.Forms.Button();
            this._editPurposeRuleButton = new System.Windows.Forms.Button();
            this.txtName = new Zenleza.OC.Design.Common.LegacyFramework.RegExTextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.attemptAutoClose = new System.Windows.Forms.CheckBox();
            this.ctxPurposeRule = new System.Windows.Forms.ContextMenuStrip();
            this.andMenuItem = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            this.orMenuItem = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            this.andNotMenuItem = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            this.orNotMenuItem = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.chbEnableInterviewSession = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.predecessorsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.successorsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // lblDescription
            // 
            this.lblDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.toolTip1.SetToolTip(this.txtDescription, resources.GetString("txtDescription.ToolTip"));
            // 
            // lblScriptRef
            // 
            this.lblScriptRef.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblScriptRef, "lblScriptRef");
            this.lblScriptRef.Name = "lblScriptRef";
            // 
            // txtScriptRef
            // 
            resources.ApplyResources(this.txtScriptRef, "txtScriptRef");
            this.txtScriptRef.Name = "txtScriptRef";
            this.toolTip1.SetToolTip(this.txtScriptRef, resources.GetString("txtScriptRef.ToolTip"));
            this.txtScriptRef.Leave += new System.EventHandler(this.txtScriptRef_Leave);
            this.txtScriptRef.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtScriptRef_KeyUp);
            // 
            // lblPurposeRule
            // 
            this.lblPurposeRule.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblPurposeRule, "lblPurposeRule");
            this.lblPurposeRule.Name = "lblPurposeRule";
            // 
            // txtPurposeRule
            // 
            this.txtPurposeRule.AllowDrop = true;
            resources.ApplyResources(this.txtPurposeRule, "txtPurposeRule");
            this.txtPurposeRule.Name = "txtPurposeRule";
            this.toolTip1.SetToolTip(this.txtPurposeRule, resources.GetString("txtPurposeRule.ToolTip"));
            this.txtPurposeRule.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtPurposeRule_DragDrop);
            this.txtPurposeRule.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtPurposeRule_DragEnter);
            this.txtPurposeRule.DragOver += new System.Windows.Forms.DragEventHandler(this.txtPurposeRule_DragOver);
            // 
            // lblPredecessors
            // 
            this.lblPredecessors.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblPredecessors, "lblPredecessors");
            this.lblPredecessors.Name = "lblPredecessors";
            // 
            // lblSuccessors
            // 
            this.lblSuccessors.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblSuccessors, "lblSuccessors");
            this.lblSuccessors.Name = "lblSuccessors";
            // 
            // lblPurposes
            // 
            resources.ApplyResources(this.lblPurposes, "lblPurposes");
            this.lblPurposes.Name = "lblPurposes";
            // 
            // lstPurposes
            // 
            resources.ApplyResources(this.lstPurposes, "lstPurposes");
            this.lstPurposes.BackColor = System.Drawing.SystemColors.Control;
            this.lstPurposes.Name = "lstPurposes";
            this.toolTip1.SetToolTip(this.lstPurposes, resources.GetString("lstPurposes.ToolTip"));
            // 
            // predecessorsGrid
            // 
            this.predecessorsGrid.AllowDrop = true;
            this.predecessorsGrid.AllowSorting = false;
            resources.ApplyResources(this.predecessorsGrid, "predecessorsGrid");
            this.predecessorsGrid.CaptionVisible = false;
            this.predecessorsGrid.DataMember = "";
            this.predecessorsGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.predecessorsGrid.Name = "predecessorsGrid";
            this.predecessorsGrid.RowHeaderWidth = 15;
            this.toolTip1.SetToolTip(this.predecessorsGrid, resources.GetString("predecessorsGrid.ToolTip"));
            this.predecessorsGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.predecessorsGrid_DragDrop);
            // 
            // successorsGrid
            // 
            this.successorsGrid.AllowDrop = true;
            resources.ApplyResources(this.successorsGrid, "successorsGrid");
            this.successorsGrid.CaptionVisible = false;
            this.successorsGrid.DataMember = "";
            this.successorsGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.successorsGrid.Name = "successorsGrid";
            this.successorsGrid.RowHeaderWidth = 15;
            this.toolTip1.SetToolTip(this.successorsGrid, resources.GetString("successorsGrid.ToolTip"));
            this.successorsGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.successorsGrid_DragDrop);
            // 
            // browseScriptRefButton
            // 
            resources.ApplyResources(this.browseScriptRefButton, "browseScriptRefButton");
            this.browseScriptRefButton.Name = "browseScriptRefButton";
            this.browseScriptRefButton.Click += new System.EventHandler(this.browseScriptRefButton_Click);
            // 
            // _editPurposeRuleButton
            // 
            resources.ApplyResources(this._editPurposeRuleButton, "_editPurposeRuleButton");
            this._editPurposeRuleButton.Name = "_editPurposeRuleButton";
            this._editPurposeRuleButton.Click += new System.EventHandler(this._editPurposeRuleButton_Click);
            // 
            // txtName
            // 
            this.txtName.AlertText = "";
            this.txtName.AllowDrop = true;
            this.txtName.AllowInvalidText = true;
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.ChangeInvalidTextOnLeave = false;
            this.txtName.DisplayAlert = true;
            this.errorProvider1.SetIconPadding(this.txtName, ((int)(resources.GetObject("txtName.IconPadding"))));
            this.txtName.Name = "txtName";
            this.txtName.RegularExpression = null;
            this.toolTip1.SetToolTip(this.txtName, resources.GetString("txtName.ToolTip"));
            this.txtName.Validated += new System.EventHandler(this.txtName_Validated);
            this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.txtName_Validating);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 100;
            this.toolTip1.AutoPopDelay = 30000;
            this.toolTip1.InitialDelay = 100;
            this.toolTip1.ReshowDelay = 20;
            this.toolTip1.ShowAlways = true;
            // 
            // attemptAutoClose
            // 
            resources.ApplyResources(this.attemptAutoClose, "attemptAutoClose");
            this.attemptAutoClose.Checked = true;
            this.attemptAutoClose.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.attemptAutoClose.Name = "attemptAutoClose";
            this.toolTip1.SetToolTip(this.attemptAutoClose, resources.GetString("attemptAutoClose.ToolTip"));
            // 
            // ctxPurposeRule
            // 
            this.ctxPurposeRule.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.andMenuItem,
            this.orMenuItem,
            this.andNotMenuItem,
            this.orNotMenuItem});
            // 
            // andMenuItem
            // 
            this.andMenuItem.MergeIndex = 0;
            resources.ApplyResources(this.andMenuItem, "andMenuItem");
            this.andMenuItem.Click += new System.EventHandler(this.andMenuItem_Click);
            // 
            // orMenuItem
            // 
            this.orMenuItem.MergeIndex = 1;
            resources.ApplyResources(this.orMenuItem, "orMenuItem");
            this.orMenuItem.Click += new System.EventHandler(this.orMenuItem_Click);
            // 
            // andNotMenuItem
            // 
            this.andNotMenuItem.MergeIndex = 2;
            resources.ApplyResources(this.andNotMenuItem, "andNotMenuItem");
            this.andNotMenuItem.Click += new System.EventHandler(this.andNotMenuItem_Click);
            // 
            // orNotMenuItem
            // 
            this.orNotMenuItem.MergeIndex = 3;
            resources.ApplyResources(this.orNotMenuItem, "orNotMenuItem");
            this.orNotMenuItem.Click += new System.EventHandler(this.orNotMenuItem_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            resources.ApplyResources(this.errorProvider1, "errorProvider1");
            // 
            // chbEnableInterviewSession
            // 
            resources.ApplyResources(this.chbEnableInterviewSession, "chbEnableInterviewSession");
            this.chbEnableInterviewSession.Name = "chbEnableInterviewSession";
            this.chbEnableInterviewSession.UseVisualStyleBackColor = true;
            // 
            // ItemBaseEdit
            // 
            this.Controls.Add(this.chbEnableInterviewSession);
            this.Controls.Add(this.attemptAutoClose);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this._editPurposeRuleButton);
            this.Controls.Add(this.browseScriptRefButton);
            this.Controls.Add(this.successorsGrid);
            this.Controls.Add(this.predecessorsGrid);
            this.Controls.Add(this.lstPurposes);
            this.Controls.Add(this.lblPurposes);
            this.Controls.Add(this.lblSuccessors);
            this.Controls.Add(this.lblPredecessors);
            this.Controls.Add(this.txtPurposeRule);
            this.Controls.Add(this.lblPurposeRule);
            this.Controls.Add(this.txtScriptRef);
            this.Controls.Add(this.lblScriptRef);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblName);
            this.Name = "ItemBaseEdit";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ItemBaseEdit_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ItemBaseEdit_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.predecessorsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.successorsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Properties

        /// <summary>
        /// The setter's order matters. The old subscription is removed while _itemBase still points
        /// at the old item, and only then is the new one subscribed and displayed. The label prefix
        /// comes from the item's runtime type; an item of none of the four checked types keeps the
        /// previous label and checkbox visibility. Null clears the text fields.
        /// </summary>
        [Description("The ItemBase to edit"), Category("Data"), Browsable(false)]
        public ItemBase DataSource
        {
            get
            {
                return _itemBase;
            }
            set
            {
                if (_itemBase != null)
                {
                    removeEventHandlers();
                }

                _itemBase = value;

                addEventHandlers();

                displayData();

                if (_itemBase is Activity)
                {
                    // The localized prefix and the captured label text are joined by a single
                    // space.
                    lblName.Text = ResourceFacade.Instance.GetString("name_activity") + " " + _activityInternalIdText;
                    // Only activities show the interview-session checkbox, since displayData reads
                    // its value only from an activity's StaticData.
                    chbEnableInterviewSession.Visible = true;
                }
                else if (_itemBase is ActivitySet)
                {
                    lblName.Text = ResourceFacade.Instance.GetString("name_activity_set") + " " + _activityInternalIdText;
                    chbEnableInterviewSession.Visible = false;
                }
                else if (_itemBase is Phase)
                {
                    lblName.Text = ResourceFacade.Instance.GetString("name_phase") + " " + _activityInternalIdText;
                    chbEnableInterviewSession.Visible = false;
                }
                else if (_itemBase is Core.Action)
                {
                    lblName.Text = ResourceFacade.Instance.GetString("name_action") + " " + _activityInternalIdText;
                    chbEnableInterviewSession.Visible = false;
                }
            }
        }

        /// <summary>
        /// Hiding shrinks the control to 344 pixels. Showing grows it to at least 640 but leaves a
        /// taller height alone: 700 stays 700, while 500 becomes 640.
        /// </summary>
        [Category("Configuration"), Description("If true the Predecessor and Successor lists are not shown")]
        public bool HidePredecessorAndSuccessors
        {
            get
            {
                return _hidePredecessorsAndSuccessors;
            }
            set
            {
                _hidePredecessorsAndSuccessors = value;
                lblPredecessors.Visible = (!value);
                lblSuccessors.Visible = (!value);
                predecessorsGrid.Visible = (!value);
                successorsGrid.Visible = (!value);
                if (value)
                {
                    Height = 344;
                }
                else
                {
                    if (Height < 640)
                    {
                        Height = 640;
                    }
                }
            }
        }

        /// <summary>
        /// Each change method checks this per call, so it can be set or replaced at any time.
        /// </summary>
        [Category("Configuration"), Description("The commandstack to use for Undo/Redo operations"), Browsable(false)]
        public CommandStack CommandStack
        {
            get { return _cmdStack; }
            set { _cmdStack = value; }
        }

        /// <summary>
        /// When left null, the first script browse calls promptForLoginInfo, which fills this
        /// field, Server and Credentials together.
        /// </summary>
        [Browsable(false), Category("Appearance"), Description("The Security Token to use for opening resources")]
        public string SecurityToken
        {
            get { return _securityToken; }
            set { _securityToken = value; }
        }

        [Browsable(false), Category("Appearance"), Description("The Server to use for opening resources")]
        public string Server
        {
            get { return _server; }
            set { _server = value; }
        }

        /// <summary>
        /// getResourceDescriptors converts this with ToWebServiceCredentials for the
        /// TransferService call.
        /// </summary>
        [Browsable(false)]
        public Credentials Credentials
        {
            get { return this._credentials; }
            set { this._credentials = value; }
        }
        #endregion

        /// <summary>
        /// Copies the item's fields into the controls while _disableEvents is set, under a wait
        /// cursor that the finally block restores.
        /// </summary>
        private void displayData()
        {
            _disableEvents = true;

            Cursors.SetCursor(System.Windows.Forms.Cursors.WaitCursor);
            try
            {
                if (_itemBase != null)
                {
                    txtName.Text = _itemBase.Name;
                    txtDescription.Text = _itemBase.Description;
                    // Scripts are shown as one string built by SetItemBaseScriptRefCommand, the
                    // same command class that later receives the edited text in changeScriptRef.
                    txtScriptRef.Text = SetItemBaseScriptRefCommand.ConvertStriptsToString(_itemBase.Scripts);
                    txtPurposeRule.Text = _itemBase.PurposeRule;

                    // Pick state for Attempt Auto Close
                    if (_itemBase.AutoCloseIfPossible == null)
                        attemptAutoClose.CheckState = CheckState.Indeterminate;
                    else if (_itemBase.AutoCloseIfPossible == true)
                        attemptAutoClose.CheckState = CheckState.Checked;
                    else if (_itemBase.AutoCloseIfPossible == false)
                        attemptAutoClose.CheckState = CheckState.Unchecked;

                    var activity = _itemBase as Core.Activity;

                    //In case that item is an activity, set 'Enabled interview session' checkbox
                    if (activity != null)
                    {
                        string enabledSessionPropValue;
                        // A missing CachingEnabled entry shows as checked. A value that is present
                        // but doesn't parse as a bool, such as "yes", leaves the checkbox as it
                        // was.
                        if (activity.StaticData.TryGetValue("CachingEnabled", out enabledSessionPropValue))
                        {
                            bool boolVal;
                            if (bool.TryParse(enabledSessionPropValue, out boolVal))
                            {
                                this.chbEnableInterviewSession.Checked = boolVal;
                            }
                        }
                        else
                            this.chbEnableInterviewSession.Checked = true;
                    }
                }
                else
                {
                    // Clearing these boxes sends nothing back to a model, because _disableEvents
                    // is still set.
                    txtName.Text = string.Empty;
                    txtDescription.Text = "";
                    txtScriptRef.Text = "";
                    txtPurposeRule.Text = "";
                    attemptAutoClose.CheckState = CheckState.Indeterminate;
                }
                // displayPurposes doesn't check _disableEvents, so it runs here while the flag is
                // still set.
                displayPurposes();

                // Cleared before the grids are filled, because displayPredecesors and
                // displaySuccessors return at once while the flag is set.
                _disableEvents = false;

                displayPredecesors();
                displaySuccessors();
            }
            finally
            {
                Cursors.SetCursor(System.Windows.Forms.Cursors.Default);
            }

        }
        /// <summary>
        /// Attached from the Load handler; RemoveControlEventHandlers mirrors this list.
        /// </summary>
        private void addControlEventHandlers()
        {
            txtName.Leave += new EventHandler(txtName_Leave);
            txtName.KeyUp += new KeyEventHandler(this.txtName_KeyUp);
            txtDescription.Leave += new EventHandler(txtDescription_Leave);
            txtScriptRef.KeyUp += new KeyEventHandler(txtScriptRef_KeyUp);
            txtPurposeRule.Leave += new EventHandler(txtPurposeRule_Leave);
            txtPurposeRule.KeyUp += new KeyEventHandler(txtPurposeRule_KeyUp);
            // Both grids share one drag-enter rule.
            DragEventHandler decessorsDragEnter = new DragEventHandler(X_Decessors_DragEnter);

            predecessorsGrid.DragEnter += decessorsDragEnter;
            successorsGrid.DragEnter += decessorsDragEnter;

            lstPurposes.DragEnter += new DragEventHandler(Purposes_DragEnter);
            lstPurposes.DragDrop += new DragEventHandler(Purposes_DragDrop);
            attemptAutoClose.CheckStateChanged += new EventHandler(attemptAutoClose_CheckStateChanged);
            chbEnableInterviewSession.CheckedChanged += new EventHandler(chbEnabledInterviewSession_CheckChanged);
        }

        private void chbEnabledInterviewSession_CheckChanged(object sender, EventArgs e)
        {
            // Writes straight to StaticData without a command, so this change doesn't go on the
            // undo stack. It is skipped while displayData sets Checked and when no item is bound.
            if (_disableEvents || _itemBase == null)
            {
                return;
            }
            this._itemBase.StaticData["CachingEnabled"] = chbEnableInterviewSession.Checked.ToString();
        }

        /// <summary>
        /// Called from Dispose. A newly built delegate removes the matching subscription, because
        /// delegates compare equal by target and method.
        /// </summary>
        private void RemoveControlEventHandlers()
        {
            txtName.Leave -= new EventHandler(txtName_Leave);
            txtName.KeyUp -= new KeyEventHandler(this.txtName_KeyUp);
            txtDescription.Leave -= new EventHandler(txtDescription_Leave);
            txtScriptRef.KeyUp -= new KeyEventHandler(this.txtScriptRef_KeyUp);
            txtPurposeRule.Leave -= new EventHandler(txtPurposeRule_Leave);
            txtPurposeRule.KeyUp -= new KeyEventHandler(this.txtPurposeRule_KeyUp);
            DragEventHandler decessorsDragEnter = new DragEventHandler(X_Decessors_DragEnter);
            predecessorsGrid.DragEnter -= decessorsDragEnter;
            successorsGrid.DragEnter -= decessorsDragEnter;

            lstPurposes.DragEnter -= new DragEventHandler(Purposes_DragEnter);
            lstPurposes.DragDrop -= new DragEventHandler(Purposes_DragDrop);
            attemptAutoClose.CheckStateChanged -= new EventHandler(attemptAutoClose_CheckStateChanged);
            chbEnableInterviewSession.CheckedChanged -= new EventHandler(chbEnabledInterviewSession_CheckChanged);
        }

        /// <summary>
        /// Subscribes to the item's OnChange and to the add and remove events of its Predecessors,
        /// Successors and Purposes collections, so that each collection change redraws only the
        /// affected list.
        /// </summary>
        private void addEventHandlers()
        {
            if (_itemBase == null)
            {
                return;
            }
            _itemBase.OnChange += _itemChanged;
            _itemBase.Predecessors.OnItemAdded += new EntityCollectionEventHandler(Predecessors_OnItemAdded);
            _itemBase.Predecessors.OnItemRemoved += new EntityCollectionEventHandler(Predecessors_OnItemRemoved);
            _itemBase.Successors.OnItemAdded += new EntityCollectionEventHandler(Successors_OnItemAdded);
            _itemBase.Successors.OnItemRemoved += new EntityCollectionEventHandler(Successors_OnItemRemoved);
            _itemBase.Purposes.OnItemAdded += new EntityCollectionEventHandler(Purposes_OnItemAdded);
            _itemBase.Purposes.OnItemRemoved += new EntityCollectionEventHandler(Purposes_OnItemRemoved);

        }
        /// <summary>
        /// Detaches the OnChange subscription from the current item; called by the DataSource
        /// setter before the field is replaced, and by Dispose.
        /// </summary>
        private void removeEventHandlers()
        {
            if (_itemBase == null)
            {
                return;
            }
            _itemBase.OnChange -= _itemChanged;
        }
        /// <summary>
        /// Both styles use the MappingName "ArrayList" because WinForms matches a table style to an
        /// ArrayList data source by that name, and the display methods bind ArrayLists of
        /// PredecessorRefGridItem. The text columns read PredecessorName or SuccessorName and the
        /// bool columns read UseNestedReset; AllowNull is false, so the checkbox has two states
        /// only.
        /// </summary>
        private void setupDataGrids()
        {
            DataGridTableStyle ts1 = ControlDefaults.GetDefaultDataGridTableStyle();
            ts1.MappingName = "ArrayList";
            DataGridTableStyle ts2 = ControlDefaults.GetDefaultDataGridTableStyle();
            ts2.MappingName = "ArrayList";

            DataGridTextBoxColumn textCol = new DataGridTextBoxColumn();
            textCol.MappingName = "PredecessorName";
            textCol.HeaderText = "Name";
            textCol.Width = 200;
            textCol.ReadOnly = true;
            ts1.GridColumnStyles.Add(textCol);

            DataGridTextBoxColumn textCol2 = new DataGridTextBoxColumn();
            textCol2.MappingName = "SuccessorName";
            textCol2.HeaderText = "Name";
            textCol2.Width = 200;
            textCol2.ReadOnly = true;
            ts2.GridColumnStyles.Add(textCol2);

            DataGridBoolColumn boolCol = new DataGridBoolColumn();
            boolCol.MappingName = "UseNestedReset";
            boolCol.HeaderText = "Nested reset";
            boolCol.AllowNull = false;
            ts1.GridColumnStyles.Add(boolCol);

            DataGridBoolColumn boolCol2 = new DataGridBoolColumn();
            boolCol2.MappingName = "UseNestedReset";
            boolCol2.HeaderText = "Nested reset";
            boolCol2.AllowNull = false;
            ts2.GridColumnStyles.Add(boolCol2);

            // Styles are added only if the successor grid has none, so a second Load doesn't stack
            // duplicate styles.
            if (successorsGrid.TableStyles.Count == 0)
            {
                successorsGrid.TableStyles.Add(ts2);
                predecessorsGrid.TableStyles.Add(ts1);
            }
        }
        /// <summary>
        /// Rebuilds the grid from scratch by wrapping each PredecessorRef in a grid item and
        /// rebinding. As a result, grid row i matches Predecessors[i], which deletePredecessor
        /// relies on.
        /// </summary>
        private void displayPredecesors()
        {
            if (_disableEvents || _hidePredecessorsAndSuccessors)
            {
                return;
            }
            if (null != _itemBase)
            {
                ArrayList predecessors = new ArrayList();
                foreach (PredecessorRef pred in _itemBase.Predecessors)
                {
                    predecessors.Add(new PredecessorRefGridItem(pred));
                }
                predecessorsGrid.SetDataBinding(predecessors, "");
            }
        }
        /// <summary>
        /// Successors are also held as PredecessorRef objects; this grid reads the SuccessorName
        /// column from the same wrapper type.
        /// </summary>
        private void displaySuccessors()
        {
            if (_disableEvents || _hidePredecessorsAndSuccessors)
            {
                return;
            }
            if (null != _itemBase)
            {
                ArrayList successors = new ArrayList();
                foreach (PredecessorRef succ in _itemBase.Successors)
                {
                    successors.Add(new PredecessorRefGridItem(succ));
                }
                successorsGrid.SetDataBinding(successors, "");
            }
        }
        /// <summary>
        /// Lists purpose names in collection order; BeginUpdate and EndUpdate keep the list from
        /// repainting while it is rebuilt.
        /// </summary>
        private void displayPurposes()
        {
            lstPurposes.BeginUpdate();
            lstPurposes.Items.Clear();
            if (_itemBase != null)
            {
                foreach (PurposeRef purpose in _itemBase.Purposes)
                {
                    lstPurposes.Items.Add(purpose.Purpose.Name);
                }
            }
            lstPurposes.EndUpdate();
        }
        /// <summary>
        /// Called from txtName_Validated, so the text has already passed the duplicate and pattern
        /// checks; unchanged text sends no command.
        /// </summary>
        private void changeName()
        {
            if (_itemBase == null || _itemBase.Name == txtName.Text)
            {
                return;
            }
            ChangeItemNameCommand cmd = new ChangeItemNameCommand(_itemBase, txtName.Text);
            // The same choice is made in each change, add and delete method: the command goes
            // through the stack for undo/redo when one is set, or is executed once with no undo
            // record.
            if (_cmdStack != null)
            {
                _cmdStack.Execute(cmd);
            }
            else
            {
                cmd.Execute();
            }
        }
        private void changeDescription()
        {
            // Called only from txtDescription_Leave, which has already made sure an item is bound.
            if (_itemBase.Description == txtDescription.Text)
            {
                return;
            }
            SetItemBaseDescriptionCommand cmd = new SetItemBaseDescriptionCommand(_itemBase, txtDescription.Text);
            if (_cmdStack != null)
            {
                _cmdStack.Execute(cmd);
            }
            else
            {
                cmd.Execute();
            }
        }
        private void changeScriptRef()
        {
            // This sends a command even when the text is unchanged: on Enter, on leaving the box,
            // and after a browse pick.
            SetItemBaseScriptRefCommand cmd = new SetItemBaseScriptRefCommand(_itemBase, txtScriptRef.Text);
            if (_cmdStack != null)
            {
                _cmdStack.Execute(cmd);
            }
            else
            {
                cmd.Execute();
            }
        }
        private void changePurposeRule()
        {
            // Captured before the command runs, so the box can be reset if the command aborts.
            string oldRule = _itemBase.PurposeRule;

            if (_itemBase.PurposeRule == txtPurposeRule.Text)
            {
                return;
            }
            SetItemBasePurposeRuleCommand cmd = new SetItemBasePurposeRuleCommand(_itemBase, txtPurposeRule.Text);
            if (_cmdStack != null)
            {
                _cmdStack.Execute(cmd);
            }
            else
            {
                cmd.Execute();
            }
            // Abort is read after execution. If the command rejected the rule, the box goes back
            // to the rule held before, rather than showing text the item doesn't hold.
            if (cmd.Abort)
            {
                txtPurposeRule.Text = oldRule;
            }
        }
        /// <summary>
        /// Checks run in this order: already a predecessor (silent no-op), already a successor
        /// (warning, since an item can't be both), would close a cycle (warning naming both items).
        /// Only after all three does the command run.
        /// </summary>
        private void addPredecessor(ItemBase item)
        {
            if (_itemBase == null)
            {
                return;
            }
            foreach (PredecessorRef predRef in _itemBase.Predecessors)
            {
                if (predRef.Predecessor == item)
                {
                    return;
                }
            }
            foreach (PredecessorRef successorRef in _itemBase.Successors)
            {
                if (successorRef.Successor == item)
                {
                    string msg = ResourceFacade.Instance.GetMessage("err_successor_exists");
                    string title = ResourceFacade.Instance.GetMessage("err_title_invalid_operation");
                    MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // The command is built before execution so its cycle check can be asked first; a
            // rejected command is simply dropped.
            AddItemBasePredecessorCommand cmd = new AddItemBasePredecessorCommand(_itemBase, item);

            // Ensure that this change will not cause a circular dependency
            if (cmd.WillCreateCircularDependency())
            {
                string msg = String.Format(ResourceFacade.Instance.GetMessage("err_circular_predecessor_or_successor"), _itemBase.Name, item.Name);
                string title = ResourceFacade.Instance.GetMessage("err_title_invalid_operation");
                MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (_cmdStack != null)
            {
                _cmdStack.Execute(cmd);
            }
            else
            {
                cmd.Execute();
            }
        }
        /// <summary>
        /// Mirror of addPredecessor with the roles swapped: an existing successor is ignored and an
        /// existing predecessor is refused with a warning.
        /// </summary>
        private void addSuccessor(ItemBase item)
        {
            if (_itemBase == null)
            {
                return;
            }
            foreach (PredecessorRef predRef in _itemBase.Successors)
            {
                if (predRef.Successor == item)
                {
                    return;
                }
            }
            foreach (PredecessorRef successorRef in _itemBase.Predecessors)
            {
                if (successorRef.Predecessor == item)
                {
                    string msg = ResourceFacade.Instance.GetMessage("err_predecessor_exists");
                    string title = ResourceFacade.Instance.GetMessage("err_title_invalid_operation");
                    MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            AddItemBaseSuccessorCommand cmd = new AddItemBaseSuccessorCommand(_itemBase, item);

            // Ensure that this change will not cause a circular dependency
            if (cmd.WillCreateCircularDependency())
            {
                string msg = String.Format(ResourceFacade.Instance.GetMessage("err_circular_predecessor_or_successor"), _itemBase.Name, item.Name);
                string title = ResourceFacade.Instance.GetMessage("err_title_invalid_operation");
                MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (_cmdStack != null)
            {
                _cmdStack.Execute(cmd);
            }
            else
            {
                cmd.Execute();
            }
        }
        /// <summary>
        /// idx is a grid row index. It indexes Predecessors directly because displayPredecesors
        /// lists the refs in collection order; a null entry is ignored.
        /// </summary>
        private void deletePredecessor(int idx)
        {
            if (_itemBase == null)
            {
                return;
            }
            PredecessorRef predRef = (PredecessorRef)_itemBase.Predecessors[idx];
            if (predRef == null)
            {
                return;
            }
            var cmd = new RemoveItemBasePredecessorCommand(_itemBase, predRef);

            if (_cmdStack != null)
            {
                _cmdStack.Execute(cmd);
            }
            else
            {
                cmd.Execute();
            }
        }
        /// <summary>
        /// Same row-to-collection rule as deletePredecessor, applied to Successors and
        /// successorsGrid.
        /// </summary>
        private void deleteSuccessor(int idx)
        {
            if (_itemBase == null)
            {
                return;
            }
            PredecessorRef predRef = (PredecessorRef)_itemBase.Successors[idx];
            if (predRef == null)
            {
                return;
            }
            var cmd = new RemoveItemBaseSuccessorCommand(_itemBase, predRef);

            if (_cmdStack != null)
            {
                _cmdStack.Execute(cmd);
            }
            else
            {
                cmd.Execute();
            }
        }
        /// <summary>
        /// Duplicates are found by reference, so the same Purpose object dropped twice is added
        /// once.
        /// </summary>
        private void addPurpose(Purpose value)
        {
            if (_itemBase == null)
            {
                return;
            }
            foreach (PurposeRef purposeRef in _itemBase.Purposes)
            {
                if (purposeRef.Purpose == value)
                {
                    return;
                }
            }
            var cmd = new AddItemBasePurposeCommand(_itemBase, value);

            if (_cmdStack != null)
            {
                _cmdStack.Execute(cmd);
            }
            else
            {
                cmd.Execute();
            }
        }
        /// <summary>
        /// The default used by a left-button drop on the rule box.
        /// </summary>
        private void AppendPurposeToRule(string name)
        {
            AppendPurposeToRule(name, "AND");
        }
        /// <summary>
        /// Chooses the joining text from how the rule ends. With name B and operator OR: an empty
        /// rule gives "B", "A and" gives "A and B", "A AND " gives "A AND B", "A" gives "A OR B"
        /// and "A " gives "A OR B". The two "and" checks ignore case and the chosen operator, so
        /// after a trailing AND the name is added with no OR.
        /// </summary>
        private void AppendPurposeToRule(string name, string operatorText)
        {
            string text;

            if (txtPurposeRule.Text.Length < 1)
                text = name;
            else if (txtPurposeRule.Text.ToLower().EndsWith("and"))
                text = " " + name;
            else if (txtPurposeRule.Text.ToLower().EndsWith("and "))
                text = name;
            else if (!txtPurposeRule.Text.EndsWith(" "))
                text = " " + operatorText + " " + name;
            else
                text = operatorText + " " + name;

            // Appending and then calling changePurposeRule commits the rule at once; the caret is
            // moved to the end for further typing.
            txtPurposeRule.AppendText(text);
            droppedPurposeName = null;
            changePurposeRule();
            txtPurposeRule.Focus();
            txtPurposeRule.SelectionStart = txtPurposeRule.Text.Length;
        }

        private static int[] getDataGridSelectedRows(DataGrid grid)
        {
            // Every bound row is checked, including rows scrolled out of view. The indices come
            // back in ascending order.
            ICollection boundRows = grid.DataSource as ICollection;
            int cnt = boundRows != null ? boundRows.Count : 0;
            ArrayList list = new ArrayList();
            for (int i = 0; i < cnt; i++)
            {
                if (grid.IsSelected(i))
                {
                    list.Add(i);
                }
            }
            // An empty array, not null, comes back when nothing is selected, so callers can test
            // Length.
            if (list.Count > 0)
            {
                return (int[])list.ToArray(typeof(int));
            }
            return new int[0];
        }
        /// <summary>
        /// Fetches the script list only once. Token and server come from the fields or from
        /// promptForLoginInfo; a null from either, as when the login dialog is cancelled, returns
        /// null and caches nothing. Errors are reported through the host application, and the
        /// current cache, possibly still null, is returned.
        /// </summary>
        private ResourceDescriptorCollection getResourceDescriptors()
        {
            try
            {
                if (_descriptors == null)
                {
                    string token = getSecurityToken();
                    if (token == null)
                    {
                        return null;
                    }
                    string server = getServer();
                    if (server == null)
                    {
                        return null;
                    }
                    string resourceType = ConfigurationManager.AppSettings[ScriptResourceTypeKey];
                    var svc = new TransferService(server);
                    svc.WebServiceCredentials = this.Credentials.ToWebServiceCredentials();

                    ResourceDescriptor[] descriptors = svc.GetResourceList(token, resourceType, null);
                    // Each service descriptor is copied into the dialog's own ResourceDescriptor
                    // type, which ResourceDescriptorPickerDialog takes.
                    _descriptors = new ResourceDescriptorCollection();
                    foreach (ResourceDescriptor descriptor in descriptors)
                    {
                        _descriptors.Add(new Zenleza.OC.OCMS.Plugins.Dialogs.ResourceDescriptor(descriptor.Name, descriptor.Text, descriptor.Description));
                    }
                }
            }
            catch (Exception e)
            {
                ((AbstractApplication)WorkflowEditor.HostApp).ShowPlugInError("An error occurred while trying to load the list of scripts", "General error", e);
            }
            return _descriptors;
        }
        /// <summary>
        /// Prompting fills token, server and credentials together, so a following getServer call
        /// finds _server set when the prompt succeeded and doesn't prompt again.
        /// </summary>
        private string getSecurityToken()
        {
            if (_securityToken == null)
            {
                promptForLoginInfo();
            }
            return _securityToken;
        }
        private string getServer()
        {
            if (_server == null)
            {
                promptForLoginInfo();
            }
            return _server;
        }
        private void promptForLoginInfo()
        {
            // Prefers the project's open connection. When the repository has a security token for
            // the item's owning project, its token, location and credentials are reused and no
            // dialog is shown.
            var info = ProjectRepository.Instance.GetProjectInformation((Project)_itemBase.Owner);

            if (info != null && info.SecurityToken != null)
            { //No need to login - we use the existing connection
                _securityToken = info.SecurityToken;
                _server = info.Location;
                _credentials = info.Credentials;
                return;
            }

            // Otherwise the login dialog is shown. On OK the server and credentials are stored and
            // a token comes from SecurityService.Login; cancelling leaves all three fields
            // unchanged.
            using (var dlg = new ServerUserNamePasswordDialog())
            {
                if (dlg.ShowDialog(this.FindForm()) == System.Windows.Forms.DialogResult.OK)
                {
                    _server = dlg.ServerName;
                    int securityLevel;
                    var svc = new SecurityService(_server);
                    this._credentials = new Credentials(dlg.UserName, dlg.Password, dlg.Domain, dlg.UseWindowsAuthentication, dlg.UseCurrentWindowsUser);
                    // Delegation is switched on for Windows authentication before Login runs.
                    svc.UseDelegationForRequests = _credentials.UseWindowsAuthentication;
                    _securityToken = svc.Login(dlg.UserName, dlg.Password, out securityLevel);
                }
            }
        }

        /// <summary>
        /// Maps the three-state checkbox to the nullable AutoCloseIfPossible and sends a
        /// PropertySettingCommand naming that property, but only when the value differs.
        /// </summary>
        private void ChangeAttemptAutoClose()
        {
            if (_itemBase == null)
                return;

            bool? newValue = CalculateActiveStateFromControl();
            if (newValue == _itemBase.AutoCloseIfPossible)
                return;

            var command = new PropertySettingCommand(_itemBase, newValue, "AutoCloseIfPossible");
            if (_cmdStack != null)
            {
                _cmdStack.Execute(command);
            }
            else
            {
                command.Execute();
            }
        }

        /// <summary>
        /// Checked maps to true, Unchecked to false and Indeterminate to null, the reverse of the
        /// mapping in displayData.
        /// </summary>
        private bool? CalculateActiveStateFromControl()
        {
            if (attemptAutoClose.CheckState == CheckState.Checked)
                return true;
            if (attemptAutoClose.CheckState == CheckState.Unchecked)
                return false;
            return null;
        }

        #region Event Handling

        /// <summary>
        /// Any OnChange from the bound item redraws all fields, except while a redraw is already
        /// under way.
        /// </summary>
        private void ItemBase_Changed(object sender, EventArgs e)
        {
            if (!_disableEvents)
            {
                displayData();
            }
        }
        private void ItemBaseEdit_Load(object sender, EventArgs e)
        {
            // The name pattern comes from the project repository. DisplayAlert is switched off so
            // that txtName_Validating reports problems through the error provider.
            txtName.RegularExpression = ProjectRepository.Instance.GetNamedEntityValidNameExpression();
            txtName.DisplayAlert = false;

            // Created here, before addEventHandlers uses it for the OnChange subscription.
            _itemChanged = new EventHandler(ItemBase_Changed);
            addControlEventHandlers();
            setupDataGrids();

            // An item assigned before Load is subscribed and displayed again, now that the handler
            // delegate and the grid styles exist.
            if (_itemBase != null)
            {
                addEventHandlers();
                displayData();
            }
        }
        private void txtDescription_Leave(object sender, EventArgs e)
        {
            // Leaving the description box commits it; the script and rule boxes also commit on
            // Enter.
            if (_disableEvents || _itemBase == null)
            {
                return;
            }
            changeDescription();
        }
        private void txtScriptRef_Leave(object sender, EventArgs e)
        {
            if (_disableEvents || _itemBase == null)
            {
                return;
            }
            changeScriptRef();
        }
        private void txtScriptRef_KeyUp(object sender, KeyEventArgs e)
        {
            if (_disableEvents || _itemBase == null)
            {
                return;
            }
            // Enter commits the script list without leaving the box.
            if (e.KeyCode == Keys.Return)
            {
                changeScriptRef();
            }
        }
        private void txtPurposeRule_Leave(object sender, EventArgs e)
        {
            if (_disableEvents || _itemBase == null)
            {
                return;
            }
            changePurposeRule();
        }
        private void txtPurposeRule_KeyUp(object sender, KeyEventArgs e)
        {
            if (_disableEvents || _itemBase == null)
            {
                return;
            }
            if (e.KeyCode == Keys.Return)
            {
                changePurposeRule();
            }
        }
        /// <summary>
        /// Offers Copy only for an activity set, activity or phase that is not the edited item and
        /// shares its Parent; the formats are tried in that order. In the other cases the effect
        /// isn't set here.
        /// </summary>
        private void X_Decessors_DragEnter(object sender, DragEventArgs e)
        {
            ItemBase item = null;
            if (e.Data.GetDataPresent(typeof(ActivitySet)))
            {
                item = (ItemBase)e.Data.GetData(typeof(ActivitySet));
            }
            else if (e.Data.GetDataPresent(typeof(Activity)))
            {
                item = (ItemBase)e.Data.GetData(typeof(Activity));
            }
            else if (e.Data.GetDataPresent(typeof(Phase)))
            {
                item = (ItemBase)e.Data.GetData(typeof(Phase));
            }
            if (item == null)
            {
                return;
            }
            if (_itemBase != null && item != _itemBase && item.Parent == _itemBase.Parent)
            {
                e.Effect = DragDropEffects.Copy;
            }
        }
        private void Predecessors_OnItemAdded(EntityCollection sender, EntityCollectionEventArgs e)
        {
            // Each collection event just rebuilds the matching grid or list.
            displayPredecesors();
        }
        private void Predecessors_OnItemRemoved(EntityCollection sender, EntityCollectionEventArgs e)
        {
            displayPredecesors();
        }
        private void Successors_OnItemAdded(EntityCollection sender, EntityCollectionEventArgs e)
        {
            displaySuccessors();
        }
        private void Successors_OnItemRemoved(EntityCollection sender, EntityCollectionEventArgs e)
        {
            displaySuccessors();
        }
        private void ItemBaseEdit_Paint(object sender, PaintEventArgs e)
        {
        }
        private void Purposes_OnItemAdded(EntityCollection sender, EntityCollectionEventArgs e)
        {
            displayPurposes();
        }
        private void Purposes_OnItemRemoved(EntityCollection sender, EntityCollectionEventArgs e)
        {
            displayPurposes();
        }

        private void txtPurposeRule_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts plain text or a purpose tree node; anything else shows no-drop.
            if (e.Data.GetDataPresent(typeof(string)) || e.Data.GetDataPresent(typeof(PurposeTreeNode)))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        private void txtPurposeRule_DragOver(object sender, DragEventArgs e)
        {
            // The button is recorded while dragging, because the drop handler needs to know which
            // button carried the drag.
            dragButton = Control.MouseButtons;
        }
        private void txtPurposeRule_DragDrop(object sender, DragEventArgs e)
        {
            // A tree node contributes its purpose's name, and a string is used as the name as it
            // is. A right-button drop opens the operator menu at the mouse position in this
            // control's coordinates, and the chosen item appends the name; other drops append it
            // with AND.
            if (e.Data.GetDataPresent(typeof(PurposeTreeNode)))
            {
                PurposeTreeNode node = (PurposeTreeNode)e.Data.GetData(typeof(PurposeTreeNode));
                Purpose purpose = node.Purpose;
                droppedPurposeName = purpose.Name;
            }
            else if (e.Data.GetDataPresent(typeof(string)))
            {
                droppedPurposeName = e.Data.GetData(typeof(string)) as string;
            }

            if (droppedPurposeName != null)
            {
                if (dragButton == MouseButtons.Right)
                {
                    ctxPurposeRule.Show(this, PointToClient(Control.MousePosition));
                }
                else
                {
                    AppendPurposeToRule(droppedPurposeName);
                }
            }
        }

        private void Purposes_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts a purpose node only if the owning project has a purpose of the same name;
            // other formats leave the effect unset.
            if (e.Data.GetDataPresent(typeof(PurposeTreeNode)))
            {
                foreach (Purpose purpose in _itemBase.Owner.ProjectPurposes)
                {
                    if (purpose.Name == ((PurposeTreeNode)e.Data.GetData(typeof(PurposeTreeNode))).Purpose.Name)
                    {
                        e.Effect = DragDropEffects.Copy;
                        return;
                    }
                }
                e.Effect = DragDropEffects.None;
            }
        }
        private void Purposes_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(PurposeTreeNode)))
            {
                PurposeTreeNode node = (PurposeTreeNode)e.Data.GetData(typeof(PurposeTreeNode));
                // addPurpose ignores the drop if that Purpose object is already linked.
                addPurpose(node.Purpose);
            }
        }
        private void predecessorsGrid_DragDrop(object sender, DragEventArgs e)
        {
            // The not-self and same-parent checks from X_Decessors_DragEnter are repeated here
            // before linking.
            if (e.Data.GetDataPresent(typeof(ActivitySet)))
            {
                ActivitySet set = (ActivitySet)e.Data.GetData(typeof(ActivitySet));
                if (set != _itemBase && set.Parent == _itemBase.Parent)
                {
                    addPredecessor(set);
                }
            }
            else if (e.Data.GetDataPresent(typeof(Activity)))
            {
                Activity activity = (Activity)e.Data.GetData(typeof(Activity));
                if (activity != _itemBase && activity.Parent == _itemBase.Parent)
                {
                    addPredecessor(activity);
                }
            }
            else if (e.Data.GetDataPresent(typeof(Phase)))
            {
                Phase phase = (Phase)e.Data.GetData(typeof(Phase));
                if (phase != _itemBase && phase.Parent == _itemBase.Parent)
                {
                    addPredecessor(phase);
                }
            }
        }
        private void successorsGrid_DragDrop(object sender, DragEventArgs e)
        {
            // Same drop rules as predecessorsGrid_DragDrop, but each dropped item becomes a
            // successor.
            if (e.Data.GetDataPresent(typeof(ActivitySet)))
            {
                ActivitySet set = (ActivitySet)e.Data.GetData(typeof(ActivitySet));
                if (set != _itemBase && set.Parent == _itemBase.Parent)
                {
                    addSuccessor(set);
                }
            }
            else if (e.Data.GetDataPresent(typeof(Activity)))
            {
                Activity activity = (Activity)e.Data.GetData(typeof(Activity));
                if (activity != _itemBase && activity.Parent == _itemBase.Parent)
                {
                    addSuccessor(activity);
                }
            }
            else if (e.Data.GetDataPresent(typeof(Phase)))
            {
                Phase phase = (Phase)e.Data.GetData(typeof(Phase));
                if (phase != _itemBase && phase.Parent == _itemBase.Parent)
                {
                    addSuccessor(phase);
                }
            }
        }
        /// <summary>
        /// Deletes from the highest selected index down, so the lower indices stay valid. With rows
        /// 1 and 3 selected, row 3 goes first; deleting row 1 first would shift the old row 3 to
        /// index 2.
        /// </summary>
        private void Grid_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete)
            {
                return;
            }
            // The sender decides which collection is changed, compared by reference with the two
            // grid fields.
            DataGrid grid = (DataGrid)sender;
            int[] selectedRows = getDataGridSelectedRows(grid);
            if (selectedRows.Length > 0)
            {
                if (grid == predecessorsGrid)
                {
                    for (int i = selectedRows.Length - 1; i >= 0; i--)
                    {
                        deletePredecessor(selectedRows[i]);
                    }
                }
                else if (grid == successorsGrid)
                {
                    for (int i = selectedRows.Length - 1; i >= 0; i--)
                    {
                        deleteSuccessor(selectedRows[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Delete in either grid is taken before the grid sees it: Mono's DataGrid otherwise
        /// removes the selected rows from its own copy of the list and hands KeyUp to its edit box,
        /// so the links stayed in the item, and a second Delete threw on the emptied copy.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Delete && (predecessorsGrid.ContainsFocus || successorsGrid.ContainsFocus))
            {
                // Returning true marks the key as handled, so it goes no further.
                Grid_KeyUp(predecessorsGrid.ContainsFocus ? predecessorsGrid : successorsGrid, new KeyEventArgs(keyData));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Loads the script list under a wait cursor and restores the cursor before the picker
        /// opens. On OK it appends the picked name after "; ", commits it, then rewrites the box
        /// from the item's Scripts so it shows the stored form. Failures, including those from the
        /// dialog, are reported through the host application.
        /// </summary>
        private void browseScriptRefButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursors.SetCursor(System.Windows.Forms.Cursors.WaitCursor);

                ResourceDescriptorCollection descriptors = getResourceDescriptors();

                Cursors.SetCursor(System.Windows.Forms.Cursors.Default);

                using (var dlg = new ResourceDescriptorPickerDialog(descriptors))
                {
                    dlg.Title = ResourceFacade.Instance.GetString("title_select_script");
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // For example, a box holding "S1" and a pick of "S2" give "S1; S2" before
                        // the command runs.
                        txtScriptRef.Text = txtScriptRef.Text + "; " + dlg.SelectedItem.Name;
                        changeScriptRef();

                        txtScriptRef.Text = SetItemBaseScriptRefCommand.ConvertStriptsToString(_itemBase.Scripts);
                    }
                }
            }
            catch (Exception ex)
            {
                Cursors.SetCursor(System.Windows.Forms.Cursors.Default);
                AbstractApplication app = (AbstractApplication)(WorkflowEditor.HostApp);
                app.ShowPlugInError(ResourceFacade.Instance.GetMessage("err_load_script_list"), ResourceFacade.Instance.GetMessage("err_title_error"), ex);

            }
        }

        private void _editPurposeRuleButton_Click(object sender, EventArgs e)
        {
            // The editor starts from the current box text and the project's purposes. On OK its
            // rule replaces the text and is committed at once, with changePurposeRule's abort
            // handling.
            using (var dlg = new PurposeRuleEditor(txtPurposeRule.Text, _itemBase.Owner.ProjectPurposes))
            {
                if (dlg.ShowDialog(this.FindForm()) == DialogResult.OK)
                {
                    txtPurposeRule.Text = dlg.GetRuleText();
                    changePurposeRule();
                }
            }
        }

        private static void txtName_Leave(object sender, EventArgs e)
        {
        }

        private void txtName_KeyUp(object sender, KeyEventArgs e)
        {
            if (_disableEvents || _itemBase == null)
                return;

            // Enter moves focus onward, which runs the name validation and, if it passes, the
            // rename in txtName_Validated.
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(txtName, true, true, true, true);
            }
        }

        private void attemptAutoClose_CheckStateChanged(object sender, EventArgs e)
        {
            // CheckStateChanged fires for all three states, so a move to or from Indeterminate is
            // committed too.
            if (_disableEvents || _itemBase == null)
                return;

            ChangeAttemptAutoClose();
        }

        private void andMenuItem_Click(object sender, EventArgs e)
        {
            // The menu items append the name kept from the right-button drop, each with its own
            // operator.
            AppendPurposeToRule(droppedPurposeName, "AND");
        }

        private void orMenuItem_Click(object sender, EventArgs e)
        {
            AppendPurposeToRule(droppedPurposeName, "OR");
        }

        private void andNotMenuItem_Click(object sender, EventArgs e)
        {
            AppendPurposeToRule(droppedPurposeName, "AND NOT");
        }

        private void orNotMenuItem_Click(object sender, EventArgs e)
        {
            AppendPurposeToRule(droppedPurposeName, "OR NOT");
        }

        private void txtName_Validating(object sender, CancelEventArgs e)
        {
            // Duplicate names are checked first and shown with their own message; otherwise the
            // RegExTextBox's pattern result decides. Cancelling keeps focus in the box with the
            // text selected, and passing clears the error.
            var textBox = sender as RegExTextBox;
            if (textBox != null)
            {
                if (ChangeItemNameCommand.IsDuplicateName(_itemBase, textBox.Text))
                {
                    e.Cancel = true;
                    this.errorProvider1.SetError(textBox, duplicateNameMsg);
                    textBox.SelectAll();
                    return;
                }

                e.Cancel = !textBox.IsValid;
                if (e.Cancel == true)
                {
                    this.errorProvider1.SetError(textBox, invalidNameMsg);
                    textBox.SelectAll();
                }
                else
                {
                    this.errorProvider1.SetError(textBox, "");
                }
            }
        }

        private void txtName_Validated(object sender, EventArgs e)
        {
            // WinForms raises Validated only when Validating wasn't cancelled, so only accepted
            // names reach changeName.
            this.changeName();
        }
        #endregion
    }
}
