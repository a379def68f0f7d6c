/*
 * Hosts a project editor in a docking document window: a tree of the project's roles, purposes and
 * content (phases, then activity sets, then activities, then either actions or one questionnaire)
 * beside a panel that shows an editor for the selected node. UI actions never change the tree
 * directly; they build commands and run them through one static undo/redo stack. The commands
 * change the model, and the model's collection and change events then insert, remove or retitle
 * tree nodes and mark the window as changed. Three hashtables map model objects to their tree
 * nodes so those event handlers can find parent nodes. The Load handler must run before anything
 * else is used: it creates the shared delegates, builds the tree, subscribes to the model and adds
 * the toolbar; the Closing handler offers to save.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Net;
using System.Web.Services.Protocols;
using System.Windows.Forms;

using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.OCMS.WorkflowEditor.Components;
using Zenleza.OC.OCMS.WorkflowEditor.Util;

using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Shared;

using WeifenLuo.WinFormsUI.Docking;

using Action = Zenleza.OC.Core.Action;
using Cursors = System.Windows.Forms.Cursors;
using WorkflowEditorPlugIn = Zenleza.OC.OCMS.WorkflowEditor.WorkflowEditor;

namespace Zenleza.OC.OCMS.WorkflowEditor.Editors
{
	/// <summary>
	/// Docking document window for one project; all mutable state belongs to the instance except
	/// the command stack, which is static.
	/// </summary>
	public class WorkflowEditor : DockContent
    {
        
        #region Event Handlers
        /// <summary>
        /// Raised by _DoSaveWorkflow before custom properties are copied into the project and
        /// before the repository save, so subscribers can still change what is written.
        /// </summary>
        public event EventHandler Saving;
        /// <summary>
        /// The null check is needed because an event with no subscribers is null and invoking it
        /// would throw.
        /// </summary>
        protected void OnSaving()
        {
            if (Saving != null)
                Saving(this, EventArgs.Empty);
        }
        #endregion

        #region Private Constants                    
        /// <summary>
        /// Indexes into imgProjectTree, which holds images keyed 0 to 12; each selected index
        /// equals its normal one, so a node keeps its icon when selected, and any new value must
        /// stay within that range.
        /// </summary>
        private const int IMG_PROJECT = 2;
		private const int IMG_PROJECT_SELECTED = 2;
		private const int IMG_PHASE = 3;
		private const int IMG_PHASE_SELECTED = 3;
		private const int IMG_ACTIVITYSET = 4;
		private const int IMG_ACTIVITYSET_SELECTED = 4;
		private const int IMG_QUESTIONAIRE = 6;
		private const int IMG_QUESTIONAIRE_SELECTED = 6;
		private const int IMG_ACTIVITY = 5;
		private const int IMG_ACTIVITY_SELECTED = 5;
		private const int IMG_ACTION = 7;
		private const int IMG_ACTION_SELECTED = 7;
		private const int IMG_PURPOSE = 8;
		private const int IMG_PURPOSE_SELECTED = 8;
		private const int IMG_WORKFLOWS = 9;
		private const int IMG_WORKFLOWS_SELECTED = 9;
		private const int IMG_PURPOSES = 10;
		private const int IMG_PURPOSES_SELECTED = 10;
		private const int IMG_ROLES = 11;
		private const int IMG_ROLES_SELECTED = 11;
		private const int IMG_ROLE = 12;
		private const int IMG_ROLE_SELECTED = 12;
        #endregion
                		
        #region Private Vars
		/// <summary>
		/// Designer container that owns the image lists and context menus; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Main menu merged into the host menu through each item's MergeAction and MergeIndex: File
		/// is matched, Save and Save As are inserted at positions 3 and 4, while Edit and Workflow
		/// replace the host's items.
		/// </summary>
		private System.Windows.Forms.MenuStrip mainMenu1;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem mnuEdit;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem mnuEditUndo;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem mnuEditRedo;
		private System.Windows.Forms.Panel pnlProjectTree;
		private System.Windows.Forms.Splitter spltVertical;
		private System.Windows.Forms.Panel pnlEditor;
		private System.Windows.Forms.TreeView tvProject;

        private System.Windows.Forms.ImageList imgProjectTree;
		/// <summary>
		/// One context menu per node type; each is handed to its nodes on creation, and
		/// setProjectTreeContextMenu puts it on the tree when a node is clicked.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip ctxWorkFlow;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxWorkFlowAddPhase;
		private System.Windows.Forms.ContextMenuStrip ctxRoles;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxRolesAddRole;
		private System.Windows.Forms.ContextMenuStrip ctxPurposes;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxPurposesAddPurpose;
		private System.Windows.Forms.ContextMenuStrip ctxPhase;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxPhaseAddActivitySet;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxPhaseRemovePhase;
		private System.Windows.Forms.ContextMenuStrip ctxActivitySet;
		private System.Windows.Forms.ToolStripSeparator menuItem4;
		private System.Windows.Forms.ToolStripSeparator menuItem6;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxActivitySetAddActivity;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxActivitySetRemove;
		private System.Windows.Forms.ContextMenuStrip ctxActivity;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxActivityAddAction;
		private System.Windows.Forms.ToolStripSeparator menuItem3;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxActivityRemove;
		private System.Windows.Forms.ContextMenuStrip ctxQuestionaire;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxQuestionaireRemove;
		private System.Windows.Forms.ContextMenuStrip ctxPurpose;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxPurposeRemove;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxActivityAddInterview;
		private System.Windows.Forms.ContextMenuStrip ctxAction;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxActionRemove;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem mnuFile;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem mnuFileSave;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem mnuFileSaveAs;
		private System.Windows.Forms.ImageList imgToolBar;
		private System.Windows.Forms.ToolStripSeparator menuItem2;
		/// <summary>
		/// Template menu: mergeContextMenus appends clones of its items to the other node menus,
		/// and setCutCopyPasteEnabledStatus enables or disables these original items.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip ctxCutCopyPaste;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxCutCopyPaste_Cut;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxCutCopyPaste_Copy;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxCutCopyPaste_Paste;
		private System.Windows.Forms.ToolStripSeparator menuItem5;
		private System.Windows.Forms.ToolStripSeparator menuItem7;
		private System.Windows.Forms.ToolStripSeparator menuItem8;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem mnuEditCut;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem mnuEditCopy;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem mnuEditPaste;
		private System.Windows.Forms.ToolStripSeparator menuItem9;
		private System.Windows.Forms.ToolStripSeparator menuItem10;
		private System.Windows.Forms.ToolStripSeparator menuItem11;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxQuestionaireEdit;
		private System.Windows.Forms.ToolStripSeparator menuItem13;
		private System.Windows.Forms.ContextMenuStrip ctxRole;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem ctxRoleRemove;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem mnuWorkflow;
		private Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem mnuPurposesOverview;

        /// <summary>
        /// Server name and credentials given through SetUserSetting; only the Save As path of
        /// _DoSaveWorkflow passes them to the repository.
        /// </summary>
        private string _servername;
        private Credentials _credentials;
        #endregion

        #region Constructors        
        /// <summary>
        /// Opens the project as editable, with saving allowed.
        /// </summary>
        public WorkflowEditor(Project workflow, OcmsApplication hostApp) : 
            this(workflow, hostApp, false)
        {}
        #endregion
        
        #region Implementation & Overrides        
        /// <summary>
        /// The project being edited; every command, title update and save works on this one object.
        /// </summary>
        private Project _workflow;
		private OcmsApplication _hostApp;
		/// <summary>
		/// Fixed branch nodes created in addProjectNode; addRole, bindToHelp and the purpose
		/// handlers compare or search them by reference.
		/// </summary>
		private Components.ContextMenuTreeNode _projectRoles;
		private PurposesRootNode _projectPurposes;
		private ProjectTreeNode _projectRoot;
        /// <summary>
        /// Stays true until HasChanged is first assigned; while true, closing asks nothing, even if
        /// the project reports itself modified.
        /// </summary>
        private bool isJustLoaded = true;
        private WorkflowTreeNode _workflowNode;
		/// <summary>
		/// These three maps take a model object to its tree node; the add-node methods find the
		/// parent node through them, and the create methods overwrite an entry when a new node is
		/// built for an object already present.
		/// </summary>
		private readonly Hashtable _activitySets = new Hashtable();
		private readonly Hashtable _activities = new Hashtable();
		private readonly Hashtable _actions = new Hashtable();
		/// <summary>
		/// Editor control per runtime type of edited object, so selecting another node of the same
		/// type reuses the same control.
		/// </summary>
		private readonly Hashtable _controlCache = new Hashtable();

		/// <summary>
		/// Purpose change handler kept in a field so the one delegate is attached in
		/// addPurposeItems and ProjectPurposes_OnItemAdded and detached in
		/// ProjectPurposes_OnItemRemoved.
		/// </summary>
		private EventHandler _onPurposeChanged;
		/// <summary>
		/// Static, so a single stack serves every editor instance in the process; its depth is read
		/// from the settings once, when the type is initialised.
		/// </summary>
		internal static readonly CommandStack _commands = new CommandStack(SettingsFacade.Instance.GetSettings().UndoLevels);
		
		/// <summary>
		/// Created in createEventHandlers, which must run before addEventHandlers attaches it to
		/// the form and the tree.
		/// </summary>
		private DragEventHandler ctrlEnterHandler;
		/// <summary>
		/// The node the next context-menu, cut/copy/paste, drag or help action applies to: set on
		/// mouse down (null over empty space), after selection and after a label edit.
		/// </summary>
		private System.Windows.Forms.TreeNode _clickedNode;
		/// <summary>
		/// Node whose editor is currently in the panel; the selection goes back to it when the
		/// panel cannot be cleared.
		/// </summary>
		private TreeNode _editingNode;
		/// <summary>
		/// Obtained from the repository in bindToData, added to Controls on Load and removed from
		/// the host's toolbars when the window closes.
		/// </summary>
		private ToolBar _toolBar;
		/// <summary>
		/// Copied from the selected node in setToolBarButtonsEnabled; they gate Ctrl+U and Ctrl+D
		/// and the toolbar arrow buttons.
		/// </summary>
		private bool _canMoveUp;
		private bool _canMoveDown;
		/// <summary>
		/// Title suffix: " (location)" for server projects and empty otherwise; HasChanged appends
		/// it after the name.
		/// </summary>
		private string location = string.Empty;
		/// <summary>
		/// Wrapper that routes custom property edits through the shared command stack; its XML is
		/// written to the project on every save.
		/// </summary>
		private readonly ProjectCustomPropertiesWrapper _customProperties;
		/// <summary>
		/// Help provider whose keyword bindToHelp changes to match the current node.
		/// </summary>
		private HelpProvider hlp = new HelpProvider();
		

		/// <summary>
		/// InitializeComponent must run first because mergeContextMenus clones menu items it
		/// creates; the tree is built later, in the Load handler.
		/// </summary>
		public WorkflowEditor(Project workflow, OcmsApplication hostApp, bool readOnly)
		{			
			InitializeComponent();
			_workflow = workflow;
			_hostApp = hostApp;
            _readOnly = readOnly;
			
			
			// Done once per instance; each call would append another set of cloned items to the
			// node menus.
			mergeContextMenus();

			//add support for global custom properties editor
			_customProperties = new ProjectCustomPropertiesWrapper(_commands, _workflow);
            // Any custom property change marks the window as changed.
            _customProperties.Changed += _customProperties_Changed;
		}

	    /// <summary>
	    /// Takes effect only on Save As; a plain Save ignores both values.
	    /// </summary>
	    public void SetUserSetting(string servername, Credentials credentials)
	    {
            _servername = servername;
            _credentials = credentials;
        }

        /// <summary>
        /// Only the designer container is disposed here; the cached editor controls and the toolbar
        /// are not released by this method.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
     
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer-generated: texts, sizes and images come from the resource file, and every menu
		/// and tree event handler in the class is wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowEditor));
			this.mainMenu1 = new System.Windows.Forms.MenuStrip();
			this.mnuFile = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.mnuFileSave = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.mnuFileSaveAs = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem12 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuEdit = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.mnuEditUndo = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.mnuEditRedo = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuEditCut = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.mnuEditCopy = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.mnuEditPaste = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.mnuWorkflow = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.mnuPurposesOverview = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.checkPurposeRulesMenuItem = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.previewProjectMenuItem = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.pnlProjectTree = new System.Windows.Forms.Panel();
			this.tvProject = new System.Windows.Forms.TreeView();
			this.imgProjectTree = new System.Windows.Forms.ImageList(this.components);
			this.spltVertical = new System.Windows.Forms.Splitter();
			this.pnlEditor = new System.Windows.Forms.Panel();
			this.ctxWorkFlow = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxWorkFlowAddPhase = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem9 = new System.Windows.Forms.ToolStripSeparator();
			this.ctxRoles = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxRolesAddRole = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.ctxPurposes = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxPurposesAddPurpose = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem11 = new System.Windows.Forms.ToolStripSeparator();
			this.ctxPhase = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxPhaseAddActivitySet = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.ctxPhaseRemovePhase = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.ctxActivitySet = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxActivitySetAddActivity = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.ctxActivitySetRemove = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.ctxActivity = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxActivityAddInterview = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.ctxActivityAddAction = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.ctxActivityRemove = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.ctxQuestionaire = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxQuestionaireEdit = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem13 = new System.Windows.Forms.ToolStripSeparator();
			this.ctxQuestionaireRemove = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.ctxPurpose = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxPurposeRemove = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem10 = new System.Windows.Forms.ToolStripSeparator();
			this.ctxAction = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxActionRemove = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem8 = new System.Windows.Forms.ToolStripSeparator();
			this.imgToolBar = new System.Windows.Forms.ImageList(this.components);
			this.ctxCutCopyPaste = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxCutCopyPaste_Cut = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.ctxCutCopyPaste_Copy = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.ctxCutCopyPaste_Paste = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.ctxRole = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxRoleRemove = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.ctxNodes = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.expandAllSeparatorMenuItem = new System.Windows.Forms.ToolStripSeparator();
			this.expandAllMenuItem = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.collapseAllMenuItem = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.previewProjectCtxMenuItem = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
			this.menuItem14 = new System.Windows.Forms.ToolStripSeparator();
			this.mainMenu1.SuspendLayout();
			this.pnlProjectTree.SuspendLayout();
			this.ctxWorkFlow.SuspendLayout();
			this.ctxRoles.SuspendLayout();
			this.ctxPurposes.SuspendLayout();
			this.ctxPhase.SuspendLayout();
			this.ctxActivitySet.SuspendLayout();
			this.ctxActivity.SuspendLayout();
			this.ctxQuestionaire.SuspendLayout();
			this.ctxPurpose.SuspendLayout();
			this.ctxCutCopyPaste.SuspendLayout();
			this.ctxRole.SuspendLayout();
			this.ctxNodes.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuEdit,
            this.mnuWorkflow});
			resources.ApplyResources(this.mainMenu1, "mainMenu1");
			this.mainMenu1.Name = "mainMenu1";
			// 
			// mnuFile
			// 
			this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileSave,
            this.mnuFileSaveAs,
            this.menuItem12});
			this.mnuFile.IsClick = false;
			this.mnuFile.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			this.mnuFile.MergeIndex = 0;
			this.mnuFile.Name = "mnuFile";
			resources.ApplyResources(this.mnuFile, "mnuFile");
			// 
			// mnuFileSave
			// 
			resources.ApplyResources(this.mnuFileSave, "mnuFileSave");
			this.mnuFileSave.IsClick = false;
			this.mnuFileSave.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.mnuFileSave.MergeIndex = 3;
			this.mnuFileSave.Name = "mnuFileSave";
			this.mnuFileSave.Click += new System.EventHandler(this.mnuFileSave_Click);
			// 
			// mnuFileSaveAs
			// 
			resources.ApplyResources(this.mnuFileSaveAs, "mnuFileSaveAs");
			this.mnuFileSaveAs.IsClick = false;
			this.mnuFileSaveAs.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.mnuFileSaveAs.MergeIndex = 4;
			this.mnuFileSaveAs.Name = "mnuFileSaveAs";
			this.mnuFileSaveAs.Click += new System.EventHandler(this.mnuFileSaveAs_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuItem12.MergeIndex = 5;
			this.menuItem12.Name = "menuItem12";
			resources.ApplyResources(this.menuItem12, "menuItem12");
			// 
			// mnuEdit
			// 
			this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditUndo,
            this.mnuEditRedo,
            this.menuItem1,
            this.mnuEditCut,
            this.mnuEditCopy,
            this.mnuEditPaste});
			this.mnuEdit.IsClick = false;
			this.mnuEdit.MergeAction = System.Windows.Forms.MergeAction.Replace;
			this.mnuEdit.MergeIndex = 1;
			this.mnuEdit.Name = "mnuEdit";
			resources.ApplyResources(this.mnuEdit, "mnuEdit");
			this.mnuEdit.DropDownOpening += new System.EventHandler(this.mnuEdit_Popup);
			// 
			// mnuEditUndo
			// 
			resources.ApplyResources(this.mnuEditUndo, "mnuEditUndo");
			this.mnuEditUndo.IsClick = false;
			this.mnuEditUndo.MergeIndex = 0;
			this.mnuEditUndo.Name = "mnuEditUndo";
			this.mnuEditUndo.Click += new System.EventHandler(this.mnuEditUndo_Click);
			// 
			// mnuEditRedo
			// 
			resources.ApplyResources(this.mnuEditRedo, "mnuEditRedo");
			this.mnuEditRedo.IsClick = false;
			this.mnuEditRedo.MergeIndex = 1;
			this.mnuEditRedo.Name = "mnuEditRedo";
			this.mnuEditRedo.Click += new System.EventHandler(this.mnuEditRedo_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Name = "menuItem1";
			resources.ApplyResources(this.menuItem1, "menuItem1");
			// 
			// mnuEditCut
			// 
			resources.ApplyResources(this.mnuEditCut, "mnuEditCut");
			this.mnuEditCut.IsClick = false;
			this.mnuEditCut.MergeIndex = 3;
			this.mnuEditCut.Name = "mnuEditCut";
			this.mnuEditCut.Click += new System.EventHandler(this.mnuEditCut_Click);
			// 
			// mnuEditCopy
			// 
			resources.ApplyResources(this.mnuEditCopy, "mnuEditCopy");
			this.mnuEditCopy.IsClick = false;
			this.mnuEditCopy.MergeIndex = 4;
			this.mnuEditCopy.Name = "mnuEditCopy";
			this.mnuEditCopy.Click += new System.EventHandler(this.mnuEditCopy_Click);
			// 
			// mnuEditPaste
			// 
			resources.ApplyResources(this.mnuEditPaste, "mnuEditPaste");
			this.mnuEditPaste.IsClick = false;
			this.mnuEditPaste.MergeIndex = 5;
			this.mnuEditPaste.Name = "mnuEditPaste";
			this.mnuEditPaste.Click += new System.EventHandler(this.mnuEditPaste_Click);
			// 
			// mnuWorkflow
			// 
			this.mnuWorkflow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPurposesOverview,
            this.checkPurposeRulesMenuItem,
            this.previewProjectMenuItem});
			this.mnuWorkflow.IsClick = false;
			this.mnuWorkflow.MergeAction = System.Windows.Forms.MergeAction.Replace;
			this.mnuWorkflow.MergeIndex = 2;
			this.mnuWorkflow.Name = "mnuWorkflow";
			resources.ApplyResources(this.mnuWorkflow, "mnuWorkflow");
			// 
			// mnuPurposesOverview
			// 
			this.mnuPurposesOverview.IsClick = false;
			this.mnuPurposesOverview.MergeIndex = 0;
			this.mnuPurposesOverview.Name = "mnuPurposesOverview";
			resources.ApplyResources(this.mnuPurposesOverview, "mnuPurposesOverview");
			this.mnuPurposesOverview.Click += new System.EventHandler(this.mnuPurposesOverview_Click);
			// 
			// checkPurposeRulesMenuItem
			// 
			this.checkPurposeRulesMenuItem.IsClick = false;
			this.checkPurposeRulesMenuItem.MergeIndex = 1;
			this.checkPurposeRulesMenuItem.Name = "checkPurposeRulesMenuItem";
			resources.ApplyResources(this.checkPurposeRulesMenuItem, "checkPurposeRulesMenuItem");
			this.checkPurposeRulesMenuItem.Click += new System.EventHandler(this.checkPurposeRulesMenuItem_Click);
			// 
			// previewProjectMenuItem
			// 
			this.previewProjectMenuItem.IsClick = false;
			this.previewProjectMenuItem.MergeIndex = 2;
			this.previewProjectMenuItem.Name = "previewProjectMenuItem";
			resources.ApplyResources(this.previewProjectMenuItem, "previewProjectMenuItem");
			this.previewProjectMenuItem.Click += new System.EventHandler(this.previewProjectMenuItem_Click);
			// 
			// pnlProjectTree
			// 
			this.pnlProjectTree.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlProjectTree.Controls.Add(this.tvProject);
			resources.ApplyResources(this.pnlProjectTree, "pnlProjectTree");
			this.pnlProjectTree.Name = "pnlProjectTree";
			// 
			// tvProject
			// 
			this.tvProject.AllowDrop = true;
			resources.ApplyResources(this.tvProject, "tvProject");
			this.tvProject.HideSelection = false;
			this.tvProject.ImageList = this.imgProjectTree;
			this.tvProject.ItemHeight = 16;
			this.tvProject.LabelEdit = true;
			this.tvProject.Name = "tvProject";
			this.tvProject.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvProject_AfterLabelEdit);
			this.tvProject.DoubleClick += new System.EventHandler(this.tvProject_DoubleClick);
			this.tvProject.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvProject_DragDrop);
			this.tvProject.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvProject_AfterSelect);
			this.tvProject.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvProject_MouseMove);
			this.tvProject.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvProject_MouseDown);
			this.tvProject.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tvProject_KeyUp);
			this.tvProject.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvProject_BeforeLabelEdit);
			this.tvProject.DragOver += new System.Windows.Forms.DragEventHandler(this.tvProject_DragOver);
			// 
			// imgProjectTree
			// 
			this.imgProjectTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgProjectTree.ImageStream")));
			this.imgProjectTree.TransparentColor = System.Drawing.Color.Transparent;
			this.imgProjectTree.Images.SetKeyName(0, "");
			this.imgProjectTree.Images.SetKeyName(1, "");
			this.imgProjectTree.Images.SetKeyName(2, "");
			this.imgProjectTree.Images.SetKeyName(3, "");
			this.imgProjectTree.Images.SetKeyName(4, "");
			this.imgProjectTree.Images.SetKeyName(5, "");
			this.imgProjectTree.Images.SetKeyName(6, "");
			this.imgProjectTree.Images.SetKeyName(7, "");
			this.imgProjectTree.Images.SetKeyName(8, "");
			this.imgProjectTree.Images.SetKeyName(9, "");
			this.imgProjectTree.Images.SetKeyName(10, "");
			this.imgProjectTree.Images.SetKeyName(11, "");
			this.imgProjectTree.Images.SetKeyName(12, "");
			// 
			// spltVertical
			// 
			resources.ApplyResources(this.spltVertical, "spltVertical");
			this.spltVertical.Name = "spltVertical";
			this.spltVertical.TabStop = false;
			// 
			// pnlEditor
			// 
			this.pnlEditor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.pnlEditor, "pnlEditor");
			this.pnlEditor.Name = "pnlEditor";
			// 
			// ctxWorkFlow
			// 
			this.ctxWorkFlow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxWorkFlowAddPhase,
            this.menuItem9});
			this.ctxWorkFlow.Name = "ctxWorkFlow";
			resources.ApplyResources(this.ctxWorkFlow, "ctxWorkFlow");
			this.ctxWorkFlow.Opening += new System.ComponentModel.CancelEventHandler(this.ctxWorkFlow_Popup);
			// 
			// ctxWorkFlowAddPhase
			// 
			this.ctxWorkFlowAddPhase.IsClick = false;
			this.ctxWorkFlowAddPhase.MergeIndex = 0;
			this.ctxWorkFlowAddPhase.Name = "ctxWorkFlowAddPhase";
			resources.ApplyResources(this.ctxWorkFlowAddPhase, "ctxWorkFlowAddPhase");
			this.ctxWorkFlowAddPhase.Click += new System.EventHandler(this.ctxWorkFlowAddPhase_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Name = "menuItem9";
			resources.ApplyResources(this.menuItem9, "menuItem9");
			// 
			// ctxRoles
			// 
			this.ctxRoles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxRolesAddRole});
			this.ctxRoles.Name = "ctxRoles";
			resources.ApplyResources(this.ctxRoles, "ctxRoles");
			// 
			// ctxRolesAddRole
			// 
			this.ctxRolesAddRole.IsClick = false;
			this.ctxRolesAddRole.MergeIndex = 0;
			this.ctxRolesAddRole.Name = "ctxRolesAddRole";
			resources.ApplyResources(this.ctxRolesAddRole, "ctxRolesAddRole");
			this.ctxRolesAddRole.Click += new System.EventHandler(this.ctxRolesAddRole_Click);
			// 
			// ctxPurposes
			// 
			this.ctxPurposes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxPurposesAddPurpose,
            this.menuItem11});
			this.ctxPurposes.Name = "ctxPurposes";
			resources.ApplyResources(this.ctxPurposes, "ctxPurposes");
			this.ctxPurposes.Opening += new System.ComponentModel.CancelEventHandler(this.ctxPurposes_Popup);
			// 
			// ctxPurposesAddPurpose
			// 
			this.ctxPurposesAddPurpose.IsClick = false;
			this.ctxPurposesAddPurpose.MergeIndex = 0;
			this.ctxPurposesAddPurpose.Name = "ctxPurposesAddPurpose";
			resources.ApplyResources(this.ctxPurposesAddPurpose, "ctxPurposesAddPurpose");
			this.ctxPurposesAddPurpose.Click += new System.EventHandler(this.ctxPurposesAddPurpose_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Name = "menuItem11";
			resources.ApplyResources(this.menuItem11, "menuItem11");
			// 
			// ctxPhase
			// 
			this.ctxPhase.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxPhaseAddActivitySet,
            this.menuItem6,
            this.ctxPhaseRemovePhase,
            this.menuItem2});
			this.ctxPhase.Name = "ctxPhase";
			resources.ApplyResources(this.ctxPhase, "ctxPhase");
			this.ctxPhase.Opening += new System.ComponentModel.CancelEventHandler(this.ctxPhase_Popup);
			// 
			// ctxPhaseAddActivitySet
			// 
			this.ctxPhaseAddActivitySet.IsClick = false;
			this.ctxPhaseAddActivitySet.MergeIndex = 0;
			this.ctxPhaseAddActivitySet.Name = "ctxPhaseAddActivitySet";
			resources.ApplyResources(this.ctxPhaseAddActivitySet, "ctxPhaseAddActivitySet");
			this.ctxPhaseAddActivitySet.Click += new System.EventHandler(this.ctxPhaseAddActivitySet_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Name = "menuItem6";
			resources.ApplyResources(this.menuItem6, "menuItem6");
			// 
			// ctxPhaseRemovePhase
			// 
			this.ctxPhaseRemovePhase.IsClick = false;
			this.ctxPhaseRemovePhase.MergeIndex = 2;
			this.ctxPhaseRemovePhase.Name = "ctxPhaseRemovePhase";
			resources.ApplyResources(this.ctxPhaseRemovePhase, "ctxPhaseRemovePhase");
			this.ctxPhaseRemovePhase.Click += new System.EventHandler(this.ctxPhaseRemovePhase_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Name = "menuItem2";
			resources.ApplyResources(this.menuItem2, "menuItem2");
			// 
			// ctxActivitySet
			// 
			this.ctxActivitySet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxActivitySetAddActivity,
            this.menuItem4,
            this.ctxActivitySetRemove,
            this.menuItem5});
			this.ctxActivitySet.Name = "ctxActivitySet";
			resources.ApplyResources(this.ctxActivitySet, "ctxActivitySet");
			this.ctxActivitySet.Opening += new System.ComponentModel.CancelEventHandler(this.ctxActivitySet_Popup);
			// 
			// ctxActivitySetAddActivity
			// 
			this.ctxActivitySetAddActivity.IsClick = false;
			this.ctxActivitySetAddActivity.MergeIndex = 0;
			this.ctxActivitySetAddActivity.Name = "ctxActivitySetAddActivity";
			resources.ApplyResources(this.ctxActivitySetAddActivity, "ctxActivitySetAddActivity");
			this.ctxActivitySetAddActivity.Click += new System.EventHandler(this.ctxActivitySetAddActivity_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Name = "menuItem4";
			resources.ApplyResources(this.menuItem4, "menuItem4");
			// 
			// ctxActivitySetRemove
			// 
			this.ctxActivitySetRemove.IsClick = false;
			this.ctxActivitySetRemove.MergeIndex = 2;
			this.ctxActivitySetRemove.Name = "ctxActivitySetRemove";
			resources.ApplyResources(this.ctxActivitySetRemove, "ctxActivitySetRemove");
			this.ctxActivitySetRemove.Click += new System.EventHandler(this.ctxActivitySetRemove_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Name = "menuItem5";
			resources.ApplyResources(this.menuItem5, "menuItem5");
			// 
			// ctxActivity
			// 
			this.ctxActivity.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxActivityAddInterview,
            this.ctxActivityAddAction,
            this.menuItem3,
            this.ctxActivityRemove,
            this.menuItem7});
			this.ctxActivity.Name = "ctxActivity";
			resources.ApplyResources(this.ctxActivity, "ctxActivity");
			this.ctxActivity.Opening += new System.ComponentModel.CancelEventHandler(this.ctxActivity_Popup);
			// 
			// ctxActivityAddInterview
			// 
			this.ctxActivityAddInterview.IsClick = false;
			this.ctxActivityAddInterview.MergeIndex = 0;
			this.ctxActivityAddInterview.Name = "ctxActivityAddInterview";
			resources.ApplyResources(this.ctxActivityAddInterview, "ctxActivityAddInterview");
			this.ctxActivityAddInterview.Click += new System.EventHandler(this.ctxActivityAddInterview_Click);
			// 
			// ctxActivityAddAction
			// 
			this.ctxActivityAddAction.IsClick = false;
			this.ctxActivityAddAction.MergeIndex = 1;
			this.ctxActivityAddAction.Name = "ctxActivityAddAction";
			resources.ApplyResources(this.ctxActivityAddAction, "ctxActivityAddAction");
			this.ctxActivityAddAction.Click += new System.EventHandler(this.ctxActivityAddAction_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Name = "menuItem3";
			resources.ApplyResources(this.menuItem3, "menuItem3");
			// 
			// ctxActivityRemove
			// 
			this.ctxActivityRemove.IsClick = false;
			this.ctxActivityRemove.MergeIndex = 3;
			this.ctxActivityRemove.Name = "ctxActivityRemove";
			resources.ApplyResources(this.ctxActivityRemove, "ctxActivityRemove");
			this.ctxActivityRemove.Click += new System.EventHandler(this.ctxActivityRemove_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Name = "menuItem7";
			resources.ApplyResources(this.menuItem7, "menuItem7");
			// 
			// ctxQuestionaire
			// 
			this.ctxQuestionaire.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxQuestionaireEdit,
            this.menuItem13,
            this.ctxQuestionaireRemove});
			this.ctxQuestionaire.Name = "ctxQuestionaire";
			resources.ApplyResources(this.ctxQuestionaire, "ctxQuestionaire");
			// 
			// ctxQuestionaireEdit
			// 
			this.ctxQuestionaireEdit.IsClick = false;
			this.ctxQuestionaireEdit.MergeIndex = 0;
			this.ctxQuestionaireEdit.Name = "ctxQuestionaireEdit";
			resources.ApplyResources(this.ctxQuestionaireEdit, "ctxQuestionaireEdit");
			this.ctxQuestionaireEdit.Click += new System.EventHandler(this.ctxQuestionaireEdit_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Name = "menuItem13";
			resources.ApplyResources(this.menuItem13, "menuItem13");
			// 
			// ctxQuestionaireRemove
			// 
			this.ctxQuestionaireRemove.IsClick = false;
			this.ctxQuestionaireRemove.MergeIndex = 2;
			this.ctxQuestionaireRemove.Name = "ctxQuestionaireRemove";
			resources.ApplyResources(this.ctxQuestionaireRemove, "ctxQuestionaireRemove");
			this.ctxQuestionaireRemove.Click += new System.EventHandler(this.ctxQuestionaireRemove_Click);
			// 
			// ctxPurpose
			// 
			this.ctxPurpose.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxPurposeRemove,
            this.menuItem10});
			this.ctxPurpose.Name = "ctxPurpose";
			resources.ApplyResources(this.ctxPurpose, "ctxPurpose");
			this.ctxPurpose.Opening += new System.ComponentModel.CancelEventHandler(this.ctxPurpose_Popup);
			// 
			// ctxPurposeRemove
			// 
			this.ctxPurposeRemove.IsClick = false;
			this.ctxPurposeRemove.MergeIndex = 0;
			this.ctxPurposeRemove.Name = "ctxPurposeRemove";
			resources.ApplyResources(this.ctxPurposeRemove, "ctxPurposeRemove");
			this.ctxPurposeRemove.Click += new System.EventHandler(this.ctxPurposeRemove_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Name = "menuItem10";
			resources.ApplyResources(this.menuItem10, "menuItem10");
			// 
			// ctxAction
			// 
			this.ctxAction.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxActionRemove,
            this.menuItem8});
			this.ctxAction.Name = "ctxAction";
			resources.ApplyResources(this.ctxAction, "ctxAction");
			this.ctxAction.Opening += new System.ComponentModel.CancelEventHandler(this.ctxAction_Popup);
			// 
			// ctxActionRemove
			// 
			this.ctxActionRemove.IsClick = false;
			this.ctxActionRemove.MergeIndex = 0;
			this.ctxActionRemove.Name = "ctxActionRemove";
			resources.ApplyResources(this.ctxActionRemove, "ctxActionRemove");
			this.ctxActionRemove.Click += new System.EventHandler(this.ctxActionRemove_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Name = "menuItem8";
			resources.ApplyResources(this.menuItem8, "menuItem8");
			// 
			// imgToolBar
			// 
			this.imgToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgToolBar.ImageStream")));
			this.imgToolBar.TransparentColor = System.Drawing.Color.Transparent;
			this.imgToolBar.Images.SetKeyName(0, "");
			// 
			// ctxCutCopyPaste
			// 
			this.ctxCutCopyPaste.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxCutCopyPaste_Cut,
            this.ctxCutCopyPaste_Copy,
            this.ctxCutCopyPaste_Paste});
			this.ctxCutCopyPaste.Name = "ctxCutCopyPaste";
			resources.ApplyResources(this.ctxCutCopyPaste, "ctxCutCopyPaste");
			// 
			// ctxCutCopyPaste_Cut
			// 
			resources.ApplyResources(this.ctxCutCopyPaste_Cut, "ctxCutCopyPaste_Cut");
			this.ctxCutCopyPaste_Cut.IsClick = false;
			this.ctxCutCopyPaste_Cut.MergeIndex = 0;
			this.ctxCutCopyPaste_Cut.Name = "ctxCutCopyPaste_Cut";
			// 
			// ctxCutCopyPaste_Copy
			// 
			resources.ApplyResources(this.ctxCutCopyPaste_Copy, "ctxCutCopyPaste_Copy");
			this.ctxCutCopyPaste_Copy.IsClick = false;
			this.ctxCutCopyPaste_Copy.MergeIndex = 1;
			this.ctxCutCopyPaste_Copy.Name = "ctxCutCopyPaste_Copy";
			// 
			// ctxCutCopyPaste_Paste
			// 
			resources.ApplyResources(this.ctxCutCopyPaste_Paste, "ctxCutCopyPaste_Paste");
			this.ctxCutCopyPaste_Paste.IsClick = false;
			this.ctxCutCopyPaste_Paste.MergeIndex = 2;
			this.ctxCutCopyPaste_Paste.Name = "ctxCutCopyPaste_Paste";
			// 
			// ctxRole
			// 
			this.ctxRole.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxRoleRemove});
			this.ctxRole.Name = "ctxRole";
			resources.ApplyResources(this.ctxRole, "ctxRole");
			// 
			// ctxRoleRemove
			// 
			this.ctxRoleRemove.IsClick = false;
			this.ctxRoleRemove.MergeIndex = 0;
			this.ctxRoleRemove.Name = "ctxRoleRemove";
			resources.ApplyResources(this.ctxRoleRemove, "ctxRoleRemove");
			this.ctxRoleRemove.Click += new System.EventHandler(this.ctxRoleRemove_Click);
			// 
			// ctxNodes
			// 
			this.ctxNodes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandAllSeparatorMenuItem,
            this.expandAllMenuItem,
            this.collapseAllMenuItem,
            this.previewProjectCtxMenuItem});
			this.ctxNodes.Name = "ctxNodes";
			resources.ApplyResources(this.ctxNodes, "ctxNodes");
			// 
			// expandAllSeparatorMenuItem
			// 
			this.expandAllSeparatorMenuItem.MergeIndex = 0;
			this.expandAllSeparatorMenuItem.Name = "expandAllSeparatorMenuItem";
			resources.ApplyResources(this.expandAllSeparatorMenuItem, "expandAllSeparatorMenuItem");
			// 
			// expandAllMenuItem
			// 
			this.expandAllMenuItem.IsClick = false;
			this.expandAllMenuItem.MergeIndex = 1;
			this.expandAllMenuItem.Name = "expandAllMenuItem";
			resources.ApplyResources(this.expandAllMenuItem, "expandAllMenuItem");
			this.expandAllMenuItem.Click += new System.EventHandler(this.expandAllMenuItem_Click);
			// 
			// collapseAllMenuItem
			// 
			this.collapseAllMenuItem.IsClick = false;
			this.collapseAllMenuItem.MergeIndex = 2;
			this.collapseAllMenuItem.Name = "collapseAllMenuItem";
			resources.ApplyResources(this.collapseAllMenuItem, "collapseAllMenuItem");
			this.collapseAllMenuItem.Click += new System.EventHandler(this.collapseAllMenuItem_Click);
			// 
			// previewProjectCtxMenuItem
			// 
			this.previewProjectCtxMenuItem.IsClick = false;
			this.previewProjectCtxMenuItem.MergeIndex = 4;
			this.previewProjectCtxMenuItem.Name = "previewProjectCtxMenuItem";
			resources.ApplyResources(this.previewProjectCtxMenuItem, "previewProjectCtxMenuItem");
			this.previewProjectCtxMenuItem.Click += new System.EventHandler(this.previewProjectCtxMenuItem_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Name = "menuItem14";
			resources.ApplyResources(this.menuItem14, "menuItem14");
			// 
			// WorkflowEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.AllowDrop = true;
			this.Controls.Add(this.pnlEditor);
			this.Controls.Add(this.spltVertical);
			this.Controls.Add(this.pnlProjectTree);
			this.Controls.Add(this.mainMenu1);
			this.KeyPreview = true;
			this.MainMenuStrip = this.mainMenu1;
			this.Name = "WorkflowEditor";
			this.Load += new System.EventHandler(this.WorkflowEditor_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.WorkflowEditor_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WorkflowEditor_KeyDown);
			this.mainMenu1.ResumeLayout(false);
			this.mainMenu1.PerformLayout();
			this.pnlProjectTree.ResumeLayout(false);
			this.ctxWorkFlow.ResumeLayout(false);
			this.ctxRoles.ResumeLayout(false);
			this.ctxPurposes.ResumeLayout(false);
			this.ctxPhase.ResumeLayout(false);
			this.ctxActivitySet.ResumeLayout(false);
			this.ctxActivity.ResumeLayout(false);
			this.ctxQuestionaire.ResumeLayout(false);
			this.ctxPurpose.ResumeLayout(false);
			this.ctxCutCopyPaste.ResumeLayout(false);
			this.ctxRole.ResumeLayout(false);
			this.ctxNodes.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Setting the value also clears isJustLoaded and rebuilds the title; for example, a
		/// project named Plan on a server at srv becomes "Plan* (srv)" when changed and "Plan
		/// (srv)" after a save.
		/// </summary>
		private bool HasChanged
		{
			get { return hasChanged; }
			set
			{
				hasChanged = value;
				isJustLoaded = false;
				if(hasChanged)
				{
					Text = _workflow.Name + "*" + location;
				}
				else
				{
					Text = _workflow.Name + location;
				}
			}
		}



        /// <summary>
        /// Must run before bindToData: addPurposeItems, called while the tree is built, attaches
        /// _onPurposeChanged, and addEventHandlers attaches ctrlEnterHandler.
        /// </summary>
        private void createEventHandlers()
		{
			_onPurposeChanged = new EventHandler(Purpose_Changed);
			ctrlEnterHandler = new System.Windows.Forms.DragEventHandler(Control_DragEnter);
		}

		/// <summary>
		/// Order matters: the tree has to exist before model events are attached, because those
		/// handlers insert into its branches, and the toolbar must be fetched before
		/// addEventHandlers subscribes to its clicks.
		/// </summary>
		private void bindToData()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				//set Window title
				Text = _workflow.Name;
				if (_readOnly)
				{
					Text += " (Read-only)";
				}
				
				//create project tree
				buildProjectTree();

				//create Toolbar
				_toolBar = ToolBarRepository.Instance.GetWorkFlowEditorToolBar();

				// Only project-level collections are subscribed here; nested phases, sets and
				// activities were subscribed while the tree was built.
				addEventHandlers();

				setIcon();
			}
			finally
			{
				// The wait cursor is reset even if building the tree throws.
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Each handler added here stays attached for the life of the window; none of them is
		/// removed in the code shown.
		/// </summary>
		private void addEventHandlers()
		{

			//add event handler for renaming project, purposes, roles
			_workflow.OnChange += _workflow_OnChange;

			//add event handler for adding/removing Purposes listener
			_workflow.ProjectPurposes.OnItemAdded += ProjectPurposes_OnItemAdded;
			_workflow.ProjectPurposes.OnItemRemoved += ProjectPurposes_OnItemRemoved;

			//add event handler for adding/ removing phases
			_workflow.Children.OnItemAdded += Children_OnItemAdded;
			_workflow.Children.OnItemRemoved += Children_OnItemRemoved;

			//add event handler for adding/removing roles
			_workflow.Roles.OnItemAdded += Roles_OnItemAdded;
			_workflow.Roles.OnItemRemoved += Roles_OnItemRemoved;

			//add event handler to handle toolbar clicks
			_toolBar.ButtonClick += ToolBar_ButtonClick;

			//add Drag event handler to give focus to this window on Drag event
			this.DragEnter += ctrlEnterHandler;
			// Dragging over either the form or the tree brings this window to the front, so a drop
			// from another window lands on a visible editor.
			tvProject.DragEnter += ctrlEnterHandler;

		}
		/// <summary>
		/// Chooses the icon from the project type the repository reports; unknown information
		/// counts as type None and gets the default icon, and any exception is shown as a plug-in
		/// error rather than thrown. It runs again after every save because Save As can change the
		/// project type.
		/// </summary>
		private void setIcon()
		{
			try
			{
				Icon icon;
				ProjectInformation inf = ProjectRepository.Instance.GetProjectInformation(_workflow);
				ProjectInformation.ProjectType t = ProjectInformation.ProjectType.None;
				if (inf != null)
				{
					t=inf.Type;
				}

				switch (t)
				{
					case ProjectInformation.ProjectType.New:
						icon = IconFactory.Instance.GetIcon("Project.ico");
						break;
					case ProjectInformation.ProjectType.File:
						icon = IconFactory.Instance.GetIcon("Note12.ico");
						break;
					case ProjectInformation.ProjectType.Server:
						icon = IconFactory.Instance.GetIcon("Server_16.ico");
						// Appends the location to the current title; the HasChanged assignment
						// that follows a save rebuilds the title from the name and location, so
						// the suffix still appears only once.
						showLocation(inf);
						break;
					default:
						icon = IconFactory.Instance.GetIcon("Content.ico");
						break;
				}

				// A null icon leaves the window's current icon in place.
				if (icon != null)
				{
					Icon = icon;
				}
			}
			catch (Exception e)
			{
				WorkflowEditorPlugIn.HostApp.ShowPlugInError(e.Message, ResourceFacade.Instance.GetMessage("err_title_setting_form_icon"), e);
			}
		}
		/// <summary>
		/// When given null, looks the project information up again; anything other than a server
		/// project clears location so HasChanged adds no suffix.
		/// </summary>
		private void showLocation(ProjectInformation inf)
		{
			if (inf == null)
			{
				inf = ProjectRepository.Instance.GetProjectInformation(_workflow);
			}
			if (inf == null || inf.Type != ProjectInformation.ProjectType.Server)
			{
				location = string.Empty;
				return;
			}
			location = " (" + inf.Location + ")";
			Text += location;
		}

		/// <summary>
		/// Only workflow, phase, activity set, activity, action, purpose and purposes menus receive
		/// cut/copy/paste, and only the workflow, phase and activity set menus receive
		/// Expand/Collapse; the roles, role and questionnaire menus get neither.
		/// </summary>
		private void mergeContextMenus()
		{
			//add event handlers for ContextMenu Cut/Copy/Paste
			this.ctxCutCopyPaste_Cut.Click += ctxCutCopyPaste_Cut_Click;
			this.ctxCutCopyPaste_Copy.Click += ctxCutCopyPaste_Copy_Click;
			this.ctxCutCopyPaste_Paste.Click += ctxCutCopyPaste_Paste_Click;

			//Append Cut/Copy/Paste to ContexMenus
			// Project (workflow)
			ctxWorkFlow.Items.AddRange(this.CreateCloneFromContextMenu(this.ctxCutCopyPaste));
			// Phase
			ctxPhase.Items.AddRange(this.CreateCloneFromContextMenu(this.ctxCutCopyPaste));
			// ActivitySet
			ctxActivitySet.Items.AddRange(this.CreateCloneFromContextMenu(this.ctxCutCopyPaste));
			// Activity
			ctxActivity.Items.AddRange(this.CreateCloneFromContextMenu(this.ctxCutCopyPaste));
			// Action
			ctxAction.Items.AddRange(this.CreateCloneFromContextMenu(this.ctxCutCopyPaste));
            // Purpose
            ctxPurpose.Items.AddRange(this.CreateCloneFromContextMenu(this.ctxCutCopyPaste));
            // Purposes
            ctxPurposes.Items.AddRange(this.CreateCloneFromContextMenu(this.ctxCutCopyPaste));
			
			//Append 'Expand/Collapse All' to context menu
			//Workflow
			ctxWorkFlow.Items.AddRange(CreateCloneFromContextMenu(ctxNodes));
			//Phase
			ctxPhase.Items.AddRange(CreateCloneFromContextMenu(ctxNodes));
			//ActivitySet
			ctxActivitySet.Items.AddRange(CreateCloneFromContextMenu(ctxNodes));
		}

		/// <summary>
		/// Returns one new item per source item, in the same order: cloneable menu items are
		/// cloned, and anything else is replaced by a fresh separator. For example, ctxNodes yields
		/// a separator, then expand, collapse and preview clones.
		/// </summary>
		private ToolStripItem[] CreateCloneFromContextMenu(ContextMenuStrip context)
		{
            ToolStripItem[] items = new ToolStripItem[context.Items.Count];
			int i = 0;
			foreach(ToolStripItem item in context.Items)
			{
                if (item is CloneableToolStripMenuItem)
                {
                    items[i] =  ((CloneableToolStripMenuItem)item).CloneMenuStrip();
                }
                else
                {
                    // Any item that is not a CloneableToolStripMenuItem comes out as a separator,
                    // so the source menus must hold nothing else.
                    items[i] = new ToolStripSeparator();
                }
				i++;
			}
			return items;
		}

        /// <summary>
        /// Items are enabled only when the tree has focus and the clicked node supports cut and
        /// paste; each CanX query runs twice, once for the context items and once for the Edit menu
        /// items.
        /// </summary>
        private void setCutCopyPasteEnabledStatus()
        {
            if (tvProject.ContainsFocus && _clickedNode != null && _clickedNode is ICutAndPasteItem)
            {
                ICutAndPasteItem itm = (ICutAndPasteItem)_clickedNode;
                ctxCutCopyPaste_Copy.Enabled = itm.CanCopy().CanExecute;
                ctxCutCopyPaste_Cut.Enabled = itm.CanCut().CanExecute;
                ctxCutCopyPaste_Paste.Enabled = itm.CanPaste().CanExecute;

                mnuEditCopy.Enabled = itm.CanCopy().CanExecute;
                mnuEditCut.Enabled = itm.CanCut().CanExecute;
                mnuEditPaste.Enabled = itm.CanPaste().CanExecute;
            }
            else // otherwise none are enabled
            {
                ctxCutCopyPaste_Copy.Enabled = false;
                ctxCutCopyPaste_Cut.Enabled = false;
                ctxCutCopyPaste_Paste.Enabled = false;
                mnuEditCopy.Enabled = false;
                mnuEditCut.Enabled = false;
                mnuEditPaste.Enabled = false;
            }
        }

		/// <summary>
		/// While a label is being edited, only the label text goes to the clipboard; otherwise the
		/// node's cut command runs through the undo stack, a null command is skipped and any
		/// exception is shown as a plug-in error.
		/// </summary>
		private void doCut()
		{
			if (_clickedNode != null && _clickedNode.IsEditing)
			{
                Clipboard.SetDataObject(_clickedNode.Text);
			}
			else if (_clickedNode != null && _clickedNode is ICutAndPasteItem)
			{
				try
				{
					ICommand cmd = ((ICutAndPasteItem)_clickedNode).GetCutCommand();
					if (cmd != null)
					{
						_commands.Execute(cmd);
					}
				}
				catch (Exception e)
				{
					WorkflowEditorPlugIn.HostApp.ShowPlugInError(e.Message, ResourceFacade.Instance.GetMessage("err_title_cut"), e);
				}
			}
		}
		/// <summary>
		/// Same branches as doCut, but asks the node for its copy command.
		/// </summary>
		private void doCopy()
		{
			if (_clickedNode != null && _clickedNode.IsEditing)
			{
				Clipboard.SetDataObject(_clickedNode.Text);
			}
			else if (_clickedNode != null && _clickedNode is ICutAndPasteItem)
			{
				try
				{
					ICommand cmd = ((ICutAndPasteItem)_clickedNode).GetCopyCommand();
					if (cmd != null)
					{
						_commands.Execute(cmd);
					}
				}
				catch (Exception e)
				{
					WorkflowEditorPlugIn.HostApp.ShowPlugInError(e.Message, ResourceFacade.Instance.GetMessage("err_title_copy"), e);
				}
			}
		}
		/// <summary>
		/// Has no label-edit branch: it always asks the clicked node for its paste command, and a
		/// null command does nothing.
		/// </summary>
		private void doPaste()
		{
			if (_clickedNode != null && _clickedNode is ICutAndPasteItem)
			{
				try
				{
					ICommand cmd = ((ICutAndPasteItem)_clickedNode).GetPasteCommand();
					if(cmd != null)
					{
						_commands.Execute(cmd);
					}
				}
				catch (Exception e)
				{
					WorkflowEditorPlugIn.HostApp.ShowPlugInError(e.Message, ResourceFacade.Instance.GetMessage("err_title_paste"), e);
				}
			}
		}
		/// <summary>
		/// Runs only when the Roles branch itself was clicked; the new role's node is inserted
		/// later by Roles_OnItemAdded.
		/// </summary>
		private void addRole()
		{
			if (_clickedNode != _projectRoles)
				return;
			
			AddRoleCommand cmd = new AddRoleCommand(_workflow);
			_commands.Execute(cmd);
		}

		/// <summary>
		/// The role is removed through a command; Roles_OnItemRemoved then drops its node.
		/// </summary>
		private void removeRole()
		{
			if (!(_clickedNode is RoleTreeNode))
				return;
			
			RoleTreeNode work = (RoleTreeNode)_clickedNode;
			RemoveRoleCommand cmd = new RemoveRoleCommand(work.Role);
			_commands.Execute(cmd);
		}

		/// <summary>
		/// The project is passed both as owner and as parent; Children_OnItemAdded creates the node
		/// once the command adds the phase.
		/// </summary>
		private void addPhase()
		{
			Phase phase = ProjectRepository.GetNewPhase(_workflow, _workflow);
			AddPhaseCommand cmd = new AddPhaseCommand(_workflow, phase);
			_commands.Execute(cmd);
		}
		/// <summary>
		/// Add TreeNode to subtree present under phase root node
		/// </summary>
		/// <param name="node">TreeNode to add</param>
		/// <param name="idx">index of position where added</param>
		private void addPhaseNode(PhaseTreeNode node, int idx)
		{
			// Inserts at the model index, so phase nodes keep the order of _workflow.Children;
			// selection is skipped during undo, redo and drops so it does not jump and reload the
			// editor.
			_workflowNode.Nodes.Insert(idx, node);
            if(!_isUpdatingTree)
            {
			    this.tvProject.SelectedNode = node;
            }
		}
		/// <summary>
		/// Remove TreeNode from workflow subtree
		/// </summary>
		/// <param name="idx">index of the phase node to remove</param>
		private void removePhase(int idx)
		{
			// Removes by position and therefore depends on the phase nodes matching the order of
			// _workflow.Children; for example, index 2 removes the third phase node.
			Cursor.Current = Cursors.WaitCursor;
			_workflowNode.Nodes.RemoveAt(idx);
			Cursor.Current = Cursors.Default;
		}
		private void addActivitySet(PhaseTreeNode parent)
		{
			// The new set's node appears through Children_OnItemAdded once the command adds it to
			// the phase.
			ActivitySet actSet = ProjectRepository.GetNewActivitySet(_workflow, parent.Phase);
			AddItemToItemCommand cmd = new AddItemToItemCommand(parent.Phase, actSet);
			_commands.Execute(cmd);
		}
		/// <summary>
		/// Add ActivitySetTreeNode to subtree present under phase root node
		/// Populate _activitySets Hashtable with node.
		/// </summary>
		/// <param name="node">ActivitySetTreeNode to add</param>
		/// <param name="idx">index of position where added</param>
		private void addActivitySetTreeNode(ActivitySetTreeNode node, int idx)
		{
			// Looks for the owning phase node by reference among the phase nodes; when none
			// matches, nothing is inserted, but the node is still recorded in _activitySets.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				ItemBase parent = (ItemBase)node.ActivitySet.Parent;
				foreach (PhaseTreeNode n in _workflowNode.Nodes)
				{
					if (n.Phase == parent)
					{
						n.Nodes.Insert(idx, node);
						break;
					}
				}
                // When called from Children_OnItemAdded the entry already exists, because
                // createActivitySetNode registered it, so the update branch runs.
                if(_activitySets.ContainsKey(node.ActivitySet))
                {
                    _activitySets[node.ActivitySet] = node;
                }
                else
                {
                    _activitySets.Add(node.ActivitySet, node);
                }
                if (!_isUpdatingTree)
                {
				    this.tvProject.SelectedNode = node;
                }
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		/// <summary>
		/// Remove ActivitySetTreeNode from workflow subtree
		/// Remove node from _activitySets Hashtable
		/// </summary>
		/// <param name="a">ActivitySet whose node is removed</param>
		private void removeActivitySetTreeNode(ActivitySet a)
		{
			// A set with no recorded node is ignored; only the set's own entry is removed, not the
			// entries of the activities beneath it.
			if (_activitySets.ContainsKey(a))
			{
				ActivitySetTreeNode node = (ActivitySetTreeNode)_activitySets[a];
				node.Parent.Nodes.Remove(node);
				_activitySets.Remove(a);
			}
		}

		/// <summary>
		/// Builds a questionnaire proxy (with location and credentials for server projects), lets
		/// the host turn it into the final proxy, then adds it to the clicked activity through a
		/// command.
		/// </summary>
		private void addInterview()
		{
			if (!(_clickedNode is ActivityTreeNode))
				return;
            ActivityTreeNode work = (ActivityTreeNode)_clickedNode;

            // Reads the project information without a null check.
            ProjectInformation info = ProjectRepository.Instance.GetProjectInformation(_workflow);
            IInterviewProxy surveyProxy;
            if (info.Type == ProjectInformation.ProjectType.Server)
            {
                surveyProxy = InterviewProxyFactory.Instance.CreateProxy(ProxyType.Questionnaire, info.Location, info.Credentials);
            }
            else
            {
                surveyProxy = InterviewProxyFactory.Instance.CreateProxy(ProxyType.Questionnaire);
            }

            // The host gets the proxy and returns an object; anything that is not an
            // IInterviewProxy, including null, ends the operation before any command runs.
            object read = _hostApp.CreateObject(typeof(IInterviewProxy).ToString(), surveyProxy);
            IInterviewProxy iip = read as IInterviewProxy;
            if (iip != null)
                surveyProxy = iip;
            else
                surveyProxy = null;

            if (null == surveyProxy) return;
			
			AddQuestionaireCommand cmd = new AddQuestionaireCommand(work.Activity, surveyProxy);
             _commands.Execute(cmd);



            // After the interview has been created and added some Purposes may be added automatically
            // because they are required for the interview selected.
            // Inform the user.
            if (cmd.AddedPurposesCount > 0)
            {
                string msg = ResourceFacade.Instance.GetMessage("msg_added_missing_purposes");
                string title = ResourceFacade.Instance.GetMessage("msg_title_added_missing_purposes");
                MessageBox.Show(msg, title, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

		private void addActivity()
		{
			if (!(_clickedNode is ActivitySetTreeNode))
				return;
			ActivitySetTreeNode work = (ActivitySetTreeNode)_clickedNode;
			
			// Activity_Changed is attached here, before the add command runs.
			Activity act = ProjectRepository.GetNewActivity(_workflow, work.ActivitySet);
			act.OnChange += Activity_Changed;
			AddItemToItemCommand cmd = new AddItemToItemCommand(work.ActivitySet, act);
			_commands.Execute(cmd);
		}
		/// <summary>
		/// Add ActivityTreeNode to subtree present under phase/activityset root node
		/// Populate _activities Hashtable with node.
		/// </summary>
		/// <param name="node">ActivityTreeNode to add</param>
		/// <param name="idx">index of position where added</param>
		private void addActivityTreeNode(ActivityTreeNode node, int idx)
		{
			// The parent set node is looked up by the activity's parent; if that set has no node,
			// the activity node is neither inserted nor recorded.
			if (_activitySets.ContainsKey(node.Activity.Parent))
			{
				TreeNode parent = (TreeNode)_activitySets[node.Activity.Parent];
				parent.Nodes.Insert(idx, node);

				if (_activities.ContainsKey(node.Activity))
				{
					_activities[node.Activity] = node;
				}
				else
				{
					_activities.Add(node.Activity, node);
				}
                if (!_isUpdatingTree)
                {
                    this.tvProject.SelectedNode = node;
                }
			}
		}
		/// <summary>
		/// Remove ActivityTreeNode from workflow subtree
		/// Remove node from _activities Hashtable
		/// </summary>
		/// <param name="a">Activity whose node is removed</param>
		private void removeActivityTreeNode(Activity a)
		{
			// The parent is taken from the node itself, so the node must still be in the tree when
			// this runs.
			if (_activities.ContainsKey(a))
			{
				TreeNode node = (TreeNode)_activities[a];
				TreeNode parent = node.Parent;
				parent.Nodes.Remove(node);
				_activities.Remove(a);
			}
		}

		private void addAction()
		{
			if (!(_clickedNode is ActivityTreeNode))
				return;
			ActivityTreeNode work = (ActivityTreeNode)_clickedNode;
			
			// As with the other add methods, the tree node is created by the collection event the
			// command raises.
			Action action = ProjectRepository.Instance.GetNewAction(_workflow, work.Activity);
			AddItemToItemCommand cmd = new AddItemToItemCommand(work.Activity, action);
			_commands.Execute(cmd);
		}

		/// <summary>
		/// Add ActionTreeNode to subtree present under Activity.
		/// Populate _actions Hashtable with node.
		/// </summary>
		/// <param name="node">ActionTreeNode to add</param>
		/// <param name="idx">index of position where added</param>
		private void addActionTreeNode(ActionTreeNode node, int idx)
		{
			// The parent activity node is found through _activities; without it the action node is
			// silently dropped.
			if (_activities.ContainsKey(node.Action.Parent))
			{
				TreeNode parent = (TreeNode)_activities[node.Action.Parent];
				parent.Nodes.Insert(idx, node);

				if (_actions.ContainsKey(node.Action))
				{
					_actions[node.Action] = node;
				}
				else
				{
					_actions.Add(node.Action, node);
				}
                if (!_isUpdatingTree)
                {
                    this.tvProject.SelectedNode = node;
                }
			}

		}
		/// <summary>
		/// Remove ActionTreeNode from workflow subtree
		/// Remove node from _actions Hashtable
		/// </summary>
		/// <param name="a">Action whose node is removed</param>
		private void removeActionTreeNode(Action a)
		{
			// Unknown actions are ignored; otherwise the node is removed from its parent and its
			// map entry deleted.
			if (_actions.ContainsKey(a))
			{
				TreeNode node = (TreeNode)_actions[a];
				TreeNode parent = node.Parent;
				parent.Nodes.Remove(node);
				_actions.Remove(a);
			}

		}

		private void removeAction()
		{
			if (!(_clickedNode is ActionTreeNode))
				return;
			ActionTreeNode work = (ActionTreeNode)_clickedNode;
			
			// Removal goes through removeItem so it is recorded on the undo stack.
			removeItem((ItemBase)work.Action.Parent, work.Action);
		}

		private void removeInterview()
		{
            if (!(_clickedNode is QuestionaireTreeNode))
                return;
            QuestionaireTreeNode work = (QuestionaireTreeNode)_clickedNode;
            IItemBaseTreeNode parent = (IItemBaseTreeNode)work.Parent;
            // The command receives the questionnaire node's parent item, the owning activity,
            // rather than the questionnaire itself.
            RemoveQuestionaireCommand cmd = new RemoveQuestionaireCommand(parent.Item);
            _commands.Execute(cmd);
		}
		private void addPurpose()
		{
			// The new purpose's node is inserted in sorted order by ProjectPurposes_OnItemAdded.
			Purpose p = ProjectRepository.Instance.GetNewPurpose(_workflow);
			AddPurposeCommand cmd = new AddPurposeCommand(_workflow, p);
			_commands.Execute(cmd);
		}

		private void addPurposeNode(PurposeTreeNode node)
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// Sorted insert: idx ends at the first existing node that compares greater than or
				// equal to the new one, or at the end; with existing nodes A, C, D, a new B gets
				// idx 1.
				int idx = 0;
				if (_projectPurposes.Nodes.Count > 0)
				{
					foreach (PurposeTreeNode n in _projectPurposes.Nodes)
					{
						if (n.CompareTo(node) >= 0)
						{
							break;
						}
						idx++;
					}
				}
                this._projectPurposes.Nodes.Insert(idx, node);
                
                if (!_isUpdatingTree)
                {
				    // Expanding and selecting are skipped during bulk updates, like the other
				    // add-node methods.
				    _projectPurposes.Expand();
				    this.tvProject.SelectedNode = node;
                }

			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Acts on _clickedNode, like the other remove actions.
		/// </summary>
		private void removePurpose()
		{
            // The node itself is removed afterwards by ProjectPurposes_OnItemRemoved.
            if (!(this._clickedNode is PurposeTreeNode))
                return;
            PurposeTreeNode node = (PurposeTreeNode)(this._clickedNode);
            RemovePurposeCommand cmd = new RemovePurposeCommand(_workflow, node.Purpose);
			_commands.Execute(cmd);
			
		}
		private bool saveWorkflow()
		{
		    // A read-only editor never saves and returns false, which keeps the window open if the
		    // user chose to save on close.
		    if (_readOnly)
		    {
		        return false;
		    }
			return _DoSaveWorkflow(false);
		}
	    private void saveWorkflowAs()
		{
			// Moves focus to the tree before saving; Save As does not check _readOnly, so a
			// read-only project can still be saved under a new location.
			saveActiveEditorState();
			_DoSaveWorkflow(true);
		}
		private bool _DoSaveWorkflow(bool saveAs)
		{

            // When the project's static data carries the "BuilderProject" key, "WEChanged" is
            // added once; the ContainsKey check keeps later saves from adding it again.
            if (_workflow.StaticData.ContainsKey("BuilderProject") && (!_workflow.StaticData.ContainsKey("WEChanged")))
            {
                _workflow.StaticData.Add("WEChanged", "true");
            }

			// Subscribers run before the custom properties and the project are written.
			OnSaving();
			
			//make sure custom properties are saved
			if (_customProperties != null)
			{
				// Copies the wrapper's XML into the project so custom property edits are part of
				// every save.
				_workflow.CustomProperties = _customProperties.GetXml();
			}

			try
			{
				if (saveAs)
				{
					// The true argument together with the stored server and credentials selects
					// the Save As path in the repository.
					ProjectRepository.Instance.SaveProject(_workflow, true, this._servername, _credentials);
				}
				else
				{
					ProjectRepository.Instance.SaveProject(_workflow);
				}
			}
            catch (LoginException loginEx)
            {
                // Login, web, URI and SOAP failures each show a friendly message and return false,
                // so HasChanged stays set and closing is cancelled; any other exception propagates
                // to the caller.
                OcmsFriendlyExceptionFactory.CreateException(loginEx).Show(this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (WebException webEx)
            {
                OcmsFriendlyExceptionFactory.CreateException(webEx).Show(this, MessageBoxButtons.OK,MessageBoxIcon.Warning);
                return false;
            }
            catch (UriFormatException webEx)
            {
                OcmsFriendlyExceptionFactory.CreateException(webEx).Show(this, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            catch (SoapException soapEx)
            {
                OcmsFriendlyExceptionFactory.CreateException(soapEx).Show(this, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
			// After a successful save the icon is refreshed, since Save As can change the project
			// type, and HasChanged is cleared, which also rebuilds the title.
			setIcon();
			HasChanged = false;
			return true;
		}
		
		private void moveItemUp()
		{
			try
			{
				// Works on the selected node, not _clickedNode, and only on item nodes that can be
				// relocated.
				TreeNode node = this.tvProject.SelectedNode;
				if (node != null && node is IItemBaseTreeNode && node is IRelocatableNode)
				{
					IItemBaseTreeNode treeNode = (IItemBaseTreeNode)node;
					ItemBase item = treeNode.Item;
					// The offset of -1 moves the item one place toward the start of its parent's
					// children.
					ChangeItemIndexCommand cmd = new ChangeItemIndexCommand((ItemBase)item.Parent, item, -1);
					_commands.Execute(cmd);
				}
			}
			catch (Exception e)
			{
                WorkflowEditorPlugIn.HostApp.ShowPlugInError(e.Message, ResourceFacade.Instance.GetMessage("err_title_moving_item_up"), e);
			}
		}
		private void moveItemDown()
		{
			try
			{
				TreeNode node = this.tvProject.SelectedNode;
				if (node != null && node is IItemBaseTreeNode && node is IRelocatableNode)
				{
					IItemBaseTreeNode treeNode = (IItemBaseTreeNode)node;
					ItemBase item = treeNode.Item;
					// An offset of +1 moves the item one place toward the end.
					ChangeItemIndexCommand cmd = new ChangeItemIndexCommand((ItemBase)item.Parent, item, 1);
					_commands.Execute(cmd);
				}
			}
			catch (Exception e)
			{
                WorkflowEditorPlugIn.HostApp.ShowPlugInError(e.Message, ResourceFacade.Instance.GetMessage("err_title_moving_item_down"), e);
			}
		}

		private void saveActiveEditorState()
		{
			// Moving focus to the tree makes the active editor control lose focus before the save
			// begins.
			this.tvProject.Focus();
		}

		
		/// <summary>
		/// Automatically called by system when ever help functions are executed for Editor
		/// The methods switches the Help context for the active control
		/// </summary>
		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			// The base handler runs first; the keyword is set only when nothing else handled the
			// request.
			base.OnHelpRequested (hevent);
			if((!hevent.Handled))
			{
				bindToHelp();
			}
		}
		/// <summary>
		/// Change the Help topic according the default selection made currently
		/// </summary>
		private void bindToHelp()
		{
			// Type checks run before the reference comparisons with the fixed branch nodes; when
			// nothing matches, the previous keyword stays in place.
			if (_clickedNode is ActionTreeNode)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Phase-Activity_Set-Activity-Action.htm");
			}
			else if(_clickedNode is ActivityTreeNode)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Phase-Activity_Set-Activity.htm");
			}
			else if(_clickedNode is ActivitySetTreeNode)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Phase-activity_set.htm");
			}
			else if(_clickedNode is PhaseTreeNode)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Phase.htm");
			}
			else if (_clickedNode is QuestionaireTreeNode)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Phase-Activity_Set-Activity-Questionnaire.htm");
			}
			else if (_clickedNode is PurposeTreeNode)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Project-purposes-purpose.htm");
			}
			else if (_clickedNode is RoleTreeNode)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Project-roles-role.htm");
			}
			else if (_clickedNode == _workflowNode)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Project-content.htm");
			}
			else if (_clickedNode == _projectPurposes)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Project-purposes.htm");
			}
			else if (_clickedNode == _projectRoles)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Project-roles.htm");
			}
			else if (_clickedNode == _projectRoot)
			{
				hlp.SetHelpKeyword(this, "Workflow_editor/Project.htm");
			}
		}

		/// <summary>
		/// Recursive method to collapse tree nodes.
		/// When the user wants to collapse a root node (Such a Phase), all it's child nodes should also collapse.
		/// </summary>
		/// <param name="node">the node to collapse</param>
		private void collapseTreeNodeWithChildren(TreeNode node)
		{
			// The node is collapsed before its children, and recursion depth equals the depth of
			// the subtree.
			node.Collapse();
			foreach (TreeNode n in node.Nodes)
			{
				collapseTreeNodeWithChildren(n);
			}
		}

		#region Create treenodes, datastructure and add eventhandlers
		/// <summary>
		/// Creates a PurposeNode with event handlers attached to it
		/// </summary>
		/// <param name="p">Purpose for the node</param>
		/// <returns>Created PurposeNode</returns>
		private PurposeTreeNode createPurposeNode(Purpose p)
		{
			// Unlike the other node kinds, purpose nodes are not recorded in a map; the handlers
			// find them by scanning _projectPurposes.
			return new PurposeTreeNode(p, ctxPurpose) { ImageIndex = IMG_PURPOSE, SelectedImageIndex = IMG_PURPOSE_SELECTED };
		}
		/// <summary>
		/// Creates a PhaseNode  with event handlers attached to it
		/// </summary>
		/// <param name="p">Phase for the node</param>
		/// <param name="includeChildren">Bool to indicate if ActivitySet should be parsed as well</param>
		/// <returns>Created PhaseTreeNode</returns>
		private PhaseTreeNode createPhaseNode(Phase p, bool includeChildren)
		{
			// With includeChildren it builds the whole subtree and registers every set, activity
			// and action through their create methods; it attaches no model events, which is left
			// to the callers.
			PhaseTreeNode node = new PhaseTreeNode(p, ctxPhase);
			node.ImageIndex = IMG_PHASE;
			node.SelectedImageIndex = IMG_PHASE_SELECTED;
			if(includeChildren)
			{
				foreach(ActivitySet a in p.Children)
				{
					node.Nodes.Add(createActivitySetNode(a, true));
				}
			}
			return node;
		}
		/// <summary>
		/// Creates a ActivitySetNode  with event handlers attached to it
		/// </summary>
		/// <param name="a">ActivitySet for the node</param>
		/// <param name="includeChildren">Bool to indicate if Activity should be parsed as well</param>
		/// <returns>Created ActivitySetTreeNode</returns>
		private ActivitySetTreeNode createActivitySetNode(ActivitySet a, bool includeChildren)
		{
			// Children are built before the set is registered, and registering overwrites any
			// older node recorded for the same set.
			ActivitySetTreeNode node = new ActivitySetTreeNode(a, ctxActivitySet);
			node.ImageIndex = IMG_ACTIVITYSET;
			node.SelectedImageIndex = IMG_ACTIVITYSET_SELECTED;
			if(includeChildren)
			{
				foreach(Activity act in a.Children)
				{
					node.Nodes.Add(createActivityNode(act, true));
				}
			}
			if(_activitySets.ContainsKey(a))
			{
				_activitySets[a] = node;
			}
			else
			{
				_activitySets.Add(a, node);
			}
			return node;
		}
		/// <summary>
		/// Creates a ActivityNode  with event handlers attached to it
		/// </summary>
		/// <param name="a">Activity for the node</param>
		/// <param name="includeChildren">Bool to indicate if Action/Interview should be parsed as well</param>
		/// <returns>Created ActivityTreeNode</returns>
		private ActivityTreeNode createActivityNode(Activity a, bool includeChildren)
		{
			// An activity shows either one questionnaire node, when PlanningRef is non-empty, or
			// its actions, never both.
			ActivityTreeNode node = new ActivityTreeNode(a, ctxActivity);
			node.ImageIndex = IMG_ACTIVITY;
			node.SelectedImageIndex = IMG_ACTIVITY_SELECTED;
			if(includeChildren)
			{
				if(a.PlanningRef != null && a.PlanningRef.Length > 0)
				{
					node.Nodes.Add(createQuestionaireNode(a));
				}
				else
				{
					foreach(Action ac in a.Children)
					{
						node.Nodes.Add(createActionNode(ac));
					}
				}
			}
			if(_activities.ContainsKey(a))
			{
				_activities[a] = node;
			}
			else
			{
				_activities.Add(a, node);
			}
			return node;
		}
		/// <summary>
		/// Creates a ActionTreeNode  with event handlers attached to it
		/// </summary>
		/// <param name="a">Action for the node</param>
		/// <returns>Created ActionTreeNode</returns>
		private ActionTreeNode createActionNode(Action a)
		{
			// Actions are leaves: no children and no model events are attached here.
			ActionTreeNode node = new ActionTreeNode(a, ctxAction);
			node.ImageIndex = IMG_ACTION;
			node.SelectedImageIndex = IMG_ACTION_SELECTED;
			if(_actions.ContainsKey(a))
			{
				_actions[a] = node;
			}
			else
			{
				_actions.Add(a, node);
			}
			return node;
		}
		/// <summary>
		/// Creates a QuestionaireTreeNode
		/// </summary>
		/// <param name="activity">Activity for which to add the Questionnaire</param>
		/// <returns>Created QuestionaireTreeNode</returns>
		private QuestionaireTreeNode createQuestionaireNode(Activity activity)
		{
            // The proxy is looked up in a cache keyed by project and activity; a new server proxy
            // is stored back in that cache, while a local one is created again on every call.
            IInterviewProxy ip = ProxyList.Instance[_workflow, activity];

            if (ip == null)
            {
                ProjectInformation info = ProjectRepository.Instance.GetProjectInformation(_workflow);
                if (info.Type == ProjectInformation.ProjectType.Server)
                {
                    location = info.Location;
                    ip = InterviewProxyFactory.Instance.CreateProxy(activity.PlanningRef, info.Location, info.Credentials);
                    if (ip != null)
                    {
                        ProxyList.Instance[_workflow, activity] = ip;
                    }
                }
                else
                {
                    ip = InterviewProxyFactory.Instance.CreateProxy(activity.PlanningRef);
                }
            }

            QuestionaireTreeNode node = new QuestionaireTreeNode(ip, ctxQuestionaire);
            node.ImageIndex = IMG_QUESTIONAIRE;
            node.SelectedImageIndex = IMG_QUESTIONAIRE_SELECTED;
            // When the node reports a new interview name, Interview_InterviewNameChanged writes it
            // into the activity's PlanningRef.
            node.InterviewNameChanged += Interview_InterviewNameChanged;
            return node;
        }
        private RoleTreeNode createRoleTreeNode(ProjectRole role)
	    {
	        RoleTreeNode node = new RoleTreeNode(role, ctxRole) { SelectedImageIndex = IMG_ROLE, ImageIndex = IMG_ROLE };
	        // The node shows the role's name, which the role's editor and a label edit change.
	        role.OnChange += delegate { node.Text = role.Name; };
	        return node;
	    }
	    #endregion

		#region BuildProjecttree
		/// <summary>
		/// Create the Project tree
		/// </summary>
		private void buildProjectTree()
		{	
			// The cursor is reset even if building throws.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				addProjectNode();
			}
			finally
			{	
				Cursor.Current = Cursors.Default;
			}
		}
		/// <summary>
		/// Adds the root node and subnodes for Project.
		/// Includes all sub nodes for Phase, ActivitySet, Activity and Action
		/// </summary>
		private void addProjectNode()
		{
			// Branch order under the root is roles, purposes, then content, and the root joins the
			// tree only after all its children are built.
			_projectRoot = new ProjectTreeNode(_workflow);
			_projectRoot.ImageIndex = IMG_PROJECT;
			_projectRoot.SelectedImageIndex = IMG_PROJECT_SELECTED;
			
			addRoles(_projectRoot);
						
			addPurposes(_projectRoot);
			
			_workflowNode = addWorkflowTreeNode(_projectRoot);

			tvProject.Nodes.Add(_projectRoot);
			_projectRoot.Expand();			
		}
		/// <summary>
		/// Add the main node for Project Roles.
		/// Includes all Roles in project
		/// </summary>
		/// <param name="parent">Root Project node</param>
		private void addRoles(TreeNode parent)
		{
			//Roles
			_projectRoles = new ContextMenuTreeNode(ctxRoles, ResourceFacade.Instance.GetString("name_roles_node"));
			// Roles branch with its own context menu; addRole checks for this exact node.
			_projectRoles.ImageIndex = IMG_ROLES;
			_projectRoles.SelectedImageIndex = IMG_ROLES_SELECTED;
			
			//build a tree branch for each Role in Workflow
			addRoleItems(_projectRoles);
			parent.Nodes.Add(_projectRoles);
		}
		/// <summary>
		/// Add the main node for Project Purposes.
		/// Includes all Purposes in project
		/// </summary>
		/// <param name="parent">Root Project node</param>
		private void addPurposes(TreeNode parent)
		{
			//Purposes
			_projectPurposes = new PurposesRootNode(ctxPurposes, _workflow);
			// The purposes branch node receives the project as well as its menu.
			_projectPurposes.ImageIndex = IMG_PURPOSES;
			_projectPurposes.SelectedImageIndex = IMG_PURPOSES_SELECTED;
			
			//build a tree branch for each Purpose in Workflow
			addPurposeItems(_projectPurposes);
			parent.Nodes.Add(_projectPurposes);
		}
		/// <summary>
		/// Add the main node for Project Phases.
		/// Includes all Phase,ActivitySet, Activity and Action for project
		/// </summary>
		/// <param name="parent">Root Project node</param>
		/// <returns>the created TreeNode</returns>
		private WorkflowTreeNode addWorkflowTreeNode(TreeNode parent)
		{
			// The content branch holds the phase nodes; addPhaseNode and removePhase work on it by
			// index.
			WorkflowTreeNode node = new WorkflowTreeNode(ctxWorkFlow, _workflow);
			node.Text = ResourceFacade.Instance.GetString("name_project_content");
			node.ImageIndex = IMG_WORKFLOWS;
			node.SelectedImageIndex = IMG_WORKFLOWS_SELECTED;
			
			//populate the tree with a branch for each phase in the Workflow
			addPhases(node);

            parent.Nodes.Add(node);
			return node;
		}
		
		/// <summary>
		/// Add node for each the project phase
		/// Also adds event handlers (Purposes, ActivitySet for the phase)
		/// </summary>
		/// <param name="parent">Phase Root node</param>
		private void addPhases(TreeNode parent)
		{
			// Each phase is created without children and then filled by addActivitySetNodes, so
			// every nested level also gets its event subscriptions.
			PhaseTreeNode phaseNode;
			foreach(Phase phase in this._workflow.Children)
			{
				//create the child node
				phaseNode = createPhaseNode(phase, false);
				//add event handlers
				addActivitySetNodes(phaseNode, phase);
				phase.Children.OnItemAdded +=Children_OnItemAdded;
				phase.Children.OnItemRemoved +=Children_OnItemRemoved;
				phase.Purposes.OnItemAdded +=Purposes_OnItemAdded;
				phase.Purposes.OnItemRemoved += Purposes_OnItemRemoved;
				//add node to parent node
				parent.Nodes.Add(phaseNode);
			}
		}
		/// <summary>
		/// Add node for each ActivitySet under a phase
		/// Also adds event handlers (Purposes, Activity, predecessors and Successors for the activitySet)
		/// </summary>
		/// <param name="parent">Phase node</param>
		/// <param name="phase">Phase object where ActivitySet is added/removed from</param>
		private void addActivitySetNodes(TreeNode parent, Phase phase)
		{
			// Besides children, each set's predecessor, successor and purpose collections mark the
			// window as changed whenever they change.
			ActivitySetTreeNode node;
			foreach (ActivitySet actSet in phase.Children)
			{	
				node = createActivitySetNode(actSet, false);
				addActivityNodes(node, actSet);
				actSet.Children.OnItemAdded += Children_OnItemAdded;
				actSet.Children.OnItemRemoved +=Children_OnItemRemoved;
				actSet.Predecessors.OnItemAdded += EntityCollectionChanged;
				actSet.Predecessors.OnItemRemoved +=EntityCollectionChanged;
				actSet.Successors.OnItemAdded += EntityCollectionChanged;
				actSet.Successors.OnItemRemoved +=EntityCollectionChanged;
				actSet.Purposes.OnItemAdded += Purposes_OnItemAdded;
				actSet.Purposes.OnItemRemoved +=Purposes_OnItemRemoved;
				parent.Nodes.Add(node);
			}		
		}
		/// <summary>
		/// Add node for each Activity under an ActivitySet
		/// Also adds event handlers (Purposes, predecessors and Successors for the Activity)
		/// </summary>
		/// <param name="parent">ActivitySet node</param>
		/// <param name="actSet">ActivitySet object where Activity is added/removed from</param>
		private void addActivityNodes(TreeNode parent, ActivitySet actSet)
		{
			// Each activity gets either a questionnaire node or its action nodes, plus
			// Activity_Changed so that node follows later PlanningRef changes.
			ActivityTreeNode node;
			QuestionaireTreeNode questNode;
            foreach (Activity act in actSet.Children)
            {   
                node = createActivityNode(act, false);
                if (act.PlanningRef != null && act.PlanningRef.Length > 0)
                {
                    questNode = createQuestionaireNode(act);
                    node.Nodes.Add(questNode);
                }
                else
                {
                    addActionNodes(node, act);
                }
                act.Children.OnItemAdded += Children_OnItemAdded;
                act.Children.OnItemRemoved += Children_OnItemRemoved;
                act.OnChange += Activity_Changed;
                act.Predecessors.OnItemAdded += EntityCollectionChanged;
                act.Predecessors.OnItemRemoved += EntityCollectionChanged;
                act.Successors.OnItemAdded += EntityCollectionChanged;
                act.Successors.OnItemRemoved += EntityCollectionChanged;
                act.Purposes.OnItemAdded += Purposes_OnItemAdded;
                act.Purposes.OnItemRemoved += Purposes_OnItemRemoved;
                parent.Nodes.Add(node);
            }		
		}
        /// <summary>
		/// Add node for each action under an Activity
		/// </summary>
		/// <param name="parent">Activity node</param>
		/// <param name="a">Activity object where Action is added/removed from</param>
		private void addActionNodes(TreeNode parent, Activity a)
		{
			// Actions get nodes only; none of their collections are subscribed here.
			ActionTreeNode node;
			foreach (Action action in a.Children)
			{
				node = createActionNode(action);
				parent.Nodes.Add(node);
			}		
		}	
		/// <summary>
		/// Add node for each ProjectRole
		/// </summary>
		private void addRoleItems(TreeNode parent)
		{
			// Roles appear in model order, unlike purposes, which are sorted.
			RoleTreeNode node;
			foreach (ProjectRole r in _workflow.Roles)
			{
				node = createRoleTreeNode(r);
				parent.Nodes.Add(node);
			}		
		}		
		/// <summary>
		/// Add node for each Purpose
		/// Also adds a change event handler to each purpose
		/// </summary>
		/// <param name="parent">Purposes Root node</param>
		private void addPurposeItems(TreeNode parent)
		{
			// Purpose nodes are collected, sorted with their own comparison and added in one
			// AddRange; each purpose gets the shared change handler.
			ArrayList purposeNodes = new ArrayList();
			PurposeTreeNode newNode;
			foreach (Purpose p in _workflow.ProjectPurposes)
			{
				p.OnChange += _onPurposeChanged;
				newNode = createPurposeNode(p);
				purposeNodes.Add(newNode);
			}
			if(purposeNodes.Count > 0)
			{
				purposeNodes.Sort();
				parent.Nodes.AddRange((TreeNode[])purposeNodes.ToArray(typeof(TreeNode)));
			}
		}
		#endregion

		/// <summary>
		/// Based on node type, sets the value of _canMoveUp and _canMoveDown used for setting 
		/// the button in the Toolbar.
		/// Buttons are enabled and disabled here.
		/// </summary>
		/// <param name="node">TreeNode that user has selected in TreeView</param>
		private void setToolBarButtonsEnabled(TreeNode node)
		{
			// A null node leaves the flags and buttons as they were; a node that cannot be
			// relocated disables both arrows.
			if (node == null)
				return;
			if (node is IRelocatableNode)
			{
				_canMoveDown = ((IRelocatableNode)node).CanMoveDown;
				_canMoveUp = ((IRelocatableNode)node).CanMoveUp;
			}
			else
			{
				_canMoveUp = false;
				_canMoveDown = false;
			}
			foreach (ToolBarButton b in _toolBar.Buttons)
			{
				// Buttons are identified by image index, the same constants ToolBar_ButtonClick
				// switches on.
				if (b.ImageIndex == ToolBarRepository.Icon_Down_Arrow_Idx)
				{
					b.Enabled = _canMoveDown;
				}
				else if (b.ImageIndex == ToolBarRepository.Icon_Up_Arrow_Idx)
				{
					b.Enabled = _canMoveUp;
				}
			}
		}
		/// <summary>
		/// Set the Proper (custom) ContexMenu for the projectTree
		/// </summary>
		/// <param name="n">TreeNode on which user clicked</param>
        private void setProjectTreeContextMenu(TreeNode n)
		{
			// Nodes with their own menu show it with the Expand/Collapse separator visible; the
			// project root gets ctxNodes itself with that separator hidden; any other node gets no
			// menu.
			if (n == null)
			{
				tvProject.ContextMenuStrip = null;
				return;
			}
			
			if (n is IContextMenuTreeNode)
			{
				expandAllSeparatorMenuItem.Visible = true;
				tvProject.ContextMenuStrip = ((IContextMenuTreeNode)n).ContextMenuStrip;
			}
			else if (n is ProjectTreeNode)
			{
				tvProject.ContextMenuStrip = ctxNodes;
				expandAllSeparatorMenuItem.Visible = false;
			}
			else
			{
				tvProject.ContextMenuStrip = null;
			}
		}

		/// <summary>
		/// Questionnaires clear the panel; editable nodes get their editor from the cache or the
		/// host; any other node clears the panel and, if that is refused, reselects the node being
		/// edited.
		/// </summary>
		private void loadNodeEditor(TreeNode treeNode)
		{
			if (treeNode is QuestionaireTreeNode)
			{
				//questionaires have no editor yet
				clearEditorPanel();
			}
			else if (treeNode is IEditableObjectTreeNode)
			{
				object editObject = ((IEditableObjectTreeNode)treeNode).GetObject();
				// The cache key is the runtime type, so, for example, every phase is edited in the
				// same control.
				Type t = editObject.GetType();
				Control e=null;
				//dont chache Interview.
				if (_controlCache.ContainsKey(t))
				{
					e = (Control)_controlCache[t];
				}
				if (e == null || e.IsDisposed)
				{
					e = _hostApp.GetDefaultEditor(editObject,_commands);
					// Interview proxy editors are never cached, so each selection creates a new
					// one.
					if(!(editObject is IInterviewProxy))
					{
						// A type already in the cache is only reached here when its control was
						// disposed or null, so the entry is overwritten.
						_controlCache[t] = e;
					}
				}
				if (displayObjectEditor(editObject, e))
				{
					_editingNode = treeNode;
				}
			}
			else
			{
				if (!clearEditorPanel())
				{
					tvProject.SelectedNode = _editingNode;
				}
			}
		}

		/// <summary>
		/// Interview editors that are forms open as separate MDI children and leave the panel
		/// alone; every other editor replaces the panel's content, and false means the old editor
		/// could not be removed or no control was supplied.
		/// </summary>
		private bool displayObjectEditor(object obj, Control control)
		{
			
			if(obj is IInterviewProxy && control is Form)
			{
				((Form)control).MdiParent =MdiParent;
				control.Show();
				return true;
			}
			
			if (!clearEditorPanel())
			{
				tvProject.SelectedNode = _editingNode;
				return false;
			}

			if (control == null)
			{
				return false;
			}
			Form formEditor = control as Form;
			if (formEditor != null)
			{
				// Forms are turned into borderless child controls so they can be docked inside the
				// panel.
				formEditor.TopLevel = false;
				formEditor.FormBorderStyle = FormBorderStyle.None;
			}

            ProjectEditor projectEditor = control as ProjectEditor;
            if (projectEditor != null)
            {
                // The project editor is given the shared custom properties wrapper, so the values
                // it edits are the ones _DoSaveWorkflow writes.
                projectEditor.CustomProperties = _customProperties;
            }

			pnlEditor.Controls.Add(control);
			control.Dock = DockStyle.Fill;
            control.Show();

			IWorkflowItemEditor editor = control as IWorkflowItemEditor;
			if (editor != null)
			{
				// UpdateUI runs after docking, with the object to show.
				editor.UpdateUI(obj);
			}
			return true;
		}

		private bool clearEditorPanel()
		{

			// Enumerates a copy because controls are removed from the collection inside the loop.
			foreach (Control c in new ArrayList(pnlEditor.Controls))
			{
				if (c is Zenleza.OC.Design.Common.LegacyFramework.IPersistableControl)
				{
					StatusInfo persistInfo = ((Zenleza.OC.Design.Common.LegacyFramework.IPersistableControl)c).Persist();
					// If a control reports errors and the user answers OK, clearing stops: that
					// control and any after it stay, and false is returned.
					if (persistInfo.HasErrors &&
						DialogResult.OK ==
						OcmsApplication.DisplayStatusInfo(persistInfo, ResourceFacade.Instance.GetMessage("err_msg_errors_found"), ResourceFacade.Instance.GetMessage("err_title_errors_found")))
					{
						return false;
					}
				}
				// Controls are removed, not disposed, so cached editors can be shown again.
				pnlEditor.Controls.Remove(c);
			}
			return true;
		}
        /// <summary>
        /// Static method to change the name of an ItemBase object 
        /// (Method makes sure that correct command is used for this object type all actions is recorded in Commands stack).
        /// </summary>
        /// <param name="item">ItemBase object to rename</param>
        /// <param name="newName">the new name</param>
		private static void renameItem(ItemBase item, string newName)
		{
			// Static because it only needs the static command stack; a failure is shown rather
			// than thrown.
			try
			{
				SetItemBaseTextCommand cmd = new SetItemBaseTextCommand(item, newName);
				_commands.Execute(cmd);
			}
			catch (Exception e)
			{
                WorkflowEditorPlugIn.HostApp.ShowPlugInError(e.Message, ResourceFacade.Instance.GetMessage("err_renaming_item"), e);
			}
		}
        /// <summary>
        /// Static method to change the name of an NamedEntity object 
        /// (Method makes sure that correct command is used for this object type all actions is recorded in Commands stack).
        /// </summary>
        /// <param name="entity">NamedEntity object to rename</param>
        /// <param name="newText">the new name</param>
		static private void renameNamedEntity(NamedEntity entity, string newText)
		{
			// Unlike renameItem, exceptions from this command reach the caller.
			ChangeNamedEntityTextCmd cmd = new ChangeNamedEntityTextCmd(entity, newText);
			_commands.Execute(cmd);
		}
        /// <summary>
        /// Method to remove an ItemBase object from it's parent and execute a command to support Undo/redo
        /// </summary>
        /// <param name="parent">the object to which the item needs to be removed</param>
        /// <param name="item">object to remove</param>
		private void removeItem(ItemBase parent, ItemBase item)
		{
			// The command is built before the handler is removed, and executed last.
			RemoveItemFromItemCommand removeItemCmd = new RemoveItemFromItemCommand(parent, item);
			if (item is Activity)
			{
				//required for async writing to doc without updatetree
				//part of BuilderProjectInfo stuff in string
				((Activity)item).OnChange -= Activity_Changed;
			}
			_commands.Execute(removeItemCmd);
		}
        /// <summary>
        /// method to Drag and Drop IPurposeCollector TreeViewNodes
        /// </summary>
        /// <param name="node">node where drag event is raised </param>
        /// <param name="e">Drag event argument</param>
		private static void beginDragNode(TreeNode node, MouseEventArgs e)
        {
            // A purpose drags its tree node, while the other kinds drag their model object; any
            // other node, including null, starts no drag.
            if (node is PurposeTreeNode)
            {
                PurposeTreeNode purposeNode = (PurposeTreeNode)node;
                node.TreeView.DoDragDrop(purposeNode, DragDropEffects.All);
            }
            else if (node is ActivitySetTreeNode)
            {
                ActivitySetTreeNode treeNode = (ActivitySetTreeNode)node;
                node.TreeView.DoDragDrop(treeNode.ActivitySet, DragDropEffects.All);
            }
            else if (node is ActivityTreeNode)
            {
                ActivityTreeNode treeNode = (ActivityTreeNode)node;
                node.TreeView.DoDragDrop(treeNode.Activity, DragDropEffects.All);
            }
            else if (node is ActionTreeNode)
            {
                ActionTreeNode treeNode = (ActionTreeNode)node;
                node.TreeView.DoDragDrop(treeNode.Action, DragDropEffects.All);
            }
            else if (node is PhaseTreeNode)
            {
                node.TreeView.DoDragDrop(((PhaseTreeNode)node).Phase, DragDropEffects.All);
            }
            else if (node is RoleTreeNode)
            {
                node.TreeView.DoDragDrop(((RoleTreeNode)node).Role, DragDropEffects.All);
            }
		}

        /// <summary>
        /// Method to update the Questionnaire name of an Activity
        /// </summary>
		private static void renameQuestionaire(ItemBase parent, string newValue)
		{
			// The label becomes the parent item's PlanningRef, recorded on the undo stack.
			try
			{
				SetItemBasePlanningRefCommand cmd = new SetItemBasePlanningRefCommand(parent, newValue);
				_commands.Execute(cmd);
			}
			catch (Exception e)
			{
                WorkflowEditorPlugIn.HostApp.ShowPlugInError(e.Message, ResourceFacade.Instance.GetMessage("err_renaming_item"), e);
			}
		}


		#region Workflow Editor EventHandlers
		/// <summary>
		/// Event handler for Workflow Editor 'Load' event
		/// During this event data binding is set and eventHandlers are registered on required objects.
		/// </summary>
		private void WorkflowEditor_Load(object sender, System.EventArgs e)
		{
            // Runs the setup in order: delegates, tree and subscriptions, then the toolbar and
            // help settings.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                createEventHandlers();
                bindToData();
                // readOnly-mode disables saving
                if (_readOnly)
                {
                    // Read-only only disables Save; Save As stays enabled.
                    mnuFileSave.Enabled = false;
                }
                // The toolbar becomes part of this window only after bindToData has fetched it.
                Controls.Add(_toolBar);
                //switch layout mode, if container is not "IDEContainer"
                if (!Settings.Instance.UseMdiLayout && this.DockPanel!=null)
                {
                    DockAreas = DockAreas.Document;
                }
                // The help file is looked up in the application's startup folder, and bindToHelp
                // supplies the topic keyword.
                hlp.HelpNamespace = Path.Combine(Application.StartupPath, "OCMS_Online_Help.chm");
                hlp.SetHelpNavigator(this, HelpNavigator.Topic);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

		}
		
        private void Control_DragEnter(object sender, DragEventArgs e)
		{
			BringToFront();
		}

		void _customProperties_Changed(object sender, EventArgs e)
		{
			HasChanged = true;
		}

		private void WorkflowEditor_KeyDown(object sender, KeyEventArgs e)
		{
			//deal with IDE action for closing windows.
			if (e.Control && e.KeyCode == Keys.F4)
			{
				// KeyPreview is on, so the form sees Ctrl+F4 before the focused control.
				Close();
			}
		}
		#region TreeView
        private void tvProject_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Mouse down records the node under the pointer before its menu opens; a right-click
            // does not select the node, so menu actions use _clickedNode rather than SelectedNode.
            _clickedNode = tvProject.GetNodeAt(e.X, e.Y);
            setProjectTreeContextMenu(_clickedNode);
        }

		private void tvProject_AfterLabelEdit(object sender,NodeLabelEditEventArgs e)
		{
			// A null Label means the text was left unchanged; otherwise the rename goes through a
			// command chosen by object type.
			if (!e.CancelEdit)
			{
				if (e.Label != null && e.Node is IEditableObjectTreeNode)
				{
					if(e.Node is QuestionaireTreeNode)
					{
						// A questionnaire label is stored as its parent activity's PlanningRef
						// rather than as a name.
						if(e.Node.Parent != null && e.Node.Parent is IItemBaseTreeNode)
						{
							renameQuestionaire(((IItemBaseTreeNode)e.Node.Parent).Item, e.Label);
						}
					}
					else
					{
						object obj = ((IEditableObjectTreeNode)e.Node).GetObject();
						// ItemBase is tested first, so an object that is both an ItemBase and a
						// NamedEntity is renamed with the ItemBase command.
						if (obj is ItemBase)
						{
							renameItem((ItemBase)obj, e.Label);
						}
						else if (obj is ProjectRole)
						{
							_commands.Execute(new ChangeItemNameCommand((ProjectRole)obj, e.Label));
						}
						else if (obj is NamedEntity)
						{
							renameNamedEntity((NamedEntity)obj, e.Label);
						}
					}
				}
			}
            // Set even when the edit was cancelled, so the next menu action targets the edited
            // node.
            _clickedNode = e.Node;
		}

        private void tvProject_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F2)
			{
				// F2 starts editing the selected node; tvProject_BeforeLabelEdit decides whether
				// the edit is allowed.
				tvProject.SelectedNode.BeginEdit();
				return;
			}
			if (e.Control)
			{
				// The shortcuts respect the flags set on the last selection, so they do nothing
				// where the toolbar arrow is disabled.
				if (e.KeyCode == Keys.U && _canMoveUp)
				{
					moveItemUp();
				}
				else if (e.KeyCode == Keys.D && _canMoveDown)
				{
					moveItemDown();
				}
			}
		}

        private void tvProject_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Order: target node, then menu, editor, toolbar state and help keyword.
            _clickedNode = tvProject.SelectedNode;
            setProjectTreeContextMenu(_clickedNode);
            loadNodeEditor(tvProject.SelectedNode);
            setToolBarButtonsEnabled(tvProject.SelectedNode);
            bindToHelp();
        }

        private void tvProject_MouseMove(object sender, MouseEventArgs e)
        {
            // Any movement with the left or right button down starts a drag of the node picked on
            // mouse down.
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                beginDragNode(_clickedNode, e);
            }
        }

        private void tvProject_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
            // The event gives screen coordinates, so they are converted before hit-testing.
            Point lowPointProject = tvProject.PointToClient(new System.Drawing.Point(e.X, e.Y));
            TreeNode n = tvProject.GetNodeAt(lowPointProject);
            // When the data holds no string, the hovered node's text is added as one.
            if (n != null && !e.Data.GetDataPresent(typeof(string)))
            {
                e.Data.SetData(n.Text);
            }
            // Only drop targets set the effect and expand under the pointer; every other node
            // refuses the drop.
            if (n!=null && n is Components.IDropTarget)
            {
                Components.IDropTarget target = (Components.IDropTarget)n;
                target.SetDropEffects(e);
                n.Expand();
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
		}
		private void tvProject_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The drop runs as one update: painting is suspended and _isUpdatingTree stops the
			// add-node methods from selecting their nodes.
			Util.Cursors.SetCursor(Cursors.WaitCursor);
			TreeView treeToUpdate = null;
			try
			{
				/* convert the location in the client's coordinates into the treeview's coordinates */
				System.Drawing.Point lowPointProject = tvProject.PointToClient(new System.Drawing.Point(e.X, e.Y));
				/* get the node the cursor(mouse) is on in the treeview */
				TreeNode node = tvProject.GetNodeAt(lowPointProject);
				if (!(node is Components.IDropTarget))
                    return;
				Components.IDropTarget dropTarget = (Components.IDropTarget)node;
                ICommand cmd = dropTarget.GetDropDataCommand(e.Data, e);
                treeToUpdate = node.TreeView;
                treeToUpdate.BeginUpdate();
                _isUpdatingTree = true;
                // Snapshot of the target's children, taken before the command runs, to find what
                // the drop added.
                ArrayList oldNodes = new ArrayList(node.Nodes);
                _commands.Execute(cmd);
                // The node added by the drop is the drop target's child that was not there before.
                TreeNode newNode = null;
                // The added node is the child missing from the snapshot; before [A, B] and after
                // [A, X, B], X is selected. If several are new, the last one wins.
                foreach (TreeNode child in node.Nodes)
                    if (!oldNodes.Contains(child))
                        newNode = child;
                _isUpdatingTree = false;
                if (newNode != null)
                {
                    newNode.TreeView.SelectedNode = newNode;
                }
                else
                {
                    // When nothing new appears under the target, the target itself is selected.
                    treeToUpdate.SelectedNode = node;
                }
			}
			catch (Exception exception)
			{
                WorkflowEditorPlugIn.HostApp.ShowPlugInError(exception.Message, ResourceFacade.Instance.GetMessage("err_title_drop_item"), exception);
			}
			finally
			{
				Util.Cursors.SetCursor(Cursors.Default);
                if(treeToUpdate != null)
				    treeToUpdate.EndUpdate();
                // EndUpdate and the flag reset run even if the command throws.
                _isUpdatingTree = false;
			}
			return;
		}

        private void tvProject_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            TreeNode selectedNode = tvProject.SelectedNode;
            // Only item, purpose and role nodes may be renamed; the test uses the selected node,
            // not e.Node.
            bool cancelEdit =
                !(selectedNode is IItemBaseTreeNode) &&
                !(selectedNode is PurposeTreeNode) &&
                !(selectedNode is RoleTreeNode);

            if (!cancelEdit)
            {
                // Clears the tree's ContextMenu property while an edit starts; ContextMenuStrip is
                // left untouched.
                tvProject.ContextMenu = null;
            }
            e.CancelEdit = cancelEdit;
        }

        private void tvProject_DoubleClick(object sender, EventArgs e)
		{
			if(_clickedNode is QuestionaireTreeNode)
			{
				object obj = ((QuestionaireTreeNode)this._clickedNode).GetObject();
				// Unlike loadNodeEditor, this asks the host for a fresh editor on every
				// double-click.
				Control control = _hostApp.GetDefaultEditor(obj, _commands);
				displayObjectEditor(obj, control);
			}
		}
		#endregion
		#region MainMenu/ToolBar
        private void mnuEdit_Popup(object sender, EventArgs e)
		{
			// Undo and Redo follow the shared stack, which may hold commands from other editor
			// instances.
			mnuEditRedo.Enabled = _commands.CanRedo;
			mnuEditUndo.Enabled = _commands.CanUndo;
			setCutCopyPasteEnabledStatus();
		}

		private void mnuEditUndo_Click(object sender, System.EventArgs e)
		{
            try
            {
                // Set so that nodes added back by undo do not grab the selection; the finally
                // resets it even if Undo throws.
                _isUpdatingTree = true;
                _commands.Undo();
            }
            finally
            {
                _isUpdatingTree = false;
            }
			
		}

		private void mnuEditRedo_Click(object sender, System.EventArgs e)
		{
            try
            {
                // Same guard as Undo, for the same reason.
                _isUpdatingTree = true;
                _commands.Redo();
            }
            finally
            {
                _isUpdatingTree = false;
            }
        }
        #endregion
		#region ContextMenu
		private void ctxWorkFlowAddPhase_Click(object sender, EventArgs e)
		{
			addPhase();
		}

		private void ctxPhaseRemovePhase_Click(object sender, System.EventArgs e)
		{
			// Removal is skipped while the node's label is being edited.
			if (_clickedNode is PhaseTreeNode && !_clickedNode.IsEditing)
			{
				PhaseTreeNode work = (PhaseTreeNode)this._clickedNode;
				ItemBase parent = (ItemBase)work.Phase.Parent;
				removeItem(parent, work.Phase);
			}
		}

		private void ctxPhaseAddActivitySet_Click(object sender, System.EventArgs e)
		{
			if (_clickedNode is PhaseTreeNode)
			{
				// The phase node is passed so the new set is created for that phase.
				addActivitySet((PhaseTreeNode)_clickedNode);
			}
		}

		private void ctxActivitySetRemove_Click(object sender, System.EventArgs e)
		{
			// Same edit guard as phase removal; the set's parent phase comes from the model.
			if (_clickedNode is ActivitySetTreeNode && !_clickedNode.IsEditing)
			{
				ActivitySetTreeNode work = (ActivitySetTreeNode)this._clickedNode;
				ItemBase parent = (ItemBase)work.ActivitySet.Parent;
				removeItem(parent, work.ActivitySet);
			}
		}

		private void ctxActivitySetAddActivity_Click(object sender, System.EventArgs e)
		{
			addActivity();
		}

		private void ctxActivityAddAction_Click(object sender, System.EventArgs e)
		{
			addAction();
		}

		private void ctxActivityRemove_Click(object sender, System.EventArgs e)
		{
			// The activity and everything under it are removed through one command.
			if (_clickedNode is ActivityTreeNode && !_clickedNode.IsEditing)
			{
				ActivityTreeNode work = (ActivityTreeNode)this._clickedNode;
				ItemBase parent = (ItemBase)work.Activity.Parent;
				removeItem(parent, work.Activity);
			}
		}

		private void ctxQuestionaireRemove_Click(object sender, System.EventArgs e)
		{
			removeInterview();
		}

		private void ctxPurposesAddPurpose_Click(object sender, System.EventArgs e)
		{
			addPurpose();
		}

		private void ctxPurposeRemove_Click(object sender, System.EventArgs e)
        {
            // Like action and role removal, nothing happens while the label is being edited.
            if (this._clickedNode.IsEditing)
				return;
            removePurpose();
		}

		private void ctxActivityAddInterview_Click(object sender, System.EventArgs e)
		{
			addInterview();
		}
        private void ctxActivity_Popup(object sender, EventArgs e)
        {
			if (!(_clickedNode is ActivityTreeNode))
			{
				// A label edit that ended on another node took the clicked node: no menu, rather
				// than one whose items stay disabled for the next activity.
				((CancelEventArgs)e).Cancel = true;
				return;
			}
			
            // Add Interview needs an activity with no children; Add Action is disabled only when
            // the first child is a questionnaire. An activity with two actions allows actions
            // only, while an empty one allows both.
            ctxActivityAddInterview.Enabled = _clickedNode is ActivityTreeNode && _clickedNode.Nodes.Count == 0;
            ctxActivityAddAction.Enabled = !(_clickedNode.Nodes.Count > 0 && _clickedNode.Nodes[0] is QuestionaireTreeNode);

            setCutCopyPasteEnabledStatus();
        }

		private void ctxActionRemove_Click(object sender, System.EventArgs e)
		{
			// Removing an action goes through removeAction, which checks the node type again.
			if (_clickedNode.IsEditing)
				return;
			removeAction();
		}

		private void mnuFileSave_Click(object sender, System.EventArgs e)
		{
			// The return value is dropped; a failed save has already shown its message.
			saveWorkflow();
		}
		private void mnuFileSaveAs_Click(object sender, System.EventArgs e)
		{
			saveWorkflowAs();
		}

		private void ctxCutCopyPaste_Cut_Click(object sender, System.EventArgs e)
		{
			doCut();
		}

		private void ctxCutCopyPaste_Copy_Click(object sender, System.EventArgs e)
		{
			doCopy();
		}

		private void ctxCutCopyPaste_Paste_Click(object sender, System.EventArgs e)
		{
			doPaste();
		}

        private void ctxPhase_Popup(object sender, EventArgs e)
        {
            // Phase, activity set, action, workflow and purpose menus only refresh the
            // cut/copy/paste state before they open.
            setCutCopyPasteEnabledStatus();
        }

		private void ctxActivitySet_Popup(object sender, EventArgs e)
		{
			setCutCopyPasteEnabledStatus();
		}

		private void ctxAction_Popup(object sender, EventArgs e)
		{
			setCutCopyPasteEnabledStatus();
		}

		private void mnuEditCut_Click(object sender, EventArgs e)
		{
			doCut();
		}

		private void mnuEditCopy_Click(object sender, EventArgs e)
		{
			doCopy();
		}

		private void mnuEditPaste_Click(object sender, EventArgs e)
		{
			doPaste();
		}
        private void ctxWorkFlow_Popup(object sender, EventArgs e)
        {
            setCutCopyPasteEnabledStatus();
        }

        private void ctxPurposes_Popup(object sender, EventArgs e)
        {
            setCutCopyPasteEnabledStatus();
        }


        private void ctxPurpose_Popup(object sender, EventArgs e)
        {
            setCutCopyPasteEnabledStatus();
        }

        private void ctxQuestionaireEdit_Click(object sender, EventArgs e)
        {
            // Same as double-clicking a questionnaire node.
            if (_clickedNode is QuestionaireTreeNode)
            {
                object obj = ((QuestionaireTreeNode)this._clickedNode).GetObject();
                Control control = _hostApp.GetDefaultEditor(obj, _commands);
                displayObjectEditor(obj, control);
            }
        }

		#endregion
	
        private void ctxRolesAddRole_Click(object sender, EventArgs e)
		{
			addRole();
		}
		/// <summary>
		/// Event Handler for the RemoveRole ContextMenu item.
		/// </summary>
		private void ctxRoleRemove_Click(object sender, System.EventArgs e)
		{
			if (this._clickedNode.IsEditing)
				return;
			// Role removal is skipped while a label is being edited.
			removeRole();
		}

        private void mnuPurposesOverview_Click(object sender, EventArgs e)
        {
            // Modal dialog that gets the shared command stack, so its changes can be undone; the
            // using block disposes it afterwards.
            using (PurposesOverview pov = new PurposesOverview(_workflow, _commands))
            {
                pov.ShowDialog(this);
            }
        }
		private void expandAllMenuItem_Click(object sender, EventArgs e)
		{
			if (this._clickedNode == null)
				return;
			try
			{
				Util.Cursors.SetCursor(Cursors.WaitCursor);
				// BeginUpdate suppresses repainting while the whole subtree expands.
				tvProject.BeginUpdate();
				_clickedNode.ExpandAll();
			}
			finally
			{
				Util.Cursors.SetCursor(Cursors.Default);
				tvProject.EndUpdate();
			}
		}
		private void collapseAllMenuItem_Click(object sender, EventArgs e)
		{
			if (this._clickedNode == null)
				return;
			try
			{
				Util.Cursors.SetCursor(Cursors.WaitCursor);
				// Collapsing uses the update flag instead of BeginUpdate, so the tree repaints as
				// each node collapses.
				_isUpdatingTree =true;
				collapseTreeNodeWithChildren(_clickedNode);
			}
			finally
			{
				Util.Cursors.SetCursor(Cursors.Default);
				_isUpdatingTree = false;
			}
		}

		private void previewProjectMenuItem_Click(object sender, EventArgs e)
		{
		    var command = new PreviewProjectCmd(_workflow);
			// Runs through the undo stack when one exists, otherwise executes the command
			// directly.
			if (_commands != null)
			{
			    _commands.Execute(command);
			}
			else
			{
				command.Execute();
			}
		}

		private void checkPurposeRulesMenuItem_Click(object sender, EventArgs e)
		{
			var command = new CheckAndCorrectPurposeRulesCmd(_workflow, CheckAndCorrectPurposeRulesCause.PurposeRuleCheck);
			if (_commands != null)
			{
                _commands.Execute(command);
			}
			else
			{
				command.Execute();
			}
			// Reports success only when the check found no items and was neither cancelled nor
			// failed.
			if (command.ItemCount < 1 && !command.HasState(CommandState.Cancelled) && !command.HasState(CommandState.Failed))
			{
				var message = ResourceFacade.Instance.GetMessage("CheckPurposeRules.NoRulesInvalid.Message");
				var caption = ResourceFacade.Instance.GetMessage("CheckPurposeRules.NoRulesInvalid.Caption");
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void previewProjectCtxMenuItem_Click(object sender, EventArgs e)
		{
		    // The context-menu entry does the same as the Workflow menu entry.
		    previewProjectMenuItem_Click(sender, e);
		}
		#endregion

        /// <summary>
        /// The expand/collapse menu is used both as a clone source and, for the project root,
        /// directly.
        /// </summary>
        private ContextMenuStrip ctxNodes;
        private CloneableToolStripMenuItem expandAllMenuItem;
        private ToolStripSeparator expandAllSeparatorMenuItem;
		private CloneableToolStripMenuItem collapseAllMenuItem;
		private ToolStripSeparator menuItem12;
		private CloneableToolStripMenuItem previewProjectMenuItem;
		private CloneableToolStripMenuItem checkPurposeRulesMenuItem;
		private ToolStripSeparator menuItem14;
		private CloneableToolStripMenuItem previewProjectCtxMenuItem;
		private ToolStripSeparator menuItem1;
        private bool hasChanged;
        /// <summary>
        /// Assigned only in the constructor; it blocks saveWorkflow and disables the Save menu.
        /// </summary>
        private readonly bool _readOnly;
        /// <summary>
        /// Set during undo, redo, drops and collapse-all; the add-node methods and Purpose_Changed
        /// skip selection while it is true.
        /// </summary>
        private bool _isUpdatingTree;
        #endregion Implementation

        #region Event Handler for all items in model        
        private void ProjectPurposes_OnItemAdded(NamedEntityCollection sender, NamedEntityCollectionEventArgs e)
        {
            // Only Purpose elements are handled; the node is inserted in sorted order and the
            // shared change handler attached.
            if (e.Element is Purpose)
            {
                Purpose newPurpose = (Purpose)e.Element;
                PurposeTreeNode n = createPurposeNode(newPurpose);
                addPurposeNode(n);
                newPurpose.OnChange += _onPurposeChanged;
                HasChanged = true;
            }
        }

        private void ProjectPurposes_OnItemRemoved(NamedEntityCollection sender, NamedEntityCollectionEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The node is found by scanning for the removed purpose; the same delegate added
                // earlier is then detached.
                foreach (PurposeTreeNode node in _projectPurposes.Nodes)
                {
                    if (node.Purpose == e.Element)
                    {
                        _projectPurposes.Nodes.Remove(node);
                        break;
                    }
                }
                ((IEntity)e.Element).OnChange -= _onPurposeChanged;
                HasChanged = true;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void Purpose_Changed(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Finds the purpose's node by scanning _projectPurposes; nothing happens to the
                // tree if there is none.
                Purpose p = (Purpose)sender;
                PurposeTreeNode node = null;
                foreach (PurposeTreeNode n in _projectPurposes.Nodes)
                {
                    if (n.Purpose == p)
                    {
                        node = n;
                        break;
                    }
                }
                if (node != null)
                {
                    // When the text has not changed the method returns before HasChanged, so other
                    // property changes leave the title alone.
                    if (node.Text == p.Text)
                    {
                        return;
                    }
                    //remove and reinsert if no longer in this position
                    node.Text = p.Text;
                    TreeNode parent = node.Parent;
                    parent.Nodes.Remove(node);
                    int idx = 0;
                    bool added = false;
                    // Re-sorts by reinserting before the first node that compares greater than or
                    // equal to it; a node that compares above all others is appended.
                    foreach (PurposeTreeNode n in parent.Nodes)
                    {
                        if (n.CompareTo(node) >= 0)
                        {
                            parent.Nodes.Insert(idx, node);
                            added = true;
                            break;
                        }
                        idx++;
                    }
                    if (!added)
                    {
                        parent.Nodes.Add(node);
                    }
                    // During bulk updates it returns here, so the node is neither selected nor
                    // HasChanged set.
                    if (_isUpdatingTree)
                        return;
                    tvProject.SelectedNode = node;
                }
                HasChanged = true;
            }
            catch (Exception e1)
            {
                WorkflowEditorPlugIn.HostApp.ShowPlugInError(e1.Message, ResourceFacade.Instance.GetMessage("err_title_changing_item"), e1);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void Children_OnItemAdded(NamedEntityCollection sender, NamedEntityCollectionEventArgs e)
        {
            // One handler serves the Children collections at every level; the element type decides
            // which node to build, and e.Index keeps tree order equal to model order.
            if (e.Element is Phase)
            {
                Phase phase = (Phase)e.Element;
                PhaseTreeNode node = createPhaseNode(phase, true);
                addPhaseNode(node, e.Index);
            }
            else if (e.Element is ActivitySet)
            {
                ActivitySet actSet = (ActivitySet)e.Element;
                ActivitySetTreeNode node = createActivitySetNode(actSet, true);
                addActivitySetTreeNode(node, e.Index);
            }
            else if (e.Element is Activity)
            {
                Activity act = (Activity)e.Element;
                act.OnChange += Activity_Changed;
                ActivityTreeNode node = createActivityNode(act, true);
                addActivityTreeNode(node, e.Index);
            }
            else if (e.Element is Action)
            {
                Action work = (Action)e.Element;
                ActionTreeNode node = createActionNode(work);
                addActionTreeNode(node, e.Index);
            }
            ((IEntity)e.Element).OnChange += _onchanged;
            if (e.Element is ItemBase)
            {
                // New items get the same collection subscriptions that the tree building gave
                // existing ones, so their later children and links are tracked too.
                ItemBase item = (ItemBase)e.Element;
                item.Children.OnItemAdded += Children_OnItemAdded;
                item.Children.OnItemRemoved += Children_OnItemRemoved;
                item.Predecessors.OnItemAdded += EntityCollectionChanged;
                item.Predecessors.OnItemRemoved += EntityCollectionChanged;
                item.Successors.OnItemAdded += EntityCollectionChanged;
                item.Successors.OnItemRemoved += EntityCollectionChanged;
                item.Purposes.OnItemAdded += Purposes_OnItemAdded;
                item.Purposes.OnItemRemoved += Purposes_OnItemRemoved;
            }
            HasChanged = true;
        }

        private void Children_OnItemRemoved(NamedEntityCollection sender, NamedEntityCollectionEventArgs e)
        {
            // Mirrors Children_OnItemAdded: removes the node by type, then detaches every handler
            // that method attached.
            if (e.Element is Phase)
            {
                removePhase(e.Index);
            }
            else if (e.Element is ActivitySet)
            {
                removeActivitySetTreeNode((ActivitySet)e.Element);
            }
            else if (e.Element is Activity)
            {
                removeActivityTreeNode((Activity)e.Element);
            }
            else if (e.Element is Action)
            {
                removeActionTreeNode((Action)e.Element);
            }
            ((IEntity)e.Element).OnChange -= _onchanged;
            if (e.Element is ItemBase)
            {
                ItemBase item = (ItemBase)e.Element;
                item.Children.OnItemAdded -= Children_OnItemAdded;
                item.Children.OnItemRemoved -= Children_OnItemRemoved;
                item.Predecessors.OnItemAdded -= EntityCollectionChanged;
                item.Predecessors.OnItemRemoved -= EntityCollectionChanged;
                item.Successors.OnItemAdded -= EntityCollectionChanged;
                item.Successors.OnItemRemoved -= EntityCollectionChanged;
                item.Purposes.OnItemAdded -= Purposes_OnItemAdded;
                item.Purposes.OnItemRemoved -= Purposes_OnItemRemoved;
            }
            HasChanged = true;
        }

        private void Activity_Changed(object sender, System.EventArgs e)
        {
            // Only activities with a recorded node are handled; others are ignored without marking
            // the window.
            if (_activities.ContainsKey(sender))
            {
                try
                {
                    ActivityTreeNode activityNode = (ActivityTreeNode)_activities[sender];
                    // Three cases: an empty PlanningRef removes a questionnaire child, a value on
                    // a childless node adds one and expands it, otherwise the first child's text
                    // is refreshed.
                    if (activityNode.Activity.PlanningRef == null || activityNode.Activity.PlanningRef.Length < 1)
                    {
                        if (activityNode.Nodes.Count > 0 && activityNode.Nodes[0] is QuestionaireTreeNode)
                        {
                            activityNode.Nodes.Clear();
                        }
                    }
                    else if (activityNode.Nodes.Count < 1)
                    {
                        QuestionaireTreeNode newNode = createQuestionaireNode(activityNode.Activity);
                        activityNode.Nodes.Add(newNode);
                        activityNode.Expand();
                    }
                    else
                    {
                        IInterviewProxy proxy = ProxyList.Instance[this._workflow, activityNode.Activity];
                        if (proxy == null)
                        {
                            // Without a cached proxy, the node shows the PlanningRef value itself;
                            // with one, the proxy's display name.
                            activityNode.Nodes[0].Text = activityNode.Activity.PlanningRef;
                        }
                        else
                        {
                            activityNode.Nodes[0].Text = proxy.DisplayName;
                        }
                    }
                }
                catch (Exception ax)
                {
                    WorkflowEditorPlugIn.HostApp.ShowPlugInError(ax.Message, "Error updating Activity", ax);
                }
                // Runs even when updating the node failed and the error was shown.
                HasChanged = true;
            }
        }

        private void _onchanged(object sender, EventArgs e)
        {
            HasChanged = true;
        }

        private void _workflow_OnChange(object sender, EventArgs e)
        {
            // Whatever this assigns, the HasChanged setter immediately rebuilds the title as name,
            // "*" and location.
            Text = _workflow.Name;
            HasChanged = true;
        }

        private void Interview_InterviewNameChanged(object sender, EventArgs e)
        {
            if (!(sender is QuestionaireTreeNode)) return;
            try
            {
                // The interview reference is assigned to the activity directly, not through
                // _commands, so it cannot be undone.
                QuestionaireTreeNode work = (QuestionaireTreeNode)sender;
                if (work.Parent is ActivityTreeNode)
                {
                    Activity at = ((ActivityTreeNode)work.Parent).Activity;
                    at.PlanningRef = work.Interview.InterviewRef;
                }
                HasChanged = true;
            }
            catch (Exception e1)
            {
                _hostApp.ShowPlugInError(e1.Message, ResourceFacade.Instance.GetMessage("err_title_setting_planning_ref"), e1);
            }
        }

        void Roles_OnItemAdded(NamedEntityCollection sender, NamedEntityCollectionEventArgs e)
        {
            RoleTreeNode newNode = createRoleTreeNode((ProjectRole)e.Element);
            // Inserted at the model index and selected without checking _isUpdatingTree, so undo
            // and redo move the selection here.
            this._projectRoles.Nodes.Insert(e.Index, newNode);
            _projectRoles.Expand();
            this.tvProject.SelectedNode = newNode;
            HasChanged = true;
        }

        void Roles_OnItemRemoved(NamedEntityCollection sender, NamedEntityCollectionEventArgs e)
        {
            // Finds the node by reference and removes at most one.
            foreach (RoleTreeNode node in _projectRoles.Nodes)
            {
                if (node.Role == e.Element)
                {
                    _projectRoles.Nodes.Remove(node);
                    break;
                }
            }
            HasChanged = true;
        }

        private void EntityCollectionChanged(EntityCollection sender, EntityCollectionEventArgs e)
        {
            // Predecessor, successor and purpose changes alter no nodes; they only mark the window
            // as changed.
            HasChanged = true;
        }

        private void Purposes_OnItemAdded(EntityCollection sender, EntityCollectionEventArgs e)
        {
            HasChanged = true;
        }

        private void Purposes_OnItemRemoved(EntityCollection sender, EntityCollectionEventArgs e)
        {
            HasChanged = true;
        }

        /// <summary>
        /// Prompts to save unsaved changes before the editor closes.
        /// </summary>
		private void WorkflowEditor_Closing(object sender, CancelEventArgs e)
		{
		    // No prompt until something has changed since loading; after that, either the model's
		    // Modified flag or HasChanged triggers it.
		    if (!this.isJustLoaded)
		    {
		        if (this._workflow.Modified || HasChanged)
		        {
		            string msg = ResourceFacade.Instance.GetMessage("msg_save_workflow_prompt");
		            string title = ResourceFacade.Instance.GetMessage("msg_title_save_workflow");
		            DialogResult result = MessageBox.Show(msg, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
		            if (result == DialogResult.Yes)
		            {
		                // Yes saves, and the window stays open if saving fails or the editor is
		                // read-only; No closes without saving; Cancel keeps the window.
		                e.Cancel = !saveWorkflow();
		            }
		            else if (result == DialogResult.Cancel)
		            {
		                e.Cancel = true;
		            }
		        }
		    }
		    if (!e.Cancel)
            {
                // The toolbar leaves the host only when the close actually proceeds.
                WorkflowEditorPlugIn.HostApp.ToolBars.Remove(_toolBar, this);
            }
		}

		private void ToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Buttons are told apart by image index; the arrow buttons do not check the move flags
			// here, and other indexes are ignored.
			switch (e.Button.ImageIndex)
			{
				case ToolBarRepository.Icon_Up_Arrow_Idx:
					moveItemUp();
					break;
				case ToolBarRepository.Icon_Down_Arrow_Idx:
					moveItemDown();
					break;
				case ToolBarRepository.Icon_Save_Idx:
					saveWorkflow();
					break;
			}
		}
		#endregion
	}
}
