/*
 * Edits one workflow project in a docked MDI child window: transactions hold groups, groups hold
 * activities, and the grid's columns are roles. Every change from menus, popups, drag and drop and
 * grid events is wrapped in a command and run through the single CommandStack. The stack's
 * StateChanged event, compared with the baseline kept in _state, drives the dirty marker in the
 * title and the Undo/Redo items. SetEditMenuItems recomputes the Edit menu from the grid
 * selection, and the item context menu is rebuilt each time by cloning the enabled Edit items.
 * Before each background save or export starts, SetDisplayStatus locks the grid and shows an
 * animation; SetSaveMenuItemEnable(true) unlocks it and finishes a pending save-then-close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Conversion.Exporter;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.OCMS.Plugins.RecentInformation;
using Zenleza.OC.OCMS.ProjectBuilder.Commands;
using Zenleza.OC.OCMS.ProjectBuilder.Controls;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.EventHandlers;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow;
using Zenleza.OC.OCMS.ProjectBuilder.Properties;
using WeifenLuo.WinFormsUI.Docking;
using IConfigurationSection = Zenleza.OC.Design.Common.LegacyFramework.IConfigurationSection;

namespace Zenleza.OC.OCMS.ProjectBuilder
{
    /// <summary>
    /// Owns one IProject for its whole life. All grid events and menu clicks land here and become
    /// commands on _commandStack, so every edit they make can be undone.
    /// </summary>
    public class ProjectDesigner : DockContent
    {
        /// <summary>
        /// The one undo history of this window. The constructor also registers it with the
        /// project's service container, and its State value is compared against _state to decide
        /// whether the project is dirty.
        /// </summary>
        private readonly CommandStack _commandStack = new CommandStack();
        /// <summary>
        /// Registers or looks up the clipboard format named "WorkflowNodes". CopyItems stores node
        /// lists under this name and PasteTo reads only data stored under it, so any other
        /// clipboard content leaves Paste disabled.
        /// </summary>
        private readonly DataFormats.Format _nodeObjectFormat = DataFormats.GetFormat("WorkflowNodes");
        /// <summary>
        /// Points F1 help at the help file next to the executable; BindToHelp picks the topic from
        /// the current selection.
        /// </summary>
        private readonly HelpProvider _hlp = new HelpProvider();
        private readonly IProject _project;
        /// <summary>
        /// Suffix added to Text while the project is dirty. The DirtyState setter strips exactly
        /// this many characters from the end of the title, so whenever _dirtyState is true the
        /// title must end with it.
        /// </summary>
        private const string DirtyStateSymbol = " *";
        /// <summary>
        /// Replaced each time a resource selector opens, because its two getter methods are passed
        /// to the selector as delegates for the content type being picked.
        /// </summary>
        private ResourceSelectorFacade _resourceSelectorFacade;

        private ContextMenuStrip _addContextMenu;
        private Button _addTransactionButton;
        /// <summary>
        /// Backing field of DirtyState. UpdateFormTitle reads it directly to put the marker back
        /// after it rebuilds the title.
        /// </summary>
        private bool _dirtyState;
        private ContextMenuStrip _itemContextMenu;
        private CloneableToolStripMenuItem _mnuAdd;
        private CloneableToolStripMenuItem _mnuAddActivity;
        private CloneableToolStripMenuItem _mnuAddActivityAndAttach;
        private CloneableToolStripMenuItem _mnuAddInvitation;
        private CloneableToolStripMenuItem _mnuAddSigningStep;
        private CloneableToolStripMenuItem _mnuAttachInterview;
        private CloneableToolStripMenuItem _mnuCopy;
        private CloneableToolStripMenuItem _mnuCut;
        private CloneableToolStripMenuItem _mnuDelete;
        private CloneableToolStripMenuItem _mnuDetachQuestionnaire;
        private ToolStripSeparator _mnuDivider2;
        private ToolStripSeparator _mnuDivider3;
        private ToolStripSeparator _mnuDivider4;
        private ToolStripSeparator _mnuDivider5;
        private CloneableToolStripMenuItem _mnuEdit;
        private CloneableToolStripMenuItem _mnuEditInterview;
        private MenuStrip _mnuMain;
        private CloneableToolStripMenuItem _mnuMoveDown;
        private CloneableToolStripMenuItem _mnuMoveUp;
        private CloneableToolStripMenuItem _mnuPaste;
        private CloneableToolStripMenuItem _mnuPreview;
        private CloneableToolStripMenuItem _mnuRedo;
        private CloneableToolStripMenuItem _mnuTools;
        private CloneableToolStripMenuItem _mnuUndo;
        /// <summary>
        /// Stack state at the last clean point: construction, or the moment DirtyState went from
        /// true to false. The project is dirty exactly when the stack's current state differs from
        /// this value.
        /// </summary>
        private int _state;

        private CloneableToolStripMenuItem _mnuAddGroup;
        private CloneableToolStripMenuItem _mnuAddTransaction;
        /// <summary>
        /// Passed on to every resource selector dialog and to SaveAsCommand.
        /// </summary>
        private readonly IConfigurationSection _resourceDialogConfigurationSection;
        private CloneableToolStripMenuItem _mnuAttachInfoPath;
        private CloneableToolStripMenuItem _mnuDetachInfoPath;
        private CloneableToolStripMenuItem _mnuAddInfoPathActivity;
        private CloneableToolStripMenuItem _mnuAddInfoPathActivityAndAttach;
        private CloneableToolStripMenuItem _mnuEditInfoPath;
        private CloneableToolStripMenuItem _mnuAddDataSubmitActivity;
        private ProjectControl _groupControl1;
        private CloneableToolStripMenuItem _mnuFile;
        private CloneableToolStripMenuItem _mnuSave;
        private CloneableToolStripMenuItem _mnuSaveAs;
        private ToolStripSeparator _mnuDivider1;
        private CloneableToolStripMenuItem _mnuExport;
        private CloneableToolStripMenuItem _mnuExportMsProject;
        private ToolStripSeparator _mnuSeparator4;
        /// <summary>
        /// File and Edit items (Save, Save As, Undo, Redo) that are handed to every ShowProperties
        /// call. Built once in the constructor from clones of this window's own items.
        /// </summary>
        private readonly IList<MultipleItemContainer<string, ToolStripItem[]>> _menuToTransfer;

        /// <summary>
        /// Throws when project is null. A project without a service container is still accepted;
        /// only the command-stack service registration is skipped.
        /// </summary>
        public ProjectDesigner(IProject project, IConfigurationSection resourceDialogConfigurationSection)
        {
            if (project == null) { throw new ArgumentNullException("project"); }
            // Trace.Assert only reports the problem. The if below keeps construction going when
            // the container is missing.
            Trace.Assert(project.ServiceContainer != null);

            if (project.ServiceContainer != null)
            {
                // Lets other components that ask the project's container for ICommandStackService
                // share this window's undo history.
                project.ServiceContainer.AddService(typeof(ICommandStackService), new CommandStackService(_commandStack));
            }

            _project = project;
            _resourceDialogConfigurationSection = resourceDialogConfigurationSection;

            // InitializeComponent must run first: GetMenuItemsToTransfer clones _mnuSave,
            // _mnuSaveAs, _mnuUndo and _mnuRedo, which do not exist before it. The empty list
            // created on the next line is replaced straight away.
            InitializeComponent();
            _menuToTransfer = new List<MultipleItemContainer<string, ToolStripItem[]>>();
            _menuToTransfer = GetMenuItemsToTransfer();

            _hlp.HelpNamespace = System.IO.Path.Combine(Application.StartupPath, "OCMS_Online_Help.chm");
            _hlp.SetHelpNavigator(this, HelpNavigator.Topic);

            // Handing the project to the grid builds its rows and columns. Everything after this
            // point can rely on a populated control.
            _groupControl1.Project = project;

            // The baseline is taken before StateChanged is subscribed, so a freshly opened project
            // starts clean.
            _state = _commandStack.State;
            UpdateFormTitle();

            _commandStack.StateChanged += CommandStackStateChanged;
            // Renaming or relocating the project rebuilds the title through ProjectIdChanged.
            _project.ContentId.Changed += ProjectIdChanged;
            // Fills the popup shown under a group's add button once, with clones of the Add
            // submenu's items.
            foreach (CloneableToolStripMenuItem addMenu in _mnuAdd.DropDownItems)
            {
                _addContextMenu.Items.Add(addMenu.CloneMenuStrip());
            }
        }

        /// <summary>
        /// Runs after the window is visible, so the warnings are owned by it. When both conditions
        /// hold, the two messages appear one after the other, conversion first.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (_project.ProjectWasConvertedFromPreviousVersion)
            {
                MessageBox.Show(this, Resources.ProjectWasConvertedDescription, Resources.ProjectWasConvertedTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            if (_project.WEChanged)
            {
                MessageBox.Show(this, Resources.ProjectWasChangedInWorkflowEditorDescription, Resources.ProjectWasChangedInWorkflowEditorTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            base.OnShown(e);
        }

        /// <summary>
        /// Returns the root node's content environment when it is already an
        /// OcRuntimeContentEnvironment. Otherwise it asks the user for a server and credentials and
        /// builds one from them. Returns null when the dialog is cancelled.
        /// </summary>
        private OcRuntimeContentEnvironment GetServerInfo(IRootnode rootnode)
        {
            if (rootnode == null) { throw new ArgumentNullException("rootnode"); }

            OcRuntimeContentEnvironment serverInfo = rootnode.GetContentEnvironment() as OcRuntimeContentEnvironment;
            if (serverInfo == null)
            {
                IConfigurationService configService = (IConfigurationService)OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService));
                // The configuration section is looked up again here instead of using
                // _resourceDialogConfigurationSection.
                IConfigurationSection resourceDialogConfigurationSection = configService.GetConfigurationSection("ResourceDialogs", false);
                using (var server = new ServerUserNamePasswordDialog(resourceDialogConfigurationSection))
                {
                    if (server.ShowDialog(this) != DialogResult.OK)
                    {
                        return null;
                    }

                    // The server and credentials are stored on the root node before the connection
                    // is tried, so a failed attempt still leaves them as the last used values.
                    rootnode.LastUsedServer = server.ServerName;
                    rootnode.LastCredentials = server.Credentials;

                    try
                    {
                        serverInfo = (OcRuntimeContentEnvironment)ContentEnvironmentFactory.Instance.Create(server.ServerName,
                                                            new Credentials(server.UserName, server.Password, server.Domain, server.UseWindowsAuthentication, server.UseCurrentWindowsUser));
                    }
                    catch (OcmsFriendlyException friendlyException)
                    {
                        friendlyException.Show(null /*Don't want this to travel through the modal server dialog*/, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                         // A failure shows the message and recurses, so the user is prompted again
                         // until a connection succeeds or the dialog is cancelled. Each retry
                         // nests one call, and the earlier dialog stays undisposed until the
                         // recursion unwinds.
                         return GetServerInfo(rootnode);
                    }
                }
            }

            return serverInfo;
        }

        /// <summary>
        /// Reads SelectedItems[0], so at least one item must be selected. A selected group maps to
        /// the adding-groups topic; anything else maps to the general interface topic.
        /// </summary>
        private void BindToHelp()
        {
            if (_groupControl1.SelectedItems[0] is GroupControl)
            {
                _hlp.SetHelpKeyword(this, "Project_Builder/Adding_Groups.htm");
            }
            else
            {
                _hlp.SetHelpKeyword(this, "Project_Builder/The_Project_Builder_Interface.htm");
            }
        }

        /// <summary>
        /// Gives the host access to this window's menu strip, whose items carry the MergeAction and
        /// MergeIndex values set in InitializeComponent.
        /// </summary>
        public MenuStrip MainMenu
        {
            get { return _mnuMain; }
        }

        /// <summary>
        /// MdiParent must already be set when the form loads. The MdiChildActivate and
        /// Application.Idle handlers attach to objects that outlive this window, so
        /// ProjectDesigner_Closed removes them again.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Activated += EnableMenus;
            Deactivate += EnableMenus;
            MdiParent.MdiChildActivate += EnableMenus;
            Application.Idle += EnableMenus;
        }

        /// <summary>
        /// Mono runs the shortcut keys of every window's menu under the main window, not only of
        /// the active one, so the File and Edit menus take their keys only while this window is
        /// the main window's active child. Mono raises no Activated on the child that comes to the
        /// front when a maximized child closes, only the main window's MdiChildActivate, and then
        /// neither Deactivate nor MdiChildActivate when another child is picked in the Window menu,
        /// so the menus follow on idle too.
        /// </summary>
        private void EnableMenus(object sender, EventArgs e)
        {
            // Only the drop-downs are switched, so the File and Edit headers stay visible in the
            // merged menu while their items stop taking shortcut keys.
            _mnuFile.DropDown.Enabled = _mnuEdit.DropDown.Enabled = MdiParent.ActiveMdiChild == this;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                while (!_isSaveThenClosed)
                { System.Threading.Thread.Sleep(4000); }
                _components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The setter keeps Text and _dirtyState in step. Going from true to false strips the
        /// marker and moves the baseline to the current stack state. Going from false to true
        /// appends the marker. Setting the value it already has leaves the title alone. Example:
        /// "Loan - C:\p *" set to false becomes "Loan - C:\p".
        /// </summary>
        private bool DirtyState
        {
            get { return _dirtyState; }
            set
            {
                if (_dirtyState && !value)
                {
                    Text = Text.Remove(Text.Length - DirtyStateSymbol.Length, DirtyStateSymbol.Length);
                    // Moving the baseline is what makes the current state the clean point. After a
                    // caller clears the flag, for example through SetDirtyState(false), undoing
                    // past this point marks the project dirty again.
                    _state = _commandStack.State;
                }
                else if (!_dirtyState)
                {
                    if (value)
                    {
                        Text += DirtyStateSymbol;
                    }
                }

                _dirtyState = value;
            }
        }

        private void AddTransaction()
        {
            AddTransaction(null);
        }

        /// <summary>
        /// A new transaction always gets one default group, so it is never empty. With no position,
        /// the overload without an index chooses where it goes. Either way the add runs on the
        /// stack and can be undone.
        /// </summary>
        private void AddTransaction(int? position)
        {
            var group = new WorkflowGroup
            {
                Id = Resources.NewWorkflowGroupId,
                Text = Resources.NewWorkflowGroupText
            };

            var transaction = new Transaction
            {
                Id = Resources.NewTransactionId,
                Text = Resources.NewTransactoinText
            };
            transaction.Add(group);

            if (position.HasValue)
            {
                _commandStack.Execute(new AddWorkflowNodeCommand(position.Value, transaction, _project));
            }
            else
            {
                _commandStack.Execute(new AddWorkflowNodeCommand(transaction, _project));
            }
        }

        private void AddGroup(IWorkflowNode parent)
        {
            AddGroup(parent, null);
        }

        /// <summary>
        /// Adds one default group under parent, which is a transaction when called from the menus
        /// or the grid. The position works as in AddTransaction.
        /// </summary>
        private void AddGroup(IWorkflowNode parent, int? position)
        {
            var group = new WorkflowGroup
            {
                Id = Resources.NewWorkflowGroupId,
                Text = Resources.NewWorkflowGroupText
            };

            if (position.HasValue)
            {
                _commandStack.Execute(new AddWorkflowNodeCommand(position.Value, group, parent));
            }
            else
            {
                _commandStack.Execute(new AddWorkflowNodeCommand(group, parent));
            }
        }

        /// <summary>
        /// Adds an activity with no form attached to the group behind parentGroup. If the project
        /// has a starter role, that role gets write access afterwards; the grant is made outside
        /// the command.
        /// </summary>
        private void AddQuestionnaire(GroupControl parentGroup)
        {
            IWorkflowGroup group = 
                parentGroup.WorkflowGroup;

            // Passing null creates the activity without an interview id, so the grid shows it as
            // unattached.
            ICustomInterviewActivity newInterview = NodeFactory.Instance.CreateInterviewActivity(null);
            newInterview.Id = Resources.NewActivityId;
            newInterview.Text = Resources.NewActivityText;

            _commandStack.Execute(new AddWorkflowNodeCommand(newInterview, group));

            IRole projectStarter = _project.GetProjectStarter();
            if (projectStarter != null)
            {
                newInterview.GrantWriteAccess(projectStarter);
            }
        }

        /// <summary>
        /// Same steps as AddQuestionnaire, for an InfoPath activity with its own default id and
        /// text.
        /// </summary>
        private void AddInfoPath(GroupControl parentGroup)
        {
            IWorkflowGroup group =
                parentGroup.WorkflowGroup;

            IInfoPathActivity infoPathActivity = NodeFactory.Instance.CreateInfoPathActivity(null);
            infoPathActivity.Id = Resources.NewActivityIdInfoPath;
            infoPathActivity.Text = Resources.NewActivityTextInfoPath;

            _commandStack.Execute(new AddWorkflowNodeCommand(infoPathActivity, group));

            IRole projectStarter = _project.GetProjectStarter();
            if (projectStarter != null)
            {
                infoPathActivity.GrantWriteAccess(projectStarter);
            }
        }

        /// <summary>
        /// Same steps as AddQuestionnaire, for a data-submit activity; its factory method takes no
        /// content id.
        /// </summary>
        private void AddDataSubmit(GroupControl parentGroup)
        {
            IWorkflowGroup group =
                parentGroup.WorkflowGroup;

            IDataSubmitActivity dataSubmitActivity = NodeFactory.Instance.CreateDataSubmitActivity();
            dataSubmitActivity.Id = Resources.NewActivityIdDataSubmit;
            dataSubmitActivity.Text = Resources.NewActivityTextDataSubmit;

            _commandStack.Execute(new AddWorkflowNodeCommand(dataSubmitActivity, group));

            IRole projectStarter = _project.GetProjectStarter();
            if (projectStarter != null)
            {
                dataSubmitActivity.GrantWriteAccess(projectStarter);
            }
        }

        /// <summary>
        /// Lets the user pick any number of questionnaires on a server or in files, and turns each
        /// accepted one into an attached interview activity. All of them are added in one command,
        /// so a single undo removes them together. Cancelling the dialog changes nothing.
        /// </summary>
        private void AddQuestionnaireAndAttach(GroupControl parentGroup)
        {
            _resourceSelectorFacade = new ResourceSelectorFacade(ContentTypeIds.Questionnaire);
            using (InterviewSelector selector = new InterviewSelector(_resourceSelectorFacade.GetResourcesFromServer, _resourceSelectorFacade.GetResourcesFromFiles, _resourceDialogConfigurationSection))
            {
                selector.FileFilter = string.Format(Resources.OpenFormFilter, ContentTypeFacade.GetFileExtensionsForFilter(ContentTypeIds.Questionnaire));

                if (selector.ShowDialog(this) == DialogResult.OK)
                {
                    NodeCollection interviews = new NodeCollection();

                    IWorkflowGroup group = parentGroup.WorkflowGroup;

                    foreach (ContentId id in selector.SelectedResources)
                    {
                        // Names without a dot are taken as is. A dotted name is dropped without a
                        // message unless IsOpenFileCompatible accepts it, so a selection may add
                        // fewer activities than were picked.
                        if (!id.Name.Contains(".") || IsOpenFileCompatible(id))
                        {
                            ICustomInterviewActivity interviewActivity = NodeFactory.Instance.CreateInterviewActivity(id);
                            interviews.Add(interviewActivity);
                        }
                    }

                    // With nothing accepted, an empty collection is still executed as one command.
                    _commandStack.Execute(new AddWorkflowNodesCommand(interviews, group));

                    IRole projectStarter = _project.GetProjectStarter();
                    if (projectStarter != null)
                    {
                        // The grant needs ISecurityResource, so every node created above is cast
                        // to it.
                        foreach (var node in interviews)
                        {
                            var securityResource = (ISecurityResource)node;
                            securityResource.GrantWriteAccess(projectStarter);
                        }
                    }

                    // Remembers the server and credentials used in the dialog on the project,
                    // where OpenInterview reads them later.
                    CacheServerUserNameAndPassword(selector);
                }
            }
        }

        /// <summary>
        /// Same flow as AddQuestionnaireAndAttach, with the InfoPath selector, filter and activity
        /// type.
        /// </summary>
        private void AddInfoPathAndAttach(GroupControl parentGroup)
        {
            _resourceSelectorFacade = new ResourceSelectorFacade(ContentTypeIds.InfoPath);
            using (InfoPathSelector selector = new InfoPathSelector(_resourceSelectorFacade.GetResourcesFromServer, _resourceSelectorFacade.GetResourcesFromFiles, _resourceDialogConfigurationSection))
            {
                selector.FileFilter = string.Format(Resources.OpenFormFilter, ContentTypeFacade.GetFileExtensionsForFilter(ContentTypeIds.InfoPath));

                if (selector.ShowDialog(this) == DialogResult.OK)
                {
                    NodeCollection interviews = new NodeCollection();

                    IWorkflowGroup group = parentGroup.WorkflowGroup;

                    foreach (ContentId id in selector.SelectedResources)
                    {
                        if (!id.Name.Contains(".") || IsOpenFileCompatible(id))
                        {
                            IInfoPathActivity interviewActivity = NodeFactory.Instance.CreateInfoPathActivity(id);
                            interviews.Add(interviewActivity);
                        }
                    }

                    _commandStack.Execute(new AddWorkflowNodesCommand(interviews, group));

                    IRole projectStarter = _project.GetProjectStarter();
                    if (projectStarter != null)
                    {
                        foreach (var node in interviews)
                        {
                            var securityResource = (ISecurityResource)node;
                            securityResource.GrantWriteAccess(projectStarter);
                        }
                    }

                    CacheServerUserNameAndPassword(selector);
                }
            }
        }


        /// <summary>
        /// An invitation always comes as a pair: the invitation activity and the commit activity it
        /// exposes. The commit gets the invitation as its predecessor before both are added in that
        /// order in one command. DeleteItems, CopyItems and GroupControl1RequestMove keep the two
        /// halves together.
        /// </summary>
        private void AddInvitationSteps(GroupControl parentGroup)
        {
            IWorkflowGroup group = 
                parentGroup.WorkflowGroup;

            IEmailInvitationActivity emailinvitationActivity = NodeFactory.Instance.CreateInvitationActivity(null);
            IEmailInvitationCommitActivity emailinvitationCommitActivity = 
                emailinvitationActivity.CommitActivity;

            emailinvitationActivity.Id = Resources.NewInvitationActivityId;
            emailinvitationActivity.Text = Resources.NewInvitationActivityText;

            emailinvitationCommitActivity.AddPredecessor(emailinvitationActivity);

            _commandStack.Execute(new AddWorkflowNodesCommand(new NodeCollection(new IActivity[] 
                {
                emailinvitationActivity,
                emailinvitationCommitActivity
                }), group));

            IRole projectStarter = _project.GetProjectStarter();
            if (projectStarter != null)
            {
                ((ISecurityResource)emailinvitationActivity).GrantWriteAccess(projectStarter);
                ((ISecurityResource)emailinvitationCommitActivity).GrantWriteAccess(projectStarter);
            }
        }

        /// <summary>
        /// Same steps as AddQuestionnaire, for a signing activity.
        /// </summary>
        private void AddSigningStep(GroupControl parentGroup)
        {
            IWorkflowGroup group = parentGroup.WorkflowGroup;

            ISigningActivity signingActivity = NodeFactory.Instance.CreateSigningActivity();
            signingActivity.Id = Resources.NewSigningActivityId;
            signingActivity.Text = Resources.NewSigningActivityText;

            _commandStack.Execute(new AddWorkflowNodeCommand(signingActivity, group));

            IRole projectStarter = _project.GetProjectStarter();
            if (projectStarter != null)
            {
                signingActivity.GrantWriteAccess(projectStarter);
            }
        }

        /// <summary>
        /// Only the first selected item counts. A selected group is the target itself; for a
        /// selected activity its parent container is cast to GroupControl. Any other selection,
        /// such as a transaction or the project, and an empty selection do nothing.
        /// </summary>
        private void AddActivity(AddActivityDelegate addActivityDelegate)
        {
            if (_groupControl1.GetSelectedItems().Length > 0)
            {
                Item selection = _groupControl1.GetSelectedItems()[0];
                var containing = selection as GroupControl;
                if (containing == null)
                {
                    if (selection is ActivityBaseControl)
                        containing = (GroupControl)selection.ParentContainer;
                }
                if (containing != null)
                    addActivityDelegate(containing);
            }
        }

        /// <summary>
        /// Lets AddActivity take any of the Add methods that work on a target group.
        /// </summary>
        private delegate void AddActivityDelegate(GroupControl groupControl);

        private static bool IsOpenFileCompatible(ContentId contentId)
        {
            string[] lnameSplit = contentId.Name.Split(new char[] { '.' });

            // make sure group actually has an extension (excluding server names. few extensions would start with a '.')
            if (lnameSplit.Length == 1 || !contentId.Location.Contains("file://"))
                return true;

            string extFileName = "." + lnameSplit[lnameSplit.Length - 1];
            IEnumerable<string> mailSupportedExt = ContentTypeFacade.GetFileExtensions(contentId.TypeId);

            return mailSupportedExt.Any(ext => string.Compare(ext, extFileName, true) == 0);
        }

        /// <summary>
        /// Matches SetTextFunction so that title changes can be marshalled with Invoke.
        /// </summary>
        private delegate void SetTextCallback(string text, bool isIncrement);

        /// <summary>
        /// Replaces the title, or appends text to it when isIncrement is true. UpdateFormTitle uses
        /// the append form for the dirty marker.
        /// </summary>
        private void SetTextFunction(string text, bool isIncrement)
        {
            if (isIncrement)
            {
                Text += text;
            }
            else
            {
                Text = text;
            }
        }

        /// <summary>
        /// Rebuilds the title as "Name - Location" for a file or server location, or as the bare
        /// name when there is no location, then adds the marker when dirty. Example: name "Loan" at
        /// "C:\p\Loan.x", dirty, gives "Loan - C:\p\Loan.x *". Each write goes through Invoke when
        /// called off the UI thread.
        /// </summary>
        private void UpdateFormTitle()
        {
            var location = ContentEnvironmentFactory.Instance.GetLocation(_project.ContentId);
            if (location != null)
            {
                switch (location.Value.LocationType)
                {
                    case ContentEnvironmentFactory.LocationType.File:
                    case ContentEnvironmentFactory.LocationType.Server:
                        if (InvokeRequired)
                        {
                            SetTextCallback invokeDelegate = SetTextFunction;
                            string argument = string.Format(CultureInfo.InvariantCulture, "{0} - {1}", _project.ContentId.Name, location.Value.LocationName);
                            Invoke(invokeDelegate, argument, false);
                        }
                        else
                        {
                            Text = string.Format(CultureInfo.InvariantCulture, "{0} - {1}", _project.ContentId.Name, location.Value.LocationName);
                        }
                        break;
                    default:
                        // Only file and server locations are handled; any other location type
                        // throws instead of producing a title.
                        throw new InvalidOperationException("Unknow location type " + location.Value.LocationType);
                }
            }
            else
            {
                if (InvokeRequired)
                {
                    SetTextCallback invokeDelegate = SetTextFunction;
                    Invoke(invokeDelegate, _project.ContentId.Name, false);
                }
                else
                {
                    Text = _project.ContentId.Name;
                }

            }

            // The name was just written over the whole title and the marker lost with it, so it is
            // put back here to keep the title in step with _dirtyState.
            if (_dirtyState)
            {
                if (InvokeRequired)
                {
                    SetTextCallback invokeDelegate = SetTextFunction;
                    Invoke(invokeDelegate, DirtyStateSymbol, true);
                }
                else
                {
                    Text += DirtyStateSymbol;
                }
            }
        }

        /// <summary>
        /// A new role gets an id that is unique in the project and shows that id as its text until
        /// renamed.
        /// </summary>
        private void GroupControl1AddColumnClick(object sender, EventArgs e)
        {
            IRole newRole = new Role();
            newRole.Id = _project.CreateUniqueIdForRole(newRole);
            newRole.Text = newRole.Id;
            _commandStack.Execute(new AddRoleCommand(newRole, _project));
        }

        /// <summary>
        /// The casts require the clicked cell to belong to an activity row and a role column.
        /// ReverseDirection turns the change from +1 into -1.
        /// </summary>
        private void GroupControl1ColumnClick(object sender, ColumnEventArgs columnEventArgs)
        {
            _commandStack.Execute(new ChangePermissionCommand(
                            ((ActivityBaseControl)columnEventArgs.Item).Activity,
                            ((RoleControl)columnEventArgs.Column).Role,
                            columnEventArgs.ReverseDirection ? -1 : 1));
        }

        private void AddTransactionButtonClick(object sender, EventArgs e)
        {
            AddTransaction();
        }

        /// <summary>
        /// A transaction's add button adds a group at once. Any other item must be a GroupControl,
        /// and its add button opens the activity popup just below the button.
        /// </summary>
        private void GroupControl1AddItemClick(object sender, ItemEventArgs itemEventArgs)
        {
            var transactionControl = itemEventArgs.Item as TransactionControl;
            if (transactionControl != null)
            {
                AddGroup(transactionControl.Transaction);
            }
            else
            {
                var targetNodeControl = (GroupControl)itemEventArgs.Item;
                _addContextMenu.Show(targetNodeControl,
                                    new Point(targetNodeControl.AddButton.Left,
                                        targetNodeControl.AddButton.Bottom));
            }
        }

        /// <summary>
        /// Opens a single-choice selector filtered by contentType, checks the pick and attaches it
        /// through a command, so Undo removes the attachment. Both questionnaire and InfoPath
        /// attaching come through here.
        /// </summary>
        private void AttachForm(IActivity interviewActivity, ContentTypeId contentType)
        {
            _resourceSelectorFacade = new ResourceSelectorFacade(contentType);
            using (ResourceSelector selector = new InterviewSelector(_resourceSelectorFacade.GetResourcesFromServer, _resourceSelectorFacade.GetResourcesFromFiles, _resourceDialogConfigurationSection))
            {
                selector.MultiSelect = false;
                selector.FileFilter = string.Format(Resources.OpenFormFilter, ContentTypeFacade.GetFileExtensionsForFilter(contentType));

                if (selector.ShowDialog(this) == DialogResult.OK)
                {
                    ContentId id;
                    try
                    {
                        // Reading FirstResource can raise a friendly exception, which is shown and
                        // ends the attach.
                        id = (ContentId)selector.FirstResource;
                        // A missing pick, or a file whose extension the content type does not
                        // register, shows the incompatible-format message and attaches nothing.
                        if (id == null || !IsOpenFileCompatible(id))
                        {
                            MessageBox.Show(this, Resources.IncompatibleMessage, Resources.IncompatibleFormat, MessageBoxButtons.OK);
                            return;
                        }
                    }
                    catch (OcmsFriendlyException oex)
                    {
                        oex.Show(this, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    _commandStack.Execute(new AttachInterviewCommand(interviewActivity, id));

                    CacheServerUserNameAndPassword(selector);
                }
            }
        }


        /// <summary>
        /// Stores the server and credentials of the last dialog on the project. OpenInterview
        /// passes them on when it records a recent item.
        /// </summary>
        private void CacheServerUserNameAndPassword(ResourceSelector resourceSelector)
        {
            _project.LastUsedServer = resourceSelector.Server;
            _project.LastCredentials = resourceSelector.Credentials;
        }
        
        /// <summary>
        /// Detaching is the attach command with a null id, so Undo restores the earlier attachment.
        /// </summary>
        private void DetachInterview(IActivity interviewActivity)
        {
            _commandStack.Execute(new AttachInterviewCommand(interviewActivity, null));
        }

        /// <summary>
        /// With the header focused and a column selected, the role is removed. Otherwise every
        /// selected node is removed in one command, together with the other half of any invitation
        /// pair. Contains checks keep duplicates out when both halves are selected.
        /// </summary>
        private void DeleteItems()
        {
            if (_groupControl1.HeaderHasFocus && _groupControl1.SelectedColumn != null)
            {
                _commandStack.Execute(new RemoveRoleCommand((IRole)_groupControl1.SelectedColumn.Tag, _project));
            }
            else
            {
                Item[] selection = _groupControl1.GetSelectedItems();
                if (selection.Length > 0)
                {
                    NodeCollection toBeDeleted = new NodeCollection();
                    foreach (var item in selection)
                    {
                        // Example: selecting only the sending item of a pair adds its invitation
                        // activity first, then the commit activity itself through the check below.
                        if (item is InviteeDetails && !toBeDeleted.Contains(((IEmailInvitationActivity)item.Tag).CommitActivity))
                        {
                            toBeDeleted.Add((INode)((IEmailInvitationActivity)item.Tag).CommitActivity);
                        }
                        else if (item is InvitationSend && !toBeDeleted.Contains(((IEmailInvitationCommitActivity)item.Tag).EmailInvitationActivity))
                        {
                            toBeDeleted.Add((INode)((IEmailInvitationCommitActivity)item.Tag).EmailInvitationActivity);
                        }

                        if (!toBeDeleted.Contains((IWorkflowNode)item.Tag))
                        {
                            toBeDeleted.Add((IWorkflowNode)item.Tag);
                        }
                    }

                    _commandStack.Execute(new RemoveWorkflowNodesCommand(toBeDeleted));

                    // Selection moves to the root so no item points at a removed node.
                    _groupControl1.SelectRoot();
                }
            }
        }

        /// <summary>
        /// SetEditMenuItems runs first, so with an empty selection the settings below override it:
        /// Add stays visible but disabled, and Add Group and Add Transaction are hidden.
        /// </summary>
        private void GroupControl1SelectionChanged(object sender, EventArgs e)
        {
            SetEditMenuItems();
            IWorkflowNode[] selection = _groupControl1.GetSelectedNodes();
            OcmsFrameworkFacade.Instance.ShowProperties(selection, _menuToTransfer);

            if (selection.Length == 0)
            {
                _mnuAdd.Visible = true;
                _mnuAddGroup.Visible = _mnuAddTransaction.Visible 
                    = false;
                _mnuAdd.Enabled = false;
            }
        }

        /// <summary>
        /// Three cases: no column selected while the control itself is selected shows project
        /// properties; no column otherwise clears the property panel; a selected column shows its
        /// role.
        /// </summary>
        private void GroupControl1HeaderEnter(object sender, EventArgs e)
        {
            SetEditMenuItems();
            if ( (_groupControl1.SelectedColumn == null) && _groupControl1.IsSelected(_groupControl1))
            {
                ShowProjectProperties();
            }
            else if (_groupControl1.SelectedColumn == null)
            {
                OcmsFrameworkFacade.Instance.ClearProperties();
            }
            else
            {
                OcmsFrameworkFacade.Instance.ShowProperties(((RoleControl)_groupControl1.SelectedColumn).Role, _menuToTransfer);
            }
        }

        /// <summary>
        /// Entering the item list shows the properties of the selected nodes again.
        /// </summary>
        private void GroupControl1ListEnter(object sender, EventArgs e)
        {
            SetEditMenuItems();
            OcmsFrameworkFacade.Instance.ShowProperties(_groupControl1.GetSelectedNodes(), _menuToTransfer);
        }

        /// <summary>
        /// Uses the same three cases as GroupControl1HeaderEnter.
        /// </summary>
        private void GroupControl1ColumnSelectionChanged(object sender, EventArgs e)
        {
            SetEditMenuItems();
            if (_groupControl1.SelectedColumn == null && _groupControl1.IsSelected(_groupControl1))
            {  
                ShowProjectProperties();
            }
            else if (_groupControl1.SelectedColumn == null)
            {
                OcmsFrameworkFacade.Instance.ClearProperties();
            }
            else
            {
                OcmsFrameworkFacade.Instance.ShowProperties(((RoleControl)_groupControl1.SelectedColumn).Role, _menuToTransfer);
            }
        }

        /// <summary>
        /// Shows the project itself in the property panel, with the File and Edit items to
        /// transfer.
        /// </summary>
        internal void ShowProjectProperties()
        {
            OcmsFrameworkFacade.Instance.ShowProperties(_project, _menuToTransfer);
        }

        private void MnuSaveClick(object sender, EventArgs a)
        {
            DoSave();
        }

        private void MnuSaveAsClick(object sender, EventArgs a)
        {
            DoSaveAs();
        }
        
        /// <summary>
        /// Uses the project's own "save" command when it has one, run in the background after
        /// SetDisplayStatus has locked the grid. Without one it falls back to Save As.
        /// </summary>
        private void DoSave()
        {
            ICommand saveCommand = _project.CreateCommand("save");
            if (saveCommand != null)
            {
                this.SetDisplayStatus(_project.Id);
                var command = new BackgroundWorkerSaveCommand(this, saveCommand, _project);
                command.Execute();
            }
            else
            {
                DoSaveAs();
            }
        }

        /// <summary>
        /// Passes the directory of the current location as the dialog's default, or an empty string
        /// when the project has no location yet. The chosen target and the writing are handled by
        /// SaveAsCommand in the background.
        /// </summary>
        private void DoSaveAs()
        {
            string defaultPath = "";
            var projectLocation = ContentEnvironmentFactory.Instance.GetLocation(_project.ContentId);
            if (projectLocation != null)
            {
                defaultPath = Path.GetDirectoryName(projectLocation.Value.LocationName);
            }

            SaveAsCommand command = new SaveAsCommand(_project, _resourceDialogConfigurationSection, defaultPath, this);
            var backgroundWorkerCommand = new BackgroundWorkerSaveCommand(this, command, _project);
            backgroundWorkerCommand.Execute();
        }

        /// <summary>
        /// The Edit menu can be opened without a selection or focus change, so its state is
        /// refreshed each time it opens.
        /// </summary>
        private void MnuEditPopup(object sender, EventArgs e)
        {
            _mnuUndo.Enabled = _commandStack.CanUndo;
            _mnuRedo.Enabled = _commandStack.CanRedo;
            SetEditMenuItems();
        }

        /// <summary>
        /// The order of the assignments matters: _mnuDelete reads _mnuCopy, and the dividers and
        /// the Edit/Detach items read values set just above. The last if/else block overrides
        /// _mnuAdd again according to the type of the active selection. It runs on every change of
        /// selection or focus in the grid too, so that the shortcut keys do what the items show.
        /// </summary>
        private void SetEditMenuItems()
        {
            Item[] selection = _groupControl1.GetSelectedItems();

            // The Attach, Edit and Detach items need exactly one item selected.
            bool questionnaireSelected =  (selection.Length == 1) &&
                    (_groupControl1.ActiveSelection is CustomInterviewActivityControl);

            // ActiveSelection.ParentContainer is null for the root, so the project itself can
            // never be cut, copied or moved.
            _mnuCut.Enabled = _mnuCopy.Enabled = _mnuMoveDown.Enabled = _mnuMoveUp.Enabled
                = (selection.Length > 0) &&
                    (_groupControl1.ActiveSelection.ParentContainer != null);

            // As in DeleteItems, a selected role is deleted only while the header has focus.
            _mnuDelete.Enabled = _mnuCopy.Enabled || (_groupControl1.HeaderHasFocus && _groupControl1.SelectedColumn != null);
            // PasteTo reads the clipboard each time, so Paste follows both the clipboard content
            // and whether the selection can hold it.
            _mnuPaste.Enabled = PasteTo();

            _mnuAttachInterview.Enabled = questionnaireSelected &&
                !((CustomInterviewActivityControl)_groupControl1.ActiveSelection).Attached;

            _mnuEditInterview.Enabled = _mnuDetachQuestionnaire.Enabled = 
                 questionnaireSelected &&
                !_mnuAttachInterview.Enabled;

            // The separators' Enabled values hide nothing in the menu bar. ItemContextMenuPopup
            // uses them to decide which separators go into the context menu.
            _mnuDivider5.Enabled = 
                _mnuAttachInterview.Enabled
                 || _mnuEditInterview.Enabled;

            _mnuDivider3.Enabled = 
                _mnuCut.Enabled
                || _mnuCopy.Enabled
                || _mnuPaste.Enabled
                || _mnuDelete.Enabled;

            _mnuDivider4.Enabled = _mnuMoveUp.Enabled || _mnuMoveDown.Enabled;

            // Each Add item starts enabled whenever anything is selected; the block at the end
            // narrows this.
            _mnuAddActivityAndAttach.Enabled =
            _mnuAddActivity.Enabled = 
            _mnuAddDataSubmitActivity.Enabled =
            _mnuAddInfoPathActivity.Enabled =
            _mnuAddInfoPathActivityAndAttach.Enabled =
            _mnuAddInvitation.Enabled =
            _mnuAddSigningStep.Enabled =
            _mnuAdd.Enabled = (selection.Length > 0);

            bool infopathSelected = (selection.Length == 1) &&
                                (_groupControl1.ActiveSelection is InfoPathActivityControl);

            _mnuAttachInfoPath.Enabled = infopathSelected &&
                !((InfoPathActivityControl)_groupControl1.ActiveSelection).Attached;

            _mnuEditInfoPath.Enabled = _mnuDetachInfoPath.Enabled =
                 infopathSelected &&
                !_mnuAttachInfoPath.Enabled;

            // Example: a selected transaction disables Add and Add Transaction and enables Add
            // Group. The project enables only Add Transaction. Groups and activities enable Add
            // and disable the other two.
            if (_groupControl1.ActiveSelection is TransactionControl)
            {
                _mnuAddTransaction.Enabled = _mnuAdd.Enabled = false;
                _mnuAddGroup.Enabled = true;
            }
            else if (_groupControl1.ActiveSelection is ProjectControl)
            {
                _mnuAddGroup.Enabled = _mnuAdd.Enabled = false;
                _mnuAddTransaction.Enabled = true;
            }
            else
            {
                _mnuAdd.Enabled = true;
                _mnuAddGroup.Enabled = _mnuAddTransaction.Enabled = false;
            }
        }

        /// <summary>
        /// Does nothing when the stack has nothing to undo.
        /// </summary>
        private void MnuUndoClick(object sender, EventArgs e)
        {
            if (_commandStack.CanUndo)
            {
                _commandStack.Undo();
            }
        }

        /// <summary>
        /// Does nothing when the stack has nothing to redo.
        /// </summary>
        private void MnuRedoClick(object sender, EventArgs e)
        {
            if (_commandStack.CanRedo)
            {
                _commandStack.Redo();
            }
        }

        private void MnuDeleteClick(object sender, EventArgs e)
        {
            DeleteItems();
        }

        private void MnuMoveUpClick(object sender, EventArgs e)
        {
            MoveItems(-1);
        }

        private void MnuMoveDownClick(object sender, EventArgs e)
        {
            MoveItems(1);
        }

        /// <summary>
        /// All selected nodes are moved relative to the parent of the first one; offset -1 moves up
        /// and +1 moves down. The assertion only reports an empty selection or a node without a
        /// parent.
        /// </summary>
        private void MoveItems(int offset)
        {
            NodeCollection toMove = new NodeCollection(_groupControl1.GetSelectedNodes());
            Trace.Assert(toMove.Count > 0 && toMove[0] != null && toMove[0].Parent != null);
            INode parent = toMove[0].Parent;

            _commandStack.Execute(new ChangePositionsCommand(toMove, offset, parent));
        }

        private void MnuCopyClick(object sender, EventArgs e)
        {
            CopyItems();
            SetEditMenuItems();
        }

        /// <summary>
        /// Puts the selected nodes on the clipboard under the private format, completing invitation
        /// pairs. A missing commit is appended at the end and a missing invitation is inserted at
        /// the front. Example: copying only the commit C of pair (I, C) stores [I, C]. With nothing
        /// selected the clipboard is left unchanged.
        /// </summary>
        private void CopyItems()
        {
            var toCopy = _groupControl1.GetSelectedNodes();
            if (toCopy.Length > 0)
            {
                List<IWorkflowNode> nodeCollection = new List<IWorkflowNode>(toCopy);
                foreach (var node in toCopy)
                {
                    var emailInvitationActivity = node as IEmailInvitationActivity;
                    if (emailInvitationActivity != null && !nodeCollection.Contains(emailInvitationActivity.CommitActivity))
                    {
                        nodeCollection.Add(emailInvitationActivity.CommitActivity);
                    }
                    else
                    {
                        var emailInvitationCommitActivity = node as IEmailInvitationCommitActivity;
                        if (emailInvitationCommitActivity != null && !nodeCollection.Contains(emailInvitationCommitActivity.EmailInvitationActivity))
                        {
                            nodeCollection.Insert(0, emailInvitationCommitActivity.EmailInvitationActivity);
                        }
                    }
                }

                DataObject dataObject = new DataObject(_nodeObjectFormat.Name, nodeCollection);
                // Passing true asks Windows Forms to keep the data on the clipboard after the
                // application exits.
                Clipboard.SetDataObject(dataObject, true);
            }
        }

        /// <summary>
        /// Chooses the paste target from the first clipboard node only. If the active selection is
        /// a container that takes that node's type, the nodes go to its end. Otherwise, if the
        /// selection's parent container takes it, they go right after the selection. Example: a
        /// group with three children and the activity at index 1 selected gives that group and
        /// position 2. Returns false with null and 0 when neither fits.
        /// </summary>
        private bool PasteTo(IEnumerable<IWorkflowNode> nodes,
            out IWorkflowNode parent,
            out int position)
        {
            if (nodes != null)
            {
                var enu = nodes.GetEnumerator();
                enu.MoveNext();
                if (enu.Current != null && _groupControl1.ActiveSelection != null)
                {
                    var container = _groupControl1.ActiveSelection as ItemContainer;
                    if (container != null && container.ContainsType.IsInstanceOfType(enu.Current))
                    {
                        parent = (IWorkflowNode)container.Tag;
                        // Position equal to the child count means append.
                        position = parent.Children.Count;
                        return true;
                    }

                    container = _groupControl1.ActiveSelection.ParentContainer;
                    if (container != null && container.ContainsType.IsInstanceOfType(enu.Current))
                    {
                        parent = (IWorkflowNode)container.Tag;
                        position = parent.Children.IndexOf((IWorkflowNode)_groupControl1.ActiveSelection.Tag) + 1;
                        return true;
                    }
                }
            }

            parent = null;
            position = 0;
            return false;
        }

        /// <summary>
        /// The Enabled test for Paste: it runs the same target search and discards the result.
        /// </summary>
        private bool PasteTo()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject != null)
            {
                IEnumerable<IWorkflowNode> nodes = dataObject.GetData(_nodeObjectFormat.Name) as IEnumerable<IWorkflowNode>;
                IWorkflowNode w;
                int p;
                return PasteTo(nodes, out w, out p);
            }
            return false;
        }

        /// <summary>
        /// Repeats the target search with the clipboard's current content and imports the nodes as
        /// one undoable command at that place.
        /// </summary>
        private void MnuPasteClick(object sender, EventArgs e)
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject != null)
            {
                var nodes = dataObject.GetData(_nodeObjectFormat.Name) as IEnumerable<IWorkflowNode>;
                IWorkflowNode parent;
                int position;
                if (PasteTo(nodes, out parent, out position))
                {
                    _commandStack.Execute(new ImportWorkflowNodesCommand(position, new NodeCollection(nodes), parent));
                }
            }
        }

        /// <summary>
        /// Copy is outside the stack and Delete is on it, so Undo brings the nodes back while they
        /// stay on the clipboard.
        /// </summary>
        private void MnuCutClick(object sender, EventArgs e)
        {
            CopyItems();
            DeleteItems();
        }

        /// <summary>
        /// Handles nodes dropped onto an item container. They are cloned first, so the dragged
        /// originals are never re-parented, then imported at the drop index. Nothing happens unless
        /// the drop parent is an IWorkflowItem and the clone set is non-empty.
        /// </summary>
        private void GroupControl1RequestAdd(object sender, TagEventArgs tagEventArgs)
        {
            if (sender is ItemContainer)
            {
                var parent = tagEventArgs.Parent.Tag as IWorkflowItem;
                if (parent != null)
                {
                    var nodes = NodeCloner.Clone(new NodeCollection(tagEventArgs.Tags.Cast<INode>())); 
                    if (nodes.Count > 0)
                    {
                        _commandStack.Execute(new ImportWorkflowNodesCommand(tagEventArgs.Index, nodes, parent));
                    }
                }
            }
        }

        /// <summary>
        /// Moves nodes dragged within this project to the drop index in one command. The whole
        /// current selection is moved, not only the dragged tags, with invitation pairs completed.
        /// </summary>
        private void GroupControl1RequestMove(object sender, TagEventArgs tagEventArgs)
        {
            var parent = tagEventArgs.Parent.Tag as IWorkflowNode;
            if (parent != null)
            {
                var selection = _groupControl1.GetSelectedItems();
                if (selection.Length > 0)
                {
                    // Nodes whose root is another project cannot be moved, so they go through
                    // GroupControl1RequestAdd and are copied instead.
                    if (((INode)tagEventArgs.Tags[0]).FindRoot() != _project)
                    {
                        GroupControl1RequestAdd(sender, tagEventArgs);
                        return;
                    }
 
                    NodeCollection toMove = new NodeCollection();
                    foreach (var item in selection)
                    {
                        if (item is InviteeDetails && !toMove.Contains(((IEmailInvitationActivity)item.Tag).CommitActivity))
                        {
                            if (!toMove.Contains((IWorkflowNode)item.Tag))
                            {
                                toMove.Add((IWorkflowNode)item.Tag);
                            }
                            toMove.Add((INode)((IEmailInvitationActivity)item.Tag).CommitActivity);
                        }
                        else if (item is InvitationSend && !toMove.Contains(((IEmailInvitationCommitActivity)item.Tag).EmailInvitationActivity))
                        {
                            toMove.Add((INode)((IEmailInvitationCommitActivity)item.Tag).EmailInvitationActivity);
                            if (!toMove.Contains((IWorkflowNode)item.Tag))
                            {
                                toMove.Add((IWorkflowNode)item.Tag);
                            }
                        }
                        if (!toMove.Contains((IWorkflowNode)item.Tag))
                        {
                            toMove.Add((IWorkflowNode)item.Tag);
                        }
                    }

                    _commandStack.Execute(new MoveWorkflowNodesCommand(tagEventArgs.Index, toMove, parent));
                }
            }
        }

        /// <summary>
        /// Removes the handlers attached to the MDI parent and Application.Idle, which outlive this
        /// window, and clears the property panel so it no longer shows this project's nodes.
        /// </summary>
        private void ProjectDesigner_Closed(object sender, EventArgs e)
        {
            MdiParent.MdiChildActivate -= EnableMenus;
            Application.Idle -= EnableMenus;
            OcmsFrameworkFacade.Instance.ClearProperties();
        }

        /// <summary>
        /// Preview runs only when GetServerInfo yields an environment; a cancelled prompt does
        /// nothing.
        /// </summary>
        private void MnuPreviewClick(object sender, EventArgs e)
        {
            OcRuntimeContentEnvironment serverInfo =
                GetServerInfo(_project);

            if (serverInfo != null)
            {
                ProjectPreviewFacade.ShowPreview(_project, this, serverInfo, null);
            }
        }

        /// <summary>
        /// Dirty means different from the baseline state, not merely changed. Undoing back to the
        /// state that was last saved therefore clears the marker again. Undo and Redo follow the
        /// stack here too, so that their shortcut keys do what the Edit menu would show.
        /// </summary>
        private void CommandStackStateChanged(object sender, CommandStackEventArgs commandStackEventArgs)
        {
            // A state equal to the baseline clears the marker; any other state sets it.
            DirtyState = (commandStackEventArgs.State != _state);
            _mnuUndo.Enabled = _commandStack.CanUndo;
            _mnuRedo.Enabled = _commandStack.CanRedo;
        }

        /// <summary>
        /// Closing is refused while a background save runs. For a dirty project the user chooses
        /// Cancel to keep the window, No to close without saving, or Yes to save first.
        /// </summary>
        private void ProjectDesigner_Closing(object sender, CancelEventArgs e)
        {
            if (_isStillSaving)
            {
                e.Cancel = true;
                return;
            }

            if (DirtyState)
            {
                DialogResult result = MessageBox.Show(this,
                                                      String.Format(Resources.ExitConfirmation, _project.Id),
                                                      Resources.BuilderProject,
                                                      MessageBoxButtons.YesNoCancel,
                                                      MessageBoxIcon.Warning,
                                                      MessageBoxDefaultButton.Button1,
                                                      (RightToLeft == RightToLeft.Yes)
                                                          ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading
                                                          : 0);
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                else if (result == DialogResult.Yes)
                {
                    // Yes starts the background save, flags save-then-close and cancels this
                    // close. SetSaveMenuItemEnable(true) calls Close again once the save ends.
                    DoSave();
                    _isSaveThenClosed = true;
                    e.Cancel = true;
                }

            }
        }

        /// <summary>
        /// Each Add menu handler hands one Add method to AddActivity, which finds the target group
        /// from the selection.
        /// </summary>
        private void MnuAddInfoPathClick(object sender, EventArgs e)
        {
            AddActivity(AddInfoPath);
        }

        private void MnuAddInfoPathAndAttachClick(object sender, EventArgs e)
        {
            AddActivity(AddInfoPathAndAttach);
        }

        private void MnuAddDataSubmitClick(object sender, EventArgs e)
        {
            AddActivity(AddDataSubmit);
        }

        private void MnuAddActivityClick(object sender, EventArgs e)
        {
            AddActivity(AddQuestionnaire);
        }

        private void MnuAddActivityAndAttachClick(object sender, EventArgs e)
        {
            AddActivity(AddQuestionnaireAndAttach);
        }

        private void MnuAddInvitationClick(object sender, EventArgs e)
        {
            AddActivity(AddInvitationSteps);
        }

        private void MnuAddSigningStepClick(object sender, EventArgs e)
        {
            AddActivity(AddSigningStep);
        }

        /// <summary>
        /// Clicking the attachment mark of an unattached questionnaire opens the attach dialog;
        /// other items ignore the click.
        /// </summary>
        private void GroupControl1AttachmentClick(object sender, ItemEventArgs ie)
        {
            var interviewControl = ie.Item as CustomInterviewActivityControl;
            if (interviewControl != null && !interviewControl.Attached)
            {
                AttachForm(interviewControl.CustomInterviewActivity, ContentTypeIds.Questionnaire);
            }
        }

        /// <summary>
        /// Uses the first selected item. The item is enabled only while exactly one questionnaire
        /// is selected, and any other type does nothing.
        /// </summary>
        private void MnuAttachInterviewClick(object sender, EventArgs e)
        {
            CustomInterviewActivityControl selectedItem = _groupControl1.GetSelectedItems()[0] as CustomInterviewActivityControl;

            if (selectedItem != null)
            {
                AttachForm(selectedItem.CustomInterviewActivity, ContentTypeIds.Questionnaire);
            }
        }

        /// <summary>
        /// Like MnuAttachInterviewClick, for the selected InfoPath activity and InfoPath content.
        /// </summary>
        private void MnuAttachInfoPathClick(object sender, EventArgs e)
        {
            InfoPathActivityControl selectedItem = _groupControl1.GetSelectedItems()[0] as InfoPathActivityControl;

            if (selectedItem != null)
            {
                AttachForm(selectedItem.InfoPathActivity, ContentTypeIds.InfoPath);
            }
        }

        /// <summary>
        /// Detaches the selected InfoPath activity through the same undoable command as a
        /// questionnaire.
        /// </summary>
        private void MnuDetachInfoPathClick(object sender, EventArgs e)
        {
            InfoPathActivityControl selectedItem = _groupControl1.GetSelectedItems()[0] as InfoPathActivityControl;

            if (selectedItem != null)
            {
                DetachInterview(selectedItem.InfoPathActivity);
            }
        }

        /// <summary>
        /// Opens the attached questionnaire of the selected activity in the interview editor
        /// plug-in.
        /// </summary>
        private void MnuEditInterviewClick(object sender, EventArgs e)
        {
            CustomInterviewActivityControl selectedItem = _groupControl1.GetSelectedItems()[0] as CustomInterviewActivityControl;

            if (selectedItem != null)
            {
                OpenInterview(selectedItem.CustomInterviewActivity);
            }
        }

        /// <summary>
        /// Exports the attached InfoPath item from its content environment and starts infopath.exe
        /// with "/design" and the quoted template URL. A missing item throws instead of starting
        /// the program.
        /// </summary>
        private void MnuEditInfoPathClick(object sender, EventArgs e)
        {
            InfoPathActivityControl selectedItem = _groupControl1.GetSelectedItems()[0] as InfoPathActivityControl;

            if (selectedItem != null)
            {
                ContentId contentId = selectedItem.InfoPathActivity.InterviewId;

                IContentEnvironment<IContentItem> contentEnvironment =
                    ContentEnvironmentFactory.Instance.Get<IContentItem>(contentId.GetContentEnvironmentName());

                InfoPathContentItem infoPathContentItem = (InfoPathContentItem)contentEnvironment.Export(contentId);
                if (infoPathContentItem != null)
                {
                    string programParameters = String.Format(@"/design ""{0}""", infoPathContentItem.InfoPathTemplateUrl);

                    StartExternalProgramCommand startExternalProgramCommand = new StartExternalProgramCommand("infopath.exe", programParameters);
                    startExternalProgramCommand.Execute();
                }
                else
                {
                    throw new AttachedExternalResourceNotFoundException(contentId.Name, contentId.TypeId.ContentTypeName, selectedItem.InfoPathActivity.Id);
                }
            }

        }


        /// <summary>
        /// Rebuilds the grid's context menu on every opening from the Edit menu, after refreshing
        /// it. Disabled items, Undo, Redo and the divider after them are left out. Any other
        /// separator whose Enabled flag SetEditMenuItems set becomes a fresh separator.
        /// </summary>
        private void ItemContextMenuPopup(object sender, CancelEventArgs e)
        {
            _itemContextMenu.Items.Clear();
            SetEditMenuItems();

            foreach (ToolStripItem item in _mnuEdit.DropDownItems)
            {
                if (!item.Enabled || item == _mnuDivider2 || item == _mnuUndo || item == _mnuRedo)
                    continue;
                if (item is CloneableToolStripMenuItem)
                {
                    // The Add submenu's children are cloned one by one into the clone, so the
                    // context menu gets the full submenu.
                    if (item.Name == "_mnuAdd")
                    {
                        CloneableToolStripMenuItem mnuAdd = (CloneableToolStripMenuItem)item;
                        CloneableToolStripMenuItem clone = mnuAdd.CloneMenuStrip();
                        foreach (CloneableToolStripMenuItem innerItem in mnuAdd.DropDownItems)
                        {
                            clone.DropDownItems.Add(innerItem.CloneMenuStrip());
                        }
                        _itemContextMenu.Items.Add(clone);
                    }
                    else
                    {
                        _itemContextMenu.Items.Add(((CloneableToolStripMenuItem)item).CloneMenuStrip());
                    }
                }
                else
                {
                    _itemContextMenu.Items.Add(new ToolStripSeparator());
                }
            }
        }

        /// <summary>
        /// Each time the Add submenu opens, the plain Add Activity item is disabled, overriding
        /// SetEditMenuItems.
        /// </summary>
        private void MnuAddPopup(object sender, EventArgs e)
        {
            _mnuAddActivity.Enabled = false;
        }

        /// <summary>
        /// Does nothing when the interview editor plug-in is not loaded. Otherwise it records a
        /// recent-info entry from the project's cached server and credentials, creates the editor
        /// form for the activity's interview and shows it. Friendly exceptions are shown instead of
        /// propagated.
        /// </summary>
        private void OpenInterview(IActivity activity)
        {
            IEditorPlugin editor = (IEditorPlugin)PlugInFacade.Instance.GetPlugIn("InterviewEditor");
            if (editor != null)
            {
                try
                {
                    RecentInfoItem item = RecentInfoContainer.CreateRecentInfoItemFromContentIdInfo(activity.InterviewId.Name,
                                                                                                    _project.LastUsedServer,
                                                                                                    activity.InterviewId.Location,
                                                                                                    _project.LastCredentials);

                    Form editorForm = (Form)editor.CreateEditor(activity.InterviewId, null);
                    ProjectBuilderPlugin.HostApp.AddResourceToList(item, editor, "Zenleza.OC.OCMS.InterviewEditor");
                    OcmsFrameworkFacade.Instance.ShowForm(editorForm, editor, true);
                }
                catch (OcmsFriendlyException oex)
                {
                    oex.Show(this, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void ProjectIdChanged(object sender, EventArgs e)
        {
            UpdateFormTitle();
        }

        private void MnuDetachQuestionnaireClick(object sender, EventArgs e)
        {
            CustomInterviewActivityControl selectedItem = _groupControl1.GetSelectedItems()[0] as CustomInterviewActivityControl;

            if (selectedItem != null)
            {
                DetachInterview(selectedItem.CustomInterviewActivity);
            }
        }

        /// <summary>
        /// Dropping a role onto an item container inserts an invitation pair for that role at the
        /// drop index. Ids and texts are formatted with the role's id, and the starter role gets
        /// write access as in AddInvitationSteps.
        /// </summary>
        private void GroupControl1ColumnDrop(object sender, TagEventArgs tagEventArgs)
        {
            if (sender is ItemContainer)
            {
                var parent = tagEventArgs.Parent.Tag as IWorkflowItem;
                if (parent != null)
                {
                    var role = tagEventArgs.Tags[0] as IRole;
                    if (role != null)
                    {
                        IEmailInvitationActivity emailInvitationActivity = NodeFactory.Instance.CreateInvitationActivity(role);
                        IEmailInvitationCommitActivity emailInvitationCommitActivity = emailInvitationActivity.CommitActivity;

                        emailInvitationActivity.Id = string.Format(Resources.GetNewInvitationActivityId, role.Id);
                        emailInvitationActivity.Text = string.Format(Resources.GetNewInvitationActivityText, role.Id);

                        emailInvitationCommitActivity.AddPredecessor(emailInvitationActivity);

                        _commandStack.Execute(new AddWorkflowNodesCommand(tagEventArgs.Index, new NodeCollection(new IActivity[]
                                                                              {
                                                                                  emailInvitationActivity,
                                                                                  emailInvitationCommitActivity
                                                                              }), parent));

                        IRole projectStarter = _project.GetProjectStarter();
                        if (projectStarter != null)
                        {
                            ((ISecurityResource)emailInvitationActivity).GrantWriteAccess(projectStarter);
                            ((ISecurityResource)emailInvitationCommitActivity).GrantWriteAccess(projectStarter);
                        }
                    }
                }
            }
        }

        private void MnuAddTransactionClick(object sender, EventArgs e)
        {
            AddTransaction();
        }

        /// <summary>
        /// The cast assumes a transaction is the active selection, which is the only case in which
        /// SetEditMenuItems enables this item.
        /// </summary>
        private void MnuAddGroupClick(object sender, EventArgs e)
        {
            AddGroup(((TransactionControl)_groupControl1.ActiveSelection).Transaction);
        }

        /// <summary>
        /// The help topic is chosen after base.OnHelpRequested has run.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            base.OnHelpRequested(hevent);
            BindToHelp();
        }

        /// <summary>
        /// The column delivered by the grid is cast to IRole and moved to the new index through an
        /// undoable command.
        /// </summary>
        private void GroupControl1MoveColumn(object sender, MoveColumnEventArgs e)
        {
            _commandStack.Execute(new ChangeRolePositionCommand((IRole)e.Column, e.Index));
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly IContainer _components = null;
        /// <summary>
        /// Container the designer code creates; both context menus are registered with it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Busy indicator that SetDisplayStatus centers and shows during background saves and
        /// exports.
        /// </summary>
        private WorkAnimation _workAnimation1;

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectDesigner));
            _itemContextMenu = new System.Windows.Forms.ContextMenuStrip(components);
            _addTransactionButton = new System.Windows.Forms.Button();
            _mnuMain = new System.Windows.Forms.MenuStrip();
            _mnuFile = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuSave = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuSaveAs = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuDivider1 = new System.Windows.Forms.ToolStripSeparator();
            _mnuExport = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuExportMsProject = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuExportExcel = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            _mnuEdit = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuAttachInterview = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuDetachQuestionnaire = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuAttachInfoPath = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuDetachInfoPath = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuEditInterview = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuEditInfoPath = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuDivider5 = new System.Windows.Forms.ToolStripSeparator();
            _mnuUndo = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuRedo = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuDivider2 = new System.Windows.Forms.ToolStripSeparator();
            _mnuCut = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuCopy = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuPaste = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuDelete = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuDivider3 = new System.Windows.Forms.ToolStripSeparator();
            _mnuMoveUp = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuMoveDown = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuDivider4 = new System.Windows.Forms.ToolStripSeparator();
            _mnuAdd = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuAddActivity = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuAddActivityAndAttach = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuAddInvitation = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuAddSigningStep = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuAddInfoPathActivity = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuAddInfoPathActivityAndAttach = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuAddDataSubmitActivity = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuAddGroup = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuAddTransaction = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuTools = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _mnuPreview = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            _addContextMenu = new System.Windows.Forms.ContextMenuStrip(components);
            _groupControl1 = new Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow.ProjectControl();
            _workAnimation1 = new Zenleza.OC.Design.Common.Controls.WorkAnimation();
            _mnuMain.SuspendLayout();
            ((ISupportInitialize)(_groupControl1)).BeginInit();
            SuspendLayout();
            // 
            // _itemContextMenu
            // 
            _itemContextMenu.Name = "_itemContextMenu";
            resources.ApplyResources(_itemContextMenu, "_itemContextMenu");
            _itemContextMenu.Opening += ItemContextMenuPopup;
            // 
            // _addTransactionButton
            // 
            resources.ApplyResources(_addTransactionButton, "_addTransactionButton");
            _addTransactionButton.Name = "_addTransactionButton";
            _addTransactionButton.Click += AddTransactionButtonClick;
            // 
            // _mnuMain
            // 
            _mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            _mnuFile,
            _mnuEdit,
            _mnuTools});
            resources.ApplyResources(_mnuMain, "_mnuMain");
            _mnuMain.Name = "_mnuMain";
            // 
            // _mnuFile
            // 
            _mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            _mnuSave,
            _mnuSaveAs,
            _mnuDivider1,
            _mnuExport,
            _mnuSeparator4});
            _mnuFile.IsClick = false;
            _mnuFile.MergeAction = MergeAction.MatchOnly;
            _mnuFile.MergeIndex = 0;
            _mnuFile.Name = "_mnuFile";
            resources.ApplyResources(_mnuFile, "_mnuFile");
            // 
            // _mnuSave
            // 
            _mnuSave.Image = Resources.disk_blue;
            _mnuSave.IsClick = false;
            _mnuSave.MergeAction = MergeAction.Insert;
            _mnuSave.MergeIndex = 3;
            _mnuSave.Name = "_mnuSave";
            resources.ApplyResources(_mnuSave, "_mnuSave");
            _mnuSave.Click += MnuSaveClick;
            // 
            // _mnuSaveAs
            // 
            _mnuSaveAs.Image = Resources.save_as;
            _mnuSaveAs.IsClick = false;
            _mnuSaveAs.MergeAction = MergeAction.Insert;
            _mnuSaveAs.MergeIndex = 4;
            _mnuSaveAs.Name = "_mnuSaveAs";
            resources.ApplyResources(_mnuSaveAs, "_mnuSaveAs");
            _mnuSaveAs.Click += MnuSaveAsClick;
            // 
            // _mnuDivider1
            // 
            _mnuDivider1.MergeAction = MergeAction.Insert;
            _mnuDivider1.MergeIndex = 5;
            _mnuDivider1.Name = "_mnuDivider1";
            resources.ApplyResources(_mnuDivider1, "_mnuDivider1");
            // 
            // _mnuExport
            // 
            _mnuExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                _mnuExportMsProject,
                _mnuExportExcel});
            _mnuExport.IsClick = false;
            _mnuExport.MergeAction = MergeAction.Insert;
            _mnuExport.MergeIndex = 6;
            _mnuExport.Name = "_mnuExport";
            resources.ApplyResources(_mnuExport, "_mnuExport");
            // 
            // _mnuExportMsProject
            // 
            _mnuExportMsProject.IsClick = false;
            _mnuExportMsProject.MergeIndex = 0;
            _mnuExportMsProject.Name = "_mnuExportMsProject";
            resources.ApplyResources(_mnuExportMsProject, "_mnuExportMsProject");
            _mnuExportMsProject.Click += MnuExportMsProjectClick;
            // 
            // _mnuExportExcel
            // 
            _mnuExportExcel.IsClick = false;
            _mnuExportExcel.MergeIndex = 1;
            _mnuExportExcel.Name = "_mnuExportExcel";
            resources.ApplyResources(_mnuExportExcel, "_mnuExportExcel");
            _mnuExportExcel.Click += MnuExportExcelClick;
            // 
            // _mnuSeparator4
            // 
            _mnuSeparator4.MergeAction = MergeAction.Insert;
            _mnuSeparator4.MergeIndex = 7;
            _mnuSeparator4.Name = "_mnuSeparator4";
            resources.ApplyResources(_mnuSeparator4, "_mnuSeparator4");
            // 
            // _mnuEdit
            // 
            _mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            _mnuAttachInterview,
            _mnuDetachQuestionnaire,
            _mnuAttachInfoPath,
            _mnuDetachInfoPath,
            _mnuEditInterview,
            _mnuEditInfoPath,
            _mnuDivider5,
            _mnuUndo,
            _mnuRedo,
            _mnuDivider2,
            _mnuCut,
            _mnuCopy,
            _mnuPaste,
            _mnuDelete,
            _mnuDivider3,
            _mnuMoveUp,
            _mnuMoveDown,
            _mnuDivider4,
            _mnuAdd,
            _mnuAddGroup,
            _mnuAddTransaction});
            _mnuEdit.IsClick = false;
            _mnuEdit.MergeAction = MergeAction.Replace;
            _mnuEdit.MergeIndex = 1;
            _mnuEdit.Name = "_mnuEdit";
            resources.ApplyResources(_mnuEdit, "_mnuEdit");
            _mnuEdit.DropDownOpening += MnuEditPopup;
            // 
            // _mnuAttachInterview
            // 
            _mnuAttachInterview.IsClick = false;
            _mnuAttachInterview.MergeIndex = 0;
            _mnuAttachInterview.Name = "_mnuAttachInterview";
            resources.ApplyResources(_mnuAttachInterview, "_mnuAttachInterview");
            _mnuAttachInterview.Click += MnuAttachInterviewClick;
            // 
            // _mnuDetachQuestionnaire
            // 
            _mnuDetachQuestionnaire.IsClick = false;
            _mnuDetachQuestionnaire.MergeIndex = 1;
            _mnuDetachQuestionnaire.Name = "_mnuDetachQuestionnaire";
            resources.ApplyResources(_mnuDetachQuestionnaire, "_mnuDetachQuestionnaire");
            _mnuDetachQuestionnaire.Click += MnuDetachQuestionnaireClick;
            // 
            // _mnuAttachInfoPath
            // 
            _mnuAttachInfoPath.IsClick = false;
            _mnuAttachInfoPath.MergeIndex = 2;
            _mnuAttachInfoPath.Name = "_mnuAttachInfoPath";
            resources.ApplyResources(_mnuAttachInfoPath, "_mnuAttachInfoPath");
            _mnuAttachInfoPath.Click += MnuAttachInfoPathClick;
            // 
            // _mnuDetachInfoPath
            // 
            _mnuDetachInfoPath.IsClick = false;
            _mnuDetachInfoPath.MergeIndex = 3;
            _mnuDetachInfoPath.Name = "_mnuDetachInfoPath";
            resources.ApplyResources(_mnuDetachInfoPath, "_mnuDetachInfoPath");
            _mnuDetachInfoPath.Click += MnuDetachInfoPathClick;
            // 
            // _mnuEditInterview
            // 
            _mnuEditInterview.IsClick = false;
            _mnuEditInterview.MergeIndex = 4;
            _mnuEditInterview.Name = "_mnuEditInterview";
            resources.ApplyResources(_mnuEditInterview, "_mnuEditInterview");
            _mnuEditInterview.Click += MnuEditInterviewClick;
            // 
            // _mnuEditInfoPath
            // 
            _mnuEditInfoPath.IsClick = false;
            _mnuEditInfoPath.MergeIndex = 5;
            _mnuEditInfoPath.Name = "_mnuEditInfoPath";
            resources.ApplyResources(_mnuEditInfoPath, "_mnuEditInfoPath");
            _mnuEditInfoPath.Click += MnuEditInfoPathClick;
            // 
            // _mnuDivider5
            // 
            _mnuDivider5.MergeIndex = 6;
            _mnuDivider5.Name = "_mnuDivider5";
            resources.ApplyResources(_mnuDivider5, "_mnuDivider5");
            // 
            // _mnuUndo
            // 
            _mnuUndo.Image = Resources.undo;
            _mnuUndo.IsClick = false;
            _mnuUndo.MergeAction = MergeAction.Replace;
            _mnuUndo.MergeIndex = 7;
            _mnuUndo.Name = "_mnuUndo";
            resources.ApplyResources(_mnuUndo, "_mnuUndo");
            _mnuUndo.Click += MnuUndoClick;
            // 
            // _mnuRedo
            // 
            _mnuRedo.Image = Resources.redo;
            _mnuRedo.IsClick = false;
            _mnuRedo.MergeAction = MergeAction.Replace;
            _mnuRedo.MergeIndex = 8;
            _mnuRedo.Name = "_mnuRedo";
            resources.ApplyResources(_mnuRedo, "_mnuRedo");
            _mnuRedo.Click += MnuRedoClick;
            // 
            // _mnuDivider2
            // 
            _mnuDivider2.MergeIndex = 9;
            _mnuDivider2.Name = "_mnuDivider2";
            resources.ApplyResources(_mnuDivider2, "_mnuDivider2");
            // 
            // _mnuCut
            // 
            _mnuCut.Image = Resources.cut;
            _mnuCut.IsClick = false;
            _mnuCut.MergeAction = MergeAction.Replace;
            _mnuCut.MergeIndex = 10;
            _mnuCut.Name = "_mnuCut";
            resources.ApplyResources(_mnuCut, "_mnuCut");
            _mnuCut.Click += MnuCutClick;
            // 
            // _mnuCopy
            // 
            _mnuCopy.Image = Resources.copy;
            _mnuCopy.IsClick = false;
            _mnuCopy.MergeAction = MergeAction.Replace;
            _mnuCopy.MergeIndex = 11;
            _mnuCopy.Name = "_mnuCopy";
            resources.ApplyResources(_mnuCopy, "_mnuCopy");
            _mnuCopy.Click += MnuCopyClick;
            // 
            // _mnuPaste
            // 
            _mnuPaste.Image = Resources.paste;
            _mnuPaste.IsClick = false;
            _mnuPaste.MergeAction = MergeAction.Replace;
            _mnuPaste.MergeIndex = 12;
            _mnuPaste.Name = "_mnuPaste";
            resources.ApplyResources(_mnuPaste, "_mnuPaste");
            _mnuPaste.Click += MnuPasteClick;
            // 
            // _mnuDelete
            // 
            _mnuDelete.IsClick = false;
            _mnuDelete.MergeAction = MergeAction.Replace;
            _mnuDelete.MergeIndex = 13;
            _mnuDelete.Name = "_mnuDelete";
            resources.ApplyResources(_mnuDelete, "_mnuDelete");
            _mnuDelete.Click += MnuDeleteClick;
            // 
            // _mnuDivider3
            // 
            _mnuDivider3.MergeIndex = 14;
            _mnuDivider3.Name = "_mnuDivider3";
            resources.ApplyResources(_mnuDivider3, "_mnuDivider3");
            // 
            // _mnuMoveUp
            // 
            _mnuMoveUp.Image = Resources.nav_up_blue;
            _mnuMoveUp.IsClick = false;
            _mnuMoveUp.MergeIndex = 15;
            _mnuMoveUp.Name = "_mnuMoveUp";
            resources.ApplyResources(_mnuMoveUp, "_mnuMoveUp");
            _mnuMoveUp.Click += MnuMoveUpClick;
            // 
            // _mnuMoveDown
            // 
            _mnuMoveDown.Image = Resources.nav_down_blue;
            _mnuMoveDown.IsClick = false;
            _mnuMoveDown.MergeIndex = 16;
            _mnuMoveDown.Name = "_mnuMoveDown";
            resources.ApplyResources(_mnuMoveDown, "_mnuMoveDown");
            _mnuMoveDown.Click += MnuMoveDownClick;
            // 
            // _mnuDivider4
            // 
            _mnuDivider4.MergeIndex = 17;
            _mnuDivider4.Name = "_mnuDivider4";
            resources.ApplyResources(_mnuDivider4, "_mnuDivider4");
            // 
            // _mnuAdd
            // 
            _mnuAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            _mnuAddActivity,
            _mnuAddActivityAndAttach,
            _mnuAddInvitation,
            _mnuAddSigningStep,
            _mnuAddInfoPathActivity,
            _mnuAddInfoPathActivityAndAttach,
            _mnuAddDataSubmitActivity,});
            _mnuAdd.IsClick = false;
            _mnuAdd.MergeIndex = 18;
            _mnuAdd.Name = "_mnuAdd";
            resources.ApplyResources(_mnuAdd, "_mnuAdd");
            _mnuAdd.DropDownOpening += MnuAddPopup;
            // 
            // _mnuAddActivity
            // 
            _mnuAddActivity.IsClick = false;
            _mnuAddActivity.MergeIndex = 0;
            _mnuAddActivity.Name = "_mnuAddActivity";
            resources.ApplyResources(_mnuAddActivity, "_mnuAddActivity");
            _mnuAddActivity.Click += MnuAddActivityClick;
            // 
            // _mnuAddActivityAndAttach
            // 
            _mnuAddActivityAndAttach.IsClick = false;
            _mnuAddActivityAndAttach.MergeIndex = 1;
            _mnuAddActivityAndAttach.Name = "_mnuAddActivityAndAttach";
            resources.ApplyResources(_mnuAddActivityAndAttach, "_mnuAddActivityAndAttach");
            _mnuAddActivityAndAttach.Click += MnuAddActivityAndAttachClick;
            // 
            // _mnuAddInvitation
            // 
            _mnuAddInvitation.IsClick = false;
            _mnuAddInvitation.MergeIndex = 2;
            _mnuAddInvitation.Name = "_mnuAddInvitation";
            resources.ApplyResources(_mnuAddInvitation, "_mnuAddInvitation");
            _mnuAddInvitation.Click += MnuAddInvitationClick;
            // 
            // _mnuAddSigningStep
            // 
            _mnuAddSigningStep.IsClick = false;
            _mnuAddSigningStep.MergeIndex = 3;
            _mnuAddSigningStep.Name = "_mnuAddSigningStep";
            resources.ApplyResources(_mnuAddSigningStep, "_mnuAddSigningStep");
            _mnuAddSigningStep.Click += MnuAddSigningStepClick;
            // 
            // _mnuAddInfoPathActivity
            // 
            _mnuAddInfoPathActivity.IsClick = false;
            _mnuAddInfoPathActivity.MergeIndex = 4;
            _mnuAddInfoPathActivity.Name = "_mnuAddInfoPathActivity";
            resources.ApplyResources(_mnuAddInfoPathActivity, "_mnuAddInfoPathActivity");
            _mnuAddInfoPathActivity.Click += MnuAddInfoPathClick;
            // 
            // _mnuAddInfoPathActivityAndAttach
            // 
            _mnuAddInfoPathActivityAndAttach.IsClick = false;
            _mnuAddInfoPathActivityAndAttach.MergeIndex = 5;
            _mnuAddInfoPathActivityAndAttach.Name = "_mnuAddInfoPathActivityAndAttach";
            resources.ApplyResources(_mnuAddInfoPathActivityAndAttach, "_mnuAddInfoPathActivityAndAttach");
            _mnuAddInfoPathActivityAndAttach.Click += MnuAddInfoPathAndAttachClick;
            // 
            // _mnuAddDataSubmitActivity
            // 
            _mnuAddDataSubmitActivity.IsClick = false;
            _mnuAddDataSubmitActivity.MergeIndex = 6;
            _mnuAddDataSubmitActivity.Name = "_mnuAddDataSubmitActivity";
            resources.ApplyResources(_mnuAddDataSubmitActivity, "_mnuAddDataSubmitActivity");
            _mnuAddDataSubmitActivity.Click += MnuAddDataSubmitClick;
            // 
            // _mnuAddGroup
            // 
            _mnuAddGroup.IsClick = false;
            _mnuAddGroup.MergeIndex = 19;
            _mnuAddGroup.Name = "_mnuAddGroup";
            resources.ApplyResources(_mnuAddGroup, "_mnuAddGroup");
            _mnuAddGroup.Click += MnuAddGroupClick;
            // 
            // _mnuAddTransaction
            // 
            _mnuAddTransaction.IsClick = false;
            _mnuAddTransaction.MergeIndex = 20;
            _mnuAddTransaction.Name = "_mnuAddTransaction";
            resources.ApplyResources(_mnuAddTransaction, "_mnuAddTransaction");
            _mnuAddTransaction.Click += MnuAddTransactionClick;
            // 
            // _mnuTools
            // 
            _mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            _mnuPreview});
            _mnuTools.IsClick = false;
            _mnuTools.MergeAction = MergeAction.MatchOnly;
            _mnuTools.MergeIndex = 2;
            _mnuTools.Name = "_mnuTools";
            resources.ApplyResources(_mnuTools, "_mnuTools");
            // 
            // _mnuPreview
            // 
            _mnuPreview.IsClick = false;
            _mnuPreview.MergeIndex = 0;
            _mnuPreview.Name = "_mnuPreview";
            resources.ApplyResources(_mnuPreview, "_mnuPreview");
            _mnuPreview.Click += MnuPreviewClick;
            // 
            // _addContextMenu
            // 
            _addContextMenu.Name = "_addContextMenu";
            resources.ApplyResources(_addContextMenu, "_addContextMenu");
            // 
            // _groupControl1
            // 
            _groupControl1.ActiveCaptionColor = System.Drawing.SystemColors.ActiveCaption;
            _groupControl1.ActiveCaptionTextColor = System.Drawing.SystemColors.ActiveCaptionText;
            _groupControl1.AllowDrop = true;
            resources.ApplyResources(_groupControl1, "_groupControl1");
            _groupControl1.AnimationIntervall = 2;
            _groupControl1.AnimationStepSize = 1D;
            _groupControl1.BackColor = System.Drawing.SystemColors.Control;
            _groupControl1.BorderColor = System.Drawing.SystemColors.WindowFrame;
            _groupControl1.ContextMenuStrip = _itemContextMenu;
            _groupControl1.Control = null;
            _groupControl1.ExpandedHeight = 411;
            _groupControl1.ForeColor = System.Drawing.SystemColors.ControlText;
            _groupControl1.HeaderColor = System.Drawing.SystemColors.ControlDark;
            _groupControl1.HeaderHeight = 18;
            _groupControl1.HeaderTextColor = System.Drawing.SystemColors.ControlLightLight;
            _groupControl1.Icon = null;
            _groupControl1.InactiveCaptionColor = System.Drawing.SystemColors.InactiveCaption;
            _groupControl1.InactiveCaptionTextColor = System.Drawing.SystemColors.InactiveCaptionText;
            _groupControl1.IsExpanded = true;
            _groupControl1.ItemHeight = 27;
            _groupControl1.MinimumColumnWidth = 57;
            _groupControl1.MinimumExpandedHeight = 38;
            _groupControl1.MinimumMainColumnWidth = 119;
            _groupControl1.Name = "_groupControl1";
            _groupControl1.Project = null;
            _groupControl1.SelectedColumn = null;
            _groupControl1.AddColumnClick += GroupControl1AddColumnClick;
            _groupControl1.MoveColumn += GroupControl1MoveColumn;
            _groupControl1.SelectionChanged += GroupControl1SelectionChanged;
            _groupControl1.ColumnSelectionChanged += GroupControl1ColumnSelectionChanged;
            _groupControl1.ListEnter += GroupControl1ListEnter;
            _groupControl1.HeaderEnter += GroupControl1HeaderEnter;
            _groupControl1.ColumnClick += GroupControl1ColumnClick;
            _groupControl1.AddItemClick += GroupControl1AddItemClick;
            _groupControl1.AttachmentClick += GroupControl1AttachmentClick;
            _groupControl1.RequestAdd += GroupControl1RequestAdd;
            _groupControl1.RequestMove += GroupControl1RequestMove;
            _groupControl1.ColumnDrop += GroupControl1ColumnDrop;
            // 
            // _workAnimation1
            // 
            _workAnimation1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            _workAnimation1.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            _workAnimation1.DisplayText = "Set Text Save as..";
            _workAnimation1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            _workAnimation1.IsTextDisplay = true;
            resources.ApplyResources(_workAnimation1, "_workAnimation1");
            _workAnimation1.Name = "_workAnimation1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(_workAnimation1);
            Controls.Add(_mnuMain);
            Controls.Add(_addTransactionButton);
            Controls.Add(_groupControl1);
            Name = "ProjectDesigner";
            Closing += ProjectDesigner_Closing;
            Closed += ProjectDesigner_Closed;
            _mnuMain.ResumeLayout(false);
            _mnuMain.PerformLayout();
            ((ISupportInitialize)(_groupControl1)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        /// <summary>
        /// Set when the user answers Yes at close. SetSaveMenuItemEnable(true) then closes the
        /// window once the save has finished.
        /// </summary>
        private bool _isSaveThenClosed;

        /// <summary>
        /// Asks for an XML target and exports the project to it in the background after locking the
        /// grid. Cancelling the dialog exports nothing.
        /// </summary>
        private void ExportMsProject()
        {
           var msProject = new SaveFileDialog
                {
                    Title = "Export to MS Project",
                    Filter = "Xml file (*.xml)|*.xml"
                };
            if (DialogResult.OK == msProject.ShowDialog())
            {
                this.SetDisplayStatus(msProject.FileName);
                var backgroundWorkerCommand = new BackgroundWorkerExportToProjectCommand(_project, this, msProject.FileName);
                backgroundWorkerCommand.Execute();
            }
        }

        /// <summary>
        /// Like ExportMsProject, but the dialog suggests the project id plus ".xml" as the file
        /// name.
        /// </summary>
        private void ExportMsExcel()
        {
            var msexcel = new SaveFileDialog
                {
                    Title = "Export to MS Excel",
                    Filter = "Xml file (*.xml)|*.xml",
                    FileName = _project.Id + ".xml"
                };
           if (DialogResult.OK == msexcel.ShowDialog())
            {
                this.SetDisplayStatus(msexcel.FileName);
                var command = new BackgroundWorkerExportToExcelCommand(_project, this, msexcel.FileName);
                command.Execute();
            }
        }

        private void MnuExportMsProjectClick(object sender, EventArgs e)
        {
            ExportMsProject();
        }

        private void MnuExportExcelClick(object sender, EventArgs e)
        {
            ExportMsExcel();
        }
        /// <summary>
        /// True from SetSaveMenuItemEnable(false) until SetSaveMenuItemEnable(true);
        /// ProjectDesigner_Closing refuses to close while it is set.
        /// </summary>
        private bool _isStillSaving;
        private CloneableToolStripMenuItem _mnuExportExcel;
        /// <summary>
        /// Shows the export-ready dialog centered over this window, marshalling to the UI thread
        /// first when needed. Example: window at X 100 and 800 wide, dialog 300 wide, gives X = 100
        /// + (800 - 300) / 2 = 350.
        /// </summary>
        internal void ShowCompleteLinkButton(string fileName, WorkflowExporterFiletTypes applicationName)
        {
            if (InvokeRequired)
            {
                Action<string, WorkflowExporterFiletTypes> invokeMethod = ShowCompleteLinkButton;
                Invoke(invokeMethod, fileName, applicationName);
                return;
            }

            using (var export = new ExportReadyDialogFrm(fileName, applicationName))
            {
                var location = Location;
                int xOffSet = location.X + (Width - export.Width)/2;
                int yOffSet = location.Y + (Height - export.Height)/2;
                export.Location = new Point(xOffSet, yOffSet);
                export.StartPosition = FormStartPosition.Manual;
                export.ShowDialog(this);
            }
        }

        /// <summary>
        /// false disables Save, Save As and the window's close button and marks a save as running.
        /// true enables them again, hides the animation and unlocks the grid, then finishes a
        /// pending save-then-close. IsClick is reset in both cases.
        /// </summary>
        internal void SetSaveMenuItemEnable(bool isTrue)
        {
            CloseButton = _mnuSave.Enabled = _mnuSaveAs.Enabled = isTrue;
            _isStillSaving = !isTrue;
            _mnuSave.IsClick = _mnuSaveAs.IsClick = false;
            if (isTrue)
            {
                _workAnimation1.Visible = false;
                _groupControl1.Enabled = true;
                _addTransactionButton.Enabled = true;
                if (_isSaveThenClosed)
                {
                    Close();
                }
            }
        }
        
        /// <summary>
        /// Lets code outside this class set or clear the dirty flag. Clearing it also moves the
        /// undo baseline, as the DirtyState setter does.
        /// </summary>
        internal void SetDirtyState(bool dirtyState)
        {
            DirtyState = dirtyState;
        }

        /// <summary>
        /// Clears the property panel and disables the grid and the add button, so nothing can be
        /// edited while work runs. Then it centers the animation with projectText. Example: width
        /// 800 and an animation 200 wide gives X = 300. The Y offset also subtracts half the frame
        /// border plus caption height.
        /// </summary>
        internal void SetDisplayStatus(string projectText)
        {
            OcmsFrameworkFacade.Instance.ClearProperties();
            _groupControl1.Enabled = false;
            _addTransactionButton.Enabled = false;
            _workAnimation1.SetDisplayText(projectText);
            _workAnimation1.SetControlTextWidthHeight();
            int xOffSet = Width / 2 - _workAnimation1.Width / 2;
            var borderSize = (SystemInformation.FrameBorderSize.Height + SystemInformation.CaptionHeight);
            int yOffSet = (Height / 2 - _workAnimation1.Height / 2) - (borderSize / 2);
            _workAnimation1.Location = new Point(xOffSet, yOffSet);
            _workAnimation1.BringToFront();
            _workAnimation1.Visible = true;
        }

        /// <summary>
        /// Groups cloned items under the visible text of their menus: Save, Save As and an inserted
        /// separator at merge index 5 under the File text, and Undo, Redo and a separator under the
        /// Edit text.
        /// </summary>
        internal IList<MultipleItemContainer<string, ToolStripItem[]>> GetMenuItemsToTransfer()
        {
            IList<MultipleItemContainer<string, ToolStripItem[]>> menuToTransfer = new List<MultipleItemContainer<string, ToolStripItem[]>>();
            var separator = new ToolStripSeparator { MergeAction = MergeAction.Insert, MergeIndex = 5 };
            var arrItems = new ToolStripItem[] { _mnuSave.CloneMenuStrip(), _mnuSaveAs.CloneMenuStrip(), separator};

            var fileMenuItems = new MultipleItemContainer<string, ToolStripItem[]>(_mnuFile.Text, arrItems);
            menuToTransfer.Add(fileMenuItems);

            var arrMenuEditItems = new ToolStripItem[]{_mnuUndo.CloneMenuStrip(), _mnuRedo.CloneMenuStrip(), new ToolStripSeparator()};
            var editMenuItems = new MultipleItemContainer<string, ToolStripItem[]>(_mnuEdit.Text, arrMenuEditItems);
            menuToTransfer.Add(editMenuItems);
            return menuToTransfer;
        }
    }

}
