/*
 * Hosts one questionnaire as a dockable tree editor. It builds a tree of the questionnaire's
 * pages, groups, elements and options, gives each kind of node its own context menu, and supplies
 * a menu bar that merges into the host's. Edits go through a shared command stack so they can be
 * undone. A private service container, whose unanswered requests pass to the framework facade,
 * carries the command stack, property grid and tree selection services to the tree builder, the
 * actions and the editors. Selection is mirrored both ways between the tree and the selection
 * service, with IsSelecting guarding against loops. Each page gets one cached layout editor and,
 * on request, one script editor, shown in shared windows; saving runs in the background and holds
 * back closing until it ends.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Controls.TreeView;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Pickers;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.LayoutElements;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Interface.Providers;
using Zenleza.OC.Design.Interview.Presentation;
using Zenleza.OC.OCMS.InterviewEditor.Commands;
using Zenleza.OC.OCMS.InterviewEditor.Controls;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.OCMS.InterviewEditor.Properties;
using Zenleza.OC.OCMS.InterviewEditor.PropertyTypes;
using Zenleza.OC.OCMS.InterviewEditor.Services;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.Shared;
using WeifenLuo.WinFormsUI.Docking;
using Clipboard = System.Windows.Forms.Clipboard;
using DataFormats = System.Windows.Forms.DataFormats;
using Form = System.Windows.Forms.Form;
using HelpEventArgs = System.Windows.Forms.HelpEventArgs;
using IContainer = System.ComponentModel.IContainer;
using ImageList = System.Windows.Forms.ImageList;
using MenuStrip = System.Windows.Forms.MenuStrip;
using MergeAction = System.Windows.Forms.MergeAction;
using TreeNodeCollection = System.Windows.Forms.TreeNodeCollection;

#endregion

namespace Zenleza.OC.OCMS.InterviewEditor.Editors
{
    /// <summary>
    /// Implements IHasNotes through Notes, which keeps the text in the questionnaire's metadata.
    /// </summary>
    public sealed class InterviewTreeForm : DockContent, IHasNotes
    {
        /// <summary>
        /// Suffix added to the title while dirty. SetState removes exactly its length from the end,
        /// so the title must still end with it when the flag clears; UpdateFormTitle keeps this by
        /// appending it last.
        /// </summary>
        private const string DirtyStateSymbol = " *";
        /// <summary>
        /// One script editor per page, created on first request in mnuEditScript_Click. It is
        /// emptied whenever the shared script window closes, so the next request builds a fresh
        /// one.
        /// </summary>
        private readonly IDictionary<IPage, Control> _scriptEditors = new Dictionary<IPage, Control>();

        /// <summary>
        /// Default layout handed to every page, group, option, element and conversion made from
        /// this editor.
        /// </summary>
        private readonly DefaultLayoutStore _defaultLayout;
        /// <summary>
        /// Fixed at construction. While true, pages that are not free-layout get graphical layout
        /// editors, and saving writes text layouts back without checking them.
        /// </summary>
        private readonly bool _isConverting;
        /// <summary>
        /// One layout editor per page, made in OnPageAdded. Entries stay after a page is removed,
        /// and the conversion commands receive the dictionary itself.
        /// </summary>
        private readonly Dictionary<INode, Control> _layoutEditorCache = new Dictionary<INode, Control>();
        /// <summary>
        /// Maps each generated add, add-below or convert menu item to the node type it stands for.
        /// The click handlers look up their sender here.
        /// </summary>
        private readonly Dictionary<object, IInterviewNodeTypeSpecifier> _menuMap = new Dictionary<object, IInterviewNodeTypeSpecifier>();
        /// <summary>
        /// Requests for services not registered here pass to the framework facade, so shared
        /// services such as IIconService resolve through it.
        /// </summary>
        private readonly IServiceContainer _serviceContainer = new ServiceContainer(OcmsFrameworkFacade.Instance);
        /// <summary>
        /// Sized by the configured number of undo levels. Its StateChanged event drives the dirty
        /// flag and the Undo and Redo items.
        /// </summary>
        private readonly CommandStack _commandStack = new CommandStack(SettingsFacade.Instance.UndoLevels);
        private ContextMenuStore _contextMenuStore;
        /// <summary>
        /// Parent of the dragged nodes while a drag started in this tree is running. A drop into
        /// this same tree clears it, which tells StartDragDrop not to remove the sources
        /// afterwards.
        /// </summary>
        private INode _dragSource;
        private Actions _actions;
        private ContextMenuStrip _addBelow;
        private CloneableToolStripMenuItem _addGroupMenuItem;
        private CloneableToolStripMenuItem _addOptionMenuItem;
        private CloneableToolStripMenuItem _addPageMenuItem;
        private IContainer _components;
        private ContextMenuStrip _convertElementMenu;
        private ContextMenuStrip _copyPasteContextMenu;
        private ContextMenuStrip _ctxCopyScriptId;
        private ContextMenuStrip _ctxMultiSelect;
        private CloneableToolStripMenuItem _ctxRemovePicker;
        private ContextMenuStrip _ctxTextBox;
        /// <summary>
        /// Changed only through SetState, which keeps the title suffix in step with it.
        /// </summary>
        private bool _dirtyState;
        private ContextMenuStrip _editRulesContextMenu;
        private CloneableToolStripMenuItem _elementAddMenuItem;
        private ContextMenuStrip _elementContextMenu;
        private CloneableToolStripMenuItem _groupAddMenuItem;
        private ContextMenuStrip _groupContextMenu;
        private ImageList _images;
        private IQuestionnaire _interview;
        private CloneableToolStripMenuItem _mnuAddBelow;
        private CloneableToolStripMenuItem _mnuAddCityCodePicker;
        private CloneableToolStripMenuItem _mnuAddPicker;
        private CloneableToolStripMenuItem _mnuAddZipCodePicker;
        private CloneableToolStripMenuItem _mnuBuildWorkflow;
        private CloneableToolStripMenuItem _mnuConvert;
        private CloneableToolStripMenuItem _mnuConvertInterview;
        private CloneableToolStripMenuItem _mnuConvertPage;
        private CloneableToolStripMenuItem _mnuCopyScriptId;
        private CloneableToolStripMenuItem _mnuEditRules;
        private CloneableToolStripMenuItem _mnuGenerateFormData;
        private CloneableToolStripMenuItem _mnuGroupPageCollapseAll;
        private CloneableToolStripMenuItem _mnuGroupPageExpandAll;
        private CloneableToolStripMenuItem _mnuPreview;
        private CloneableToolStripMenuItem _mnuPublish;
        private CloneableToolStripMenuItem _mnuPublishAndRun;
        private CloneableToolStripMenuItem _mnuQuestionnaireCollapseAll;
        private CloneableToolStripMenuItem _mnuQuestionnaireExpandAll;
        private CloneableToolStripMenuItem _mnuShowLayout;
        private CloneableToolStripMenuItem _mnuShowProperties;
        private CloneableToolStripMenuItem _mnuShowScript;
        private CloneableToolStripMenuItem _mnuUpdateAdvisor;
        private ContextMenuStrip _moveContextMenu;
        private CloneableToolStripMenuItem _moveDownMenuItem;
        private CloneableToolStripMenuItem _moveUpMenuItem;
        private ContextMenuStrip _optionContextMenu;
        private ContextMenuStrip _pageContextMenu;
        private CloneableToolStripMenuItem _questionnaireAddMenuItem;
        private ContextMenuStrip _questionnaireContextMenu;
        private ContextMenuStrip _removeContextMenu;
        private CloneableToolStripMenuItem _removeMenuItem;
        private readonly IConfigurationSection _resourceDialogsConfigurationSection;
        private ContextMenuStrip _separatorMenu;
        private ToolStripSeparator _separatorMenuItem;
        /// <summary>
        /// Command stack state at the last clean point, starting at zero. CommandStackStateChanged
        /// treats the editor as clean whenever the stack reports this value again.
        /// </summary>
        private int _state;
        private MultiSelectTreeView _tree;
        private TreeViewBuilder _treeViewBuilder;
        private ContextMenuStrip _undoRedoContextMenu;
        private CloneableToolStripMenuItem _warningDontChangeEditMenu;
        private CloneableToolStripMenuItem _menuItem24;
        private CloneableToolStripMenuItem _menuItem8;
        private ToolStripMenuItem _mnuEdit;
        private CloneableToolStripMenuItem _mnuEditCopy;
        private CloneableToolStripMenuItem _mnuEditCut;
        private CloneableToolStripMenuItem _mnuEditPaste;
        private CloneableToolStripMenuItem _mnuEditRedo;
        private CloneableToolStripMenuItem _mnuEditUndo;
        private ToolStripMenuItem _mnuFile;
        private CloneableToolStripMenuItem _mnuSave;
        private CloneableToolStripMenuItem _mnuSaveAs;
        private ToolStripMenuItem _mnuTools;
        private ToolStripMenuItem _mnuView;
        private MenuStrip _ocmsMainMenu;
        private ToolStripSeparator _toolStripSeparator1;
        private ToolStripSeparator _toolStripSeparator2;
        private ToolStripSeparator _toolStripSeparator3;
        private ToolStripSeparator _toolStripSeparator4;
        private ToolStripSeparator _toolStripSeparator5;
        private ToolStripSeparator _toolStripSeparator6;
        private IContainer components;
        private WorkAnimation _workAnimation1;
        private ToolStripSeparator _toolStripSeparator7;
        /// <summary>
        /// True while a background save runs; OnClosing cancels every close request meanwhile.
        /// </summary>
        private bool _isStillSaving;
        /// <summary>
        /// Set when the user chose to save on close. SetSaveMenuItemEnable closes the form once
        /// that save has finished.
        /// </summary>
        private bool _isSaveThenClosed;

        /// <summary>
        /// Reads the user setting and default layout first, then creates the designer controls
        /// before Init needs the tree and menus. The icon list is filled last, from the container
        /// Init has set up.
        /// </summary>
        public InterviewTreeForm(IQuestionnaire interview, IConfigurationSection resourceDialogsConfigurationSection, bool isConvert)
        {
            _resourceDialogsConfigurationSection = resourceDialogsConfigurationSection;
            SetUserSetting(resourceDialogsConfigurationSection);
            _defaultLayout = DefaultLayoutStore.GetDefault();
            // Must run before Init, which adds items to the designer menus and subscribes to tree
            // events.
            InitializeComponent();
            _isConverting = isConvert;
            _commandStack.StateChanged += CommandStackStateChanged;
            Init(interview);
            IIconService iconService = (IIconService) _serviceContainer.GetService(typeof (IIconService));
            iconService.FillImageList(_images);
        }

        /// <summary>
        /// Same steps as the other constructor, with the dirty flag given up front.
        /// </summary>
        public InterviewTreeForm(IQuestionnaire interview, IConfigurationSection resourceDialogsConfigurationSection, bool isConvert, bool dirtyState)
        {
            _resourceDialogsConfigurationSection = resourceDialogsConfigurationSection;
            SetUserSetting(resourceDialogsConfigurationSection);
            _defaultLayout = DefaultLayoutStore.GetDefault();
            InitializeComponent();
            _isConverting = isConvert;
            _commandStack.StateChanged += CommandStackStateChanged;
            // Set before Init so that UpdateFormTitle, called from Init, already appends the dirty
            // suffix to the title.
            DirtyState = dirtyState;
            Init(interview);
            IIconService iconService = (IIconService) _serviceContainer.GetService(typeof (IIconService));
            iconService.FillImageList(_images);
        }

        /// <summary>
        /// if true then form is Dirty
        /// </summary>
        private bool DirtyState
        {
            get { return _dirtyState; }
            set { SetState(value); }
        }

        /// <summary>
        /// Calls itself through Invoke when reached from a thread other than the UI thread.
        /// </summary>
        private void SetState(bool isDirty)
        {
            if (InvokeRequired == true)
            {
                SetStateCallback d = new SetStateCallback(SetState);
                Invoke(d, new object[] {isDirty});
                return;
            }

            // Only a real change touches the title. Clearing strips the suffix, so "Intake *"
            // becomes "Intake", and records the stack's current state as the new clean point.
            // Setting appends the suffix once.
            if (_dirtyState == true && isDirty == false)
            {
                Text = Text.Remove(Text.Length - DirtyStateSymbol.Length, DirtyStateSymbol.Length);
                _state = _commandStack.State;
            }
            else if (_dirtyState == false && isDirty == true)
            {
                Text += DirtyStateSymbol;
            }

            _dirtyState = isDirty;
        }

        /// <summary>
        /// The title is "name - location" for content kept in a file or on a server, or the bare
        /// name when no location is known; any other location type throws. For example, Intake on
        /// location Main shows "Intake - Main", or "Intake - Main *" when dirty. Each write goes
        /// through Invoke when made off the UI thread.
        /// </summary>
        internal void UpdateFormTitle()
        {
            ContentEnvironmentFactory.Location? location = ContentEnvironmentFactory.Instance.GetLocation(Interview.ContentId);
            if (location != null)
            {
                switch (location.Value.LocationType)
                {
                    case ContentEnvironmentFactory.LocationType.File:
                    case ContentEnvironmentFactory.LocationType.Server:

                        string textToSet = String.Format(CultureInfo.InvariantCulture, "{0} - {1}", Interview.ContentId.Name, location.Value.LocationName);
                        if (InvokeRequired == true)
                        {
                            SetTextDelegate setTextToSet = new SetTextDelegate(SetTextTitle);
                            Invoke(setTextToSet, new object[] {textToSet, false});
                            break;
                        }
                        SetTextTitle(textToSet, false);
                        break;

                    default:
                        throw new InvalidOperationException("Unknow location type " + location.Value.LocationType);
                }
            }
            else
            {
                string textToSet = Interview.ContentId.Name;
                if (InvokeRequired == true)
                {
                    SetTextDelegate setTextToSet = new SetTextDelegate(SetTextTitle);
                    Invoke(setTextToSet, new object[] {textToSet, false});
                }
                else
                {
                    SetTextTitle(textToSet, false);
                }
            }


            // The suffix is appended after the new title is set, because setting the title drops
            // it.
            if (_dirtyState == true)
            {
                string textToSet = DirtyStateSymbol;

                if (InvokeRequired == true)
                {
                    SetTextDelegate setTextToSet = new SetTextDelegate(SetTextTitle);
                    Invoke(setTextToSet, new object[] {textToSet, true});
                }
                else
                {
                    SetTextTitle(textToSet, true);
                }
            }
        }

        /// <summary>
        /// Either replaces the title or appends to it. It is a single method so that it can be
        /// passed to Invoke through SetTextDelegate.
        /// </summary>
        private void SetTextTitle(string textToSet, bool isAppended)
        {
            if (isAppended == true)
                Text += textToSet;
            else
                Text = textToSet;
        }

        private void CommandStackStateChanged(object sender, CommandStackEventArgs commandStackEventArgs)
        {
            // Equality with the recorded clean state decides dirtiness, so undoing back to that
            // point clears the flag. With _state at 3, a command taking the stack to 4 marks the
            // form dirty, and an undo back to 3 clears it again.
            DirtyState = (commandStackEventArgs.State == _state) ? false : true;
            // An add selects its node before its command is on the stack, so Undo and Redo are set again here.
            DoUpdateMenuItems();
        }

        /// <summary>
        /// Wires the questionnaire in a fixed order. Services go into the container before the
        /// questionnaire, the tree builder and the actions receive it. Menus are built before the
        /// builder that takes them. Pages present now get their layout editors after the tree
        /// exists.
        /// </summary>
        private void Init(IQuestionnaire interview)
        {
            // Built before the selection service, which receives these cloned Save, Save As, Undo
            // and Redo items.
            List<MultipleItemContainer<string, ToolStripItem[]>> menuItemsToTransfer = GetMenuItemsToTransfer();
            _serviceContainer.AddService(typeof (ICommandStackService), new CommandStackService(CommandStack));
            _serviceContainer.AddService(typeof (IPropertyGridService), new PropertyGridService(_serviceContainer));
            _serviceContainer.AddService(typeof (ITreeSelectionService), new SelectionServiceImpl(_serviceContainer, menuItemsToTransfer));
            _serviceContainer.AddService(typeof (IExtenderPropertiesProvider), ExtenderPropertiesFacade.Instance);


            interview.ServiceContainer = _serviceContainer;

            _tree.GotFocus += TreeGotFocus;
            _contextMenuStore = ConstructMenues();
            _treeViewBuilder = new TreeViewBuilder(_contextMenuStore, _serviceContainer, _tree);
            _actions = new Actions(_serviceContainer);

            _interview = interview;
            UpdateFormTitle();
            // The title follows renames and saves, and the questionnaire can ask the tree to
            // select a node.
            _interview.TextChanged += InterviewTextChanged;
            _interview.Saved += InterviewCommited;
            _interview.NodeSelected += InterviewNodeSelected;

            ITreeSelectionService selectionService = (ITreeSelectionService) _serviceContainer.GetService(typeof (ITreeSelectionService));
            // Selections made elsewhere, such as layout elements picked in a layout editor, come
            // back into the tree through this handler.
            selectionService.SelectionChanged += SelectionServiceSelectionChanged;

            ShowScriptEditorCommand.Instance.WindowClosed += OnScriptWindowClosed;
            // The root tree node is built from the whole questionnaire and the command stack.
            Rootnodes.Add(Builder.Build(interview, _commandStack));
            // Subscribed after the tree is built, so that a new page has its tree node before its
            // layout editor passes its selection to the tree.
            _interview.Children.NodeAdded += OnPageAdded;
            _interview.Children.NodeRemoved += OnPageDeleted;
            ToolbarsFacade.Instance.StylesToolbar.Enable();

            // The save spinner stays behind the tree until SetDisplayStatus brings it forward.
            _workAnimation1.SendToBack();

            // Pages that existed before the NodeAdded subscription get their layout editors here.
            foreach (IPage page in interview.Children)
            {
                OnPageAdded(page);
            }
            // The root and each of its direct children are expanded, so every page's contents show
            // at first.
            _tree.ShowRootLines = true;
            foreach (TreeNode node in _tree.Nodes)
            {
                node.Expand();
                foreach (TreeNode childNode in node.Nodes)
                {
                    childNode.Expand();
                }
            }
        }

        /// <summary>
        /// The shared script window has closed, so the cached editors are dropped, and
        /// mnuEditScript_Click makes new ones on the next request.
        /// </summary>
        private void OnScriptWindowClosed(object sender, EventArgs e)
        {
            _scriptEditors.Clear();
        }

        /// <summary>
        /// The task list shows this questionnaire's messages whenever the form gets focus.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            DoUpdateTaskList();
        }

        /// <summary>
        /// Mono runs the shortcut keys of every window's menus under the main window, not only of
        /// the active one, so the File and Edit menus and the tree's context menus take their keys
        /// only while this window is the main window's active child. Mono raises no Activated on
        /// the child that comes to the front when a maximized child closes, only the main window's
        /// MdiChildActivate, and then neither Deactivate nor MdiChildActivate when another child is
        /// picked in the Window menu, so the menus follow on idle too.
        /// </summary>
        private void EnableMenus(object sender, EventArgs e)
        {
            // The form counts as active only when the main window names it as its active MDI
            // child, so MdiParent must be set.
            bool active = MdiParent.ActiveMdiChild == this;
            foreach (ToolStrip menu in new ToolStrip[] { _mnuFile.DropDown, _mnuEdit.DropDown, _questionnaireContextMenu,
                _pageContextMenu, _groupContextMenu, _elementContextMenu, _optionContextMenu, _ctxTextBox, _ctxMultiSelect })
            {
                EnableMenu(menu, active);
            }
        }

        /// <summary>
        /// Mono keeps the items of a disabled menu's submenus (Add, Add below) enabled for their
        /// keys, so each submenu is set as well.
        /// </summary>
        private static void EnableMenu(ToolStrip menu, bool enabled)
        {
            menu.Enabled = enabled;
            foreach (ToolStripItem item in menu.Items)
            {
                ToolStripDropDownItem dropDownItem = item as ToolStripDropDownItem;
                if (dropDownItem != null && dropDownItem.HasDropDownItems)
                    EnableMenu(dropDownItem.DropDown, enabled);
            }
        }

        /// <summary>
        /// Replaces the open task list's entries with the questionnaire's current messages. Nothing
        /// happens while no task list is shown.
        /// </summary>
        private void DoUpdateTaskList()
        {
            if (ShowTaskListCommand.Instance.TaskList != null)
            {
                ShowTaskListCommand.Instance.TaskList.Tasks.Clear();
                foreach (object message in Interview.GetMessages())
                {
                    ShowTaskListCommand.Instance.TaskList.Tasks.Add(message);
                }
            }
        }

        /// <summary>
        /// Each menu gets its own clones, because a tool strip item can belong to only one strip at
        /// a time. DoUpdateMenuItems finds these clones by the source items' names, with Copy and
        /// Paste right after Cut.
        /// </summary>
        private ToolStripItem[] GetCutCopyPasteMenuItemClone()
        {
            return new ToolStripItem[]
                       {
                           _mnuEditCut.CloneMenuStrip(),
                           _mnuEditCopy.CloneMenuStrip(),
                           _mnuEditPaste.CloneMenuStrip(),
                       };
        }

        /// <summary>
        /// Undo and Redo stay adjacent, because DoUpdateMenuItems reaches Redo as the item after
        /// Undo.
        /// </summary>
        private ToolStripItem[] GetUndoRedoMenuItemClone()
        {
            return new ToolStripItem[]
                       {
                           _mnuEditUndo.CloneMenuStrip(),
                           _mnuEditRedo.CloneMenuStrip()
                       };
        }


        /// <summary>
        /// A separator followed by Collapse all and Expand all, for the group menu.
        /// </summary>
        private ToolStripItem[] GetGroupMenuItemClone()
        {
            return new ToolStripItem[]
                       {
                           new ToolStripSeparator(),
                           _mnuGroupPageCollapseAll.CloneMenuStrip(),
                           _mnuGroupPageExpandAll.CloneMenuStrip()
                       };
        }

        /// <summary>
        /// Up and Down stay adjacent, because DoUpdateMenuItems finds Down one place after Up.
        /// </summary>
        private ToolStripItem[] GetMoveMenuItemClone()
        {
            return new ToolStripItem[]
                       {
                           _moveUpMenuItem.CloneMenuStrip(),
                           _moveDownMenuItem.CloneMenuStrip(),
                       };
        }

        /// <summary>
        /// Clones an add submenu and fills the clone with one item per node type, bound to the
        /// given handler. The clone is wrapped in a clone of the given top-level strip, and callers
        /// add that strip's Items to their own menu.
        /// </summary>
        private ContextMenuStrip GenerateMenuContent(CloneableToolStripMenuItem menuAddSub, ContextMenuStrip toplevel, EventHandler events, bool applyShortCut)
        {
            CloneableToolStripMenuItem addMenu = menuAddSub.CloneMenuStrip();
            ConstructElementMenu(addMenu, events, applyShortCut);

            ContextMenuStrip contextMenuEdit = toplevel.CloneMenuStrip(null);
            contextMenuEdit.Items.Add(addMenu);
            return contextMenuEdit;
        }

        /// <summary>
        /// Each menu gets a fresh convert submenu, built with ConvertElement and without shortcuts,
        /// so the keys stay with the add items.
        /// </summary>
        private CloneableToolStripMenuItem GenerateConvertContextMenu()
        {
            CloneableToolStripMenuItem convertElementMenu = _mnuConvert.CloneMenuStrip();
            ConstructElementMenu(convertElementMenu, ConvertElement, false);
            return convertElementMenu;
        }

        /// <summary>
        /// Fills the designer's menus in place and returns them as a store for the tree builder.
        /// The order set here decides which items DoUpdateMenuItems finds by name and by neighbour
        /// offset.
        /// </summary>
        private ContextMenuStore ConstructMenues()
        {
            // Removes the designer's own group item from the Add submenu. ConstructElementMenu
            // puts a clone of it back at the top.
            _groupAddMenuItem.DropDownItems.Clear();
            ConstructElementMenu(_mnuAddBelow, AddElementBelow, true);
            ConstructElementMenu(_mnuConvert, ConvertElement, false);
            ConstructElementMenu(_groupAddMenuItem, AddElement, true);

            // After the designer's undo, redo, cut, copy and paste, the Edit menu gets the move
            // items, the add-page item and both add submenus.
            _mnuEdit.DropDownItems.AddRange(GetMoveMenuItemClone());
            _mnuEdit.DropDownItems.Add(new ToolStripSeparator());
            _mnuEdit.DropDownItems.AddRange(new ToolStripItem[]
                                               {
                                                   _addPageMenuItem.CloneMenuStrip(),
                                               });
            _mnuEdit.DropDownItems.AddRange(GenerateMenuContent(_groupAddMenuItem, _addBelow, AddElement, true).Items);
            _mnuEdit.DropDownItems.AddRange(GenerateMenuContent(_mnuAddBelow, _addBelow, AddElementBelow, false).Items);
            // The originals of the Add, Collapse and Expand items go into the page menu; every
            // other menu receives clones.
            _pageContextMenu.Items.Add(_groupAddMenuItem);
            _pageContextMenu.Items.AddRange(new ToolStripItem[]
                                                                {
                                                                    new ToolStripSeparator(),
                                                                    _mnuGroupPageCollapseAll,
                                                                    _mnuGroupPageExpandAll
                                                                });
            _pageContextMenu.Items.Add(_removeMenuItem.CloneMenuStrip());
            _pageContextMenu.Items.Add(new ToolStripSeparator());
            _pageContextMenu.Items.AddRange(GetUndoRedoMenuItemClone());
            _pageContextMenu.Items.Add(new ToolStripSeparator());
            _pageContextMenu.Items.AddRange(GetCutCopyPasteMenuItemClone());
            _pageContextMenu.Items.Add(new ToolStripSeparator());
            _pageContextMenu.Items.AddRange(GetMoveMenuItemClone());
            _pageContextMenu.Items.Add(new ToolStripSeparator());
            _pageContextMenu.Items.Add(_mnuShowLayout.CloneMenuStrip());
            _pageContextMenu.Items.Add(_mnuShowScript.CloneMenuStrip());
            _pageContextMenu.Items.Add(_mnuShowProperties.CloneMenuStrip());
            _pageContextMenu.Items.Add(new ToolStripSeparator());
            _pageContextMenu.Items.Add(_mnuConvertPage.CloneMenuStrip());

            // The group menu has both an Add and an Add below submenu. Only the first carries
            // shortcuts, so each key belongs to one item.
            _groupContextMenu.Items.AddRange(GenerateMenuContent(_groupAddMenuItem, _addBelow, AddElement, true).Items);
            _groupContextMenu.Items.AddRange(GetGroupMenuItemClone());
            _groupContextMenu.Items.AddRange(GenerateMenuContent(_mnuAddBelow, _addBelow, AddElementBelow, false).Items);

            _groupContextMenu.Items.Add(_removeMenuItem.CloneMenuStrip());
            _groupContextMenu.Items.Add(new ToolStripSeparator());
            _groupContextMenu.Items.AddRange(GetUndoRedoMenuItemClone());

            _groupContextMenu.Items.Add(new ToolStripSeparator());
            _groupContextMenu.Items.AddRange(GetCutCopyPasteMenuItemClone());
            _groupContextMenu.Items.Add(new ToolStripSeparator());
            _groupContextMenu.Items.AddRange(GetMoveMenuItemClone());
            _groupContextMenu.Items.Add(new ToolStripSeparator());
            _groupContextMenu.Items.Add(_mnuShowProperties.CloneMenuStrip(_editProperties_Click));

            // Element and text box menus offer only Add below, with shortcuts.
            _elementContextMenu.Items.AddRange(GenerateMenuContent(_mnuAddBelow, _addBelow, AddElementBelow, true).Items);
            _elementContextMenu.Items.Add(_removeMenuItem.CloneMenuStrip());
            _elementContextMenu.Items.Add(new ToolStripSeparator());
            _elementContextMenu.Items.AddRange(GetUndoRedoMenuItemClone());
            _elementContextMenu.Items.Add(new ToolStripSeparator());
            _elementContextMenu.Items.AddRange(GetCutCopyPasteMenuItemClone());
            _elementContextMenu.Items.Add(new ToolStripSeparator());
            _elementContextMenu.Items.AddRange(GetMoveMenuItemClone());
            _elementContextMenu.Items.Add(new ToolStripSeparator());
            _elementContextMenu.Items.Add(_mnuCopyScriptId.CloneMenuStrip());
            _elementContextMenu.Items.Add(GenerateConvertContextMenu());
            _elementContextMenu.Items.Add(new ToolStripSeparator());
            _elementContextMenu.Items.Add(_mnuShowProperties.CloneMenuStrip());

            _ctxTextBox.Items.AddRange(GenerateMenuContent(_mnuAddBelow, _addBelow, AddElementBelow, true).Items);
            _ctxTextBox.Items.Add(_removeMenuItem.CloneMenuStrip());
            _ctxTextBox.Items.Add(new ToolStripSeparator());
            _ctxTextBox.Items.AddRange(GetUndoRedoMenuItemClone());
            _ctxTextBox.Items.Add(new ToolStripSeparator());
            _ctxTextBox.Items.AddRange(GetCutCopyPasteMenuItemClone());
            _ctxTextBox.Items.Add(new ToolStripSeparator());
            _ctxTextBox.Items.AddRange(GetMoveMenuItemClone());
            _ctxTextBox.Items.Add(new ToolStripSeparator());
            _ctxTextBox.Items.Add(_mnuCopyScriptId.CloneMenuStrip());
            _ctxTextBox.Items.Add(GenerateConvertContextMenu());
            _ctxTextBox.Items.Add(new ToolStripSeparator());
            _ctxTextBox.Items.Add(_mnuShowProperties.CloneMenuStrip());


            // The questionnaire menu keeps the designer's add, update advisor, collapse and expand
            // items and has no move or remove items. DoUpdateMenuItems therefore finds no index
            // for those there and skips them.
            _questionnaireContextMenu.Items.Add(new ToolStripSeparator());
            _questionnaireContextMenu.Items.AddRange(GetUndoRedoMenuItemClone());
            _questionnaireContextMenu.Items.Add(new ToolStripSeparator());
            _questionnaireContextMenu.Items.AddRange(GetCutCopyPasteMenuItemClone());
            _questionnaireContextMenu.Items.Add(new ToolStripSeparator());
            _questionnaireContextMenu.Items.AddRange(new ToolStripItem[]
                                                         {
                                                             _mnuPreview.CloneMenuStrip(),
                                                             new ToolStripSeparator(),
                                                             _mnuGenerateFormData.CloneMenuStrip(),
                                                             _mnuBuildWorkflow.CloneMenuStrip(),
                                                             _mnuPublish.CloneMenuStrip(),
                                                             new ToolStripSeparator(),
                                                             _mnuShowProperties.CloneMenuStrip(),
                                                             new ToolStripSeparator()
                                                         }
                );
            _questionnaireContextMenu.Items.Add(_mnuConvertInterview.CloneMenuStrip());
            // The convert items stay hidden on the menu bar, which merges into the host's, and
            // show in the context menus.
            _pageContextMenu.Items[_mnuConvertPage.Name].Available = _questionnaireContextMenu.Items[_mnuConvertInterview.Name].Available = true;

            _optionContextMenu.Items.Add(_removeMenuItem.CloneMenuStrip());
            _optionContextMenu.Items.Add(new ToolStripSeparator());
            _optionContextMenu.Items.AddRange(GetUndoRedoMenuItemClone());
            _optionContextMenu.Items.Add(new ToolStripSeparator());
            _optionContextMenu.Items.AddRange(GetCutCopyPasteMenuItemClone());
            _optionContextMenu.Items.Add(new ToolStripSeparator());
            _optionContextMenu.Items.AddRange(GetMoveMenuItemClone());
            _optionContextMenu.Items.Add(new ToolStripSeparator());
            _optionContextMenu.Items.Add(_mnuCopyScriptId.CloneMenuStrip());
            _optionContextMenu.Items.Add(_mnuShowProperties.CloneMenuStrip());

            // The multi-selection menu has no undo or redo items. DoUpdateMenuItems updates the
            // primary node's menu, not this one.
            _ctxMultiSelect.Items.Add(_removeMenuItem.CloneMenuStrip());
            _ctxMultiSelect.Items.Add(new ToolStripSeparator());
            _ctxMultiSelect.Items.AddRange(GetCutCopyPasteMenuItemClone());
            _ctxMultiSelect.Items.Add(new ToolStripSeparator());
            _ctxMultiSelect.Items.AddRange(GetMoveMenuItemClone());
            _ctxMultiSelect.Items.Add(new ToolStripSeparator());
            _ctxMultiSelect.Items.Add(GenerateConvertContextMenu());
            _ctxMultiSelect.Items.Add(new ToolStripSeparator());
            _ctxMultiSelect.Items.Add(_mnuShowProperties.CloneMenuStrip());

            // The multi-selection menu is not in the store; DoSelectionChange assigns it to the
            // tree directly.
            ContextMenuStore store = new ContextMenuStore
                                         {
                                             QuestionnaireContextMenu = _questionnaireContextMenu,
                                             PageContextMenu = _pageContextMenu,
                                             GroupContextMenu = _groupContextMenu,
                                             ElementContextMenu = _elementContextMenu,
                                             OptionContextMenu = _optionContextMenu,
                                             TextBoxContextMenu = _ctxTextBox,
                                         };
            return store;
        }

        /// <summary>
        /// Adds one item per registered node type to the given submenu, ordered by
        /// InterviewNodeTypeSpecifierCompare, with a separator each time the type's MergeIndex
        /// changes. Items get rising merge indexes from 1, and each is recorded in _menuMap with
        /// its type for the click handler.
        /// </summary>
        private void ConstructElementMenu(ToolStripDropDownItem parentMenuItem, EventHandler eventHandler, bool applyShortCut)
        {
            IIconService iconService = (IIconService) OcmsFrameworkFacade.Instance.GetService(typeof (IIconService));
            IInterviewNodeTypeSpecifier[] elements = QuestionnaireFactory.Instance.GetElements();
            int mergeIndex = 1;
            int lastIndex = 10;
            Array.Sort(elements, new InterviewNodeTypeSpecifierCompare());
            // Add submenus start with a group item, using the add-below group item when the
            // handler is AddElementBelow; convert submenus get none.
            if (eventHandler != ConvertElement)
                parentMenuItem.DropDownItems.Add((eventHandler == AddElementBelow ? _menuItem24 : _addGroupMenuItem).CloneMenuStrip());

            foreach (IInterviewNodeTypeSpecifier specifier in elements)
            {
                // lastIndex starts at 10, so a separator comes first unless the first type's
                // MergeIndex is 10. Types with indexes 1, 1, 2 give separator, item, item,
                // separator, item, with merge indexes 1 to 5.
                if (lastIndex != specifier.MergeIndex)
                {
                    ToolStripSeparator separator = new ToolStripSeparator
                                                       {
                                                           Enabled = true,
                                                           MergeIndex = mergeIndex++,
                                                       };
                    parentMenuItem.DropDownItems.Add(separator);
                }

                CloneableToolStripMenuItem menuItem = new CloneableToolStripMenuItem
                                                          {
                                                              Enabled = true,
                                                              MergeIndex = mergeIndex++
                                                          };
                if (applyShortCut == true)
                    menuItem.ShortcutKeys = (Keys) specifier.Shortcut;
                menuItem.Text = specifier.Name;
                menuItem.Visible = true;
                // Icons are looked up by the node type's class name.
                Image image = iconService.GetIcon(specifier.Type.Name);
                menuItem.Image = image;
                menuItem.Click += eventHandler;
                _menuMap[menuItem] = specifier;

                parentMenuItem.DropDownItems.Add(menuItem);
                lastIndex = specifier.MergeIndex;
            }
        }

        /// <summary>
        /// True while this editor is passing a selection to or from the selection service;
        /// DoSelection and SelectNodesInTree set it.
        /// </summary>
        private bool IsSelecting { get; set; }

        public string HelpNamespace { get; set; }

        /// <summary>
        /// The questionnaire's notes, kept and saved with its metadata; a change marks the
        /// editor dirty.
        /// </summary>
        public string Notes
        {
            // Read from the metadata on every access. The setter marks the form dirty without
            // going through the command stack.
            get { return _interview.MetaData["Notes"]; }
            set
            {
                _interview.MetaData["Notes"] = value;
                DirtyState = true;
            }
        }

        /// <summary>
        /// The getter returns the primary selected node, or null when nothing is selected. The
        /// setter scrolls to and selects the node's tree item, and does nothing when the node has
        /// no tree item.
        /// </summary>
        private INode SelectedNode
        {
            get
            {
                if (SelectedTreenode != null)
                    return SelectedTreenode.Node;
                return null;
            }
            set
            {
                InterviewTreeNode node = (InterviewTreeNode) _tree.FindNode(value);
                if (node != null)
                {
                    node.EnsureVisible();
                    _tree.SelectNode(node);
                }
            }
        }

        private NodeCollection SelectedNodes
        {
            get
            {
                // Built fresh on each read from the tree's selection, keeping only nodes of
                // interview tree items. Callers that need a fixed list take a copy first, as
                // DoMoveUp does.
                NodeCollection nodes = new NodeCollection();
                foreach (TreeNode treeNode in _tree.SelectedNodes)
                {
                    InterviewTreeNode node = treeNode as InterviewTreeNode;
                    if (node != null)
                        nodes.Add(node.Node);
                }
                return nodes;
            }
        }

        private CommandStack CommandStack
        {
            get { return _commandStack; }
        }

        private Actions Actions
        {
            get { return _actions; }
        }

        /// <summary>
        /// The selected treenode in the gui
        /// </summary>
        private InterviewTreeNode SelectedTreenode
        {
            // The first of the selected tree nodes, or null when none is selected.
            get { return _tree.SelectedNodes.Count == 0 ? null : _tree.SelectedNodes[0] as InterviewTreeNode; }
        }

        private TreeNodeCollection Rootnodes
        {
            get { return _tree.Nodes; }
        }

        private IQuestionnaire Interview
        {
            get { return _interview; }
        }

        private TreeViewBuilder Builder
        {
            get { return _treeViewBuilder; }
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            // Reports the tree's current strip, which DoSelectionChange switches as the selection
            // changes.
            get { return _tree.ContextMenuStrip; }
        }

        internal MenuStrip MainMenu
        {
            get { return _ocmsMainMenu; }
        }

        #region Windows controls and designer code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof (InterviewTreeForm));
            _images = new ImageList(components);
            _copyPasteContextMenu = new ContextMenuStrip(components);
            _questionnaireContextMenu = new ContextMenuStrip(components);
            _questionnaireAddMenuItem = new CloneableToolStripMenuItem();
            _addPageMenuItem = new CloneableToolStripMenuItem();
            _mnuUpdateAdvisor = new CloneableToolStripMenuItem();
            _mnuQuestionnaireCollapseAll = new CloneableToolStripMenuItem();
            _mnuQuestionnaireExpandAll = new CloneableToolStripMenuItem();
            _groupContextMenu = new ContextMenuStrip(components);
            _groupAddMenuItem = new CloneableToolStripMenuItem();
            _addGroupMenuItem = new CloneableToolStripMenuItem();
            _moveContextMenu = new ContextMenuStrip(components);
            _moveUpMenuItem = new CloneableToolStripMenuItem();
            _moveDownMenuItem = new CloneableToolStripMenuItem();
            _elementContextMenu = new ContextMenuStrip(components);
            _elementAddMenuItem = new CloneableToolStripMenuItem();
            _addOptionMenuItem = new CloneableToolStripMenuItem();
            _removeContextMenu = new ContextMenuStrip(components);
            _removeMenuItem = new CloneableToolStripMenuItem();
            _undoRedoContextMenu = new ContextMenuStrip(components);
            _optionContextMenu = new ContextMenuStrip(components);
            _convertElementMenu = new ContextMenuStrip(components);
            _mnuConvert = new CloneableToolStripMenuItem();
            _separatorMenuItem = new ToolStripSeparator();
            _separatorMenu = new ContextMenuStrip(components);
            _addBelow = new ContextMenuStrip(components);
            _mnuAddBelow = new CloneableToolStripMenuItem();
            _menuItem24 = new CloneableToolStripMenuItem();
            _menuItem8 = new CloneableToolStripMenuItem();
            _ocmsMainMenu = new MenuStrip();
            _mnuFile = new ToolStripMenuItem();
            _mnuSave = new CloneableToolStripMenuItem();
            _mnuSaveAs = new CloneableToolStripMenuItem();
            _toolStripSeparator5 = new ToolStripSeparator();
            _mnuEdit = new ToolStripMenuItem();
            _mnuEditUndo = new CloneableToolStripMenuItem();
            _mnuEditRedo = new CloneableToolStripMenuItem();
            _toolStripSeparator6 = new ToolStripSeparator();
            _mnuEditCut = new CloneableToolStripMenuItem();
            _mnuEditCopy = new CloneableToolStripMenuItem();
            _mnuEditPaste = new CloneableToolStripMenuItem();
            _toolStripSeparator2 = new ToolStripSeparator();
            _mnuView = new ToolStripMenuItem();
            _mnuShowProperties = new CloneableToolStripMenuItem();
            _mnuShowLayout = new CloneableToolStripMenuItem();
            _mnuShowScript = new CloneableToolStripMenuItem();
            _toolStripSeparator1 = new ToolStripSeparator();
            _mnuPreview = new CloneableToolStripMenuItem();
            _mnuTools = new ToolStripMenuItem();
            _mnuPublishAndRun = new CloneableToolStripMenuItem();
            _toolStripSeparator4 = new ToolStripSeparator();
            _mnuGenerateFormData = new CloneableToolStripMenuItem();
            _mnuBuildWorkflow = new CloneableToolStripMenuItem();
            _mnuPublish = new CloneableToolStripMenuItem();
            _toolStripSeparator7 = new ToolStripSeparator();
            _warningDontChangeEditMenu = new CloneableToolStripMenuItem();
            _mnuConvertPage = new CloneableToolStripMenuItem();
            _mnuConvertInterview = new CloneableToolStripMenuItem();
            _mnuGroupPageCollapseAll = new CloneableToolStripMenuItem();
            _mnuGroupPageExpandAll = new CloneableToolStripMenuItem();
            _toolStripSeparator3 = new ToolStripSeparator();
            _ctxTextBox = new ContextMenuStrip(components);
            _mnuAddPicker = new CloneableToolStripMenuItem();
            _mnuAddZipCodePicker = new CloneableToolStripMenuItem();
            _mnuAddCityCodePicker = new CloneableToolStripMenuItem();
            _ctxRemovePicker = new CloneableToolStripMenuItem();
            _ctxMultiSelect = new ContextMenuStrip(components);
            _editRulesContextMenu = new ContextMenuStrip(components);
            _mnuEditRules = new CloneableToolStripMenuItem();
            _ctxCopyScriptId = new ContextMenuStrip(components);
            _mnuCopyScriptId = new CloneableToolStripMenuItem();
            _pageContextMenu = new ContextMenuStrip(components);
            _tree = new MultiSelectTreeView();
            _workAnimation1 = new WorkAnimation();
            _questionnaireContextMenu.SuspendLayout();
            _groupContextMenu.SuspendLayout();
            _moveContextMenu.SuspendLayout();
            _elementContextMenu.SuspendLayout();
            _removeContextMenu.SuspendLayout();
            _convertElementMenu.SuspendLayout();
            _separatorMenu.SuspendLayout();
            _addBelow.SuspendLayout();
            _ocmsMainMenu.SuspendLayout();
            _ctxTextBox.SuspendLayout();
            _editRulesContextMenu.SuspendLayout();
            _ctxCopyScriptId.SuspendLayout();
            SuspendLayout();
            // 
            // _images
            // 
            _images.ColorDepth = ColorDepth.Depth8Bit;
            resources.ApplyResources(_images, "_images");
            _images.TransparentColor = Color.Transparent;
            // 
            // _copyPasteContextMenu
            // 
            _copyPasteContextMenu.Name = "_copyPasteContextMenu";
            resources.ApplyResources(_copyPasteContextMenu, "_copyPasteContextMenu");
            // 
            // _questionnaireContextMenu
            // 
            _questionnaireContextMenu.Items.AddRange(new ToolStripItem[]
                                                         {
                                                             _questionnaireAddMenuItem,
                                                             _mnuUpdateAdvisor,
                                                             _mnuQuestionnaireCollapseAll,
                                                             _mnuQuestionnaireExpandAll
                                                         });
            _questionnaireContextMenu.Name = "_questionnaireContextMenu";
            resources.ApplyResources(_questionnaireContextMenu, "_questionnaireContextMenu");
            // 
            // _questionnaireAddMenuItem
            // 
            _questionnaireAddMenuItem.DropDownItems.AddRange(new ToolStripItem[]
                                                                 {
                                                                     _addPageMenuItem
                                                                 });
            _questionnaireAddMenuItem.IsClick = false;
            _questionnaireAddMenuItem.MergeIndex = 0;
            _questionnaireAddMenuItem.Name = "_questionnaireAddMenuItem";
            resources.ApplyResources(_questionnaireAddMenuItem, "_questionnaireAddMenuItem");
            // 
            // _addPageMenuItem
            // 
            _addPageMenuItem.IsClick = false;
            _addPageMenuItem.MergeIndex = 0;
            _addPageMenuItem.Name = "_addPageMenuItem";
            resources.ApplyResources(_addPageMenuItem, "_addPageMenuItem");
            _addPageMenuItem.Click += _addPageMenuItem_Click;
            // 
            // _mnuUpdateAdvisor
            // 
            _mnuUpdateAdvisor.IsClick = false;
            _mnuUpdateAdvisor.MergeIndex = 4;
            _mnuUpdateAdvisor.Name = "_mnuUpdateAdvisor";
            resources.ApplyResources(_mnuUpdateAdvisor, "_mnuUpdateAdvisor");
            _mnuUpdateAdvisor.Click += _mnuUpdateAdvisor_Click;
            // 
            // _mnuQuestionnaireCollapseAll
            // 
            _mnuQuestionnaireCollapseAll.IsClick = false;
            _mnuQuestionnaireCollapseAll.MergeIndex = 6;
            _mnuQuestionnaireCollapseAll.Name = "_mnuQuestionnaireCollapseAll";
            resources.ApplyResources(_mnuQuestionnaireCollapseAll, "_mnuQuestionnaireCollapseAll");
            _mnuQuestionnaireCollapseAll.Click += _mnuCollapseAll_Click;
            // 
            // _mnuQuestionnaireExpandAll
            // 
            _mnuQuestionnaireExpandAll.IsClick = false;
            _mnuQuestionnaireExpandAll.MergeIndex = 7;
            _mnuQuestionnaireExpandAll.Name = "_mnuQuestionnaireExpandAll";
            resources.ApplyResources(_mnuQuestionnaireExpandAll, "_mnuQuestionnaireExpandAll");
            _mnuQuestionnaireExpandAll.Click += _mnuExpandAll_Click;
            // 
            // _groupContextMenu
            // 
            _groupContextMenu.Items.AddRange(new ToolStripItem[]
                                                 {
                                                     _groupAddMenuItem
                                                 });
            _groupContextMenu.Name = "_groupContextMenu";
            resources.ApplyResources(_groupContextMenu, "_groupContextMenu");
            // 
            // _groupAddMenuItem
            // 
            _groupAddMenuItem.DropDownItems.AddRange(new ToolStripItem[]
                                                         {
                                                             _addGroupMenuItem
                                                         });
            _groupAddMenuItem.IsClick = false;
            _groupAddMenuItem.MergeIndex = 0;
            _groupAddMenuItem.Name = "_groupAddMenuItem";
            resources.ApplyResources(_groupAddMenuItem, "_groupAddMenuItem");
            // 
            // _addGroupMenuItem
            // 
            _addGroupMenuItem.IsClick = false;
            _addGroupMenuItem.MergeIndex = 0;
            _addGroupMenuItem.Name = "_addGroupMenuItem";
            resources.ApplyResources(_addGroupMenuItem, "_addGroupMenuItem");
            _addGroupMenuItem.Click += _addGroupMenuItem_Click;
            // 
            // _moveContextMenu
            // 
            _moveContextMenu.Items.AddRange(new ToolStripItem[]
                                                {
                                                    _moveUpMenuItem,
                                                    _moveDownMenuItem
                                                });
            _moveContextMenu.Name = "_moveContextMenu";
            resources.ApplyResources(_moveContextMenu, "_moveContextMenu");
            // 
            // _moveUpMenuItem
            // 
            _moveUpMenuItem.Image = Resources.nav_up_blue;
            _moveUpMenuItem.IsClick = false;
            _moveUpMenuItem.MergeIndex = 0;
            _moveUpMenuItem.Name = "_moveUpMenuItem";
            resources.ApplyResources(_moveUpMenuItem, "_moveUpMenuItem");
            _moveUpMenuItem.Click += _moveUpMenuItem_Click;
            // 
            // _moveDownMenuItem
            // 
            _moveDownMenuItem.Image = Resources.nav_down_blue;
            _moveDownMenuItem.IsClick = false;
            _moveDownMenuItem.MergeIndex = 1;
            _moveDownMenuItem.Name = "_moveDownMenuItem";
            resources.ApplyResources(_moveDownMenuItem, "_moveDownMenuItem");
            _moveDownMenuItem.Click += _moveDownMenuItem_Click;
            // 
            // _elementContextMenu
            // 
            _elementContextMenu.Items.AddRange(new ToolStripItem[]
                                                   {
                                                       _elementAddMenuItem
                                                   });
            _elementContextMenu.Name = "_elementContextMenu";
            resources.ApplyResources(_elementContextMenu, "_elementContextMenu");
            // 
            // _elementAddMenuItem
            // 
            _elementAddMenuItem.DropDownItems.AddRange(new ToolStripItem[]
                                                           {
                                                               _addOptionMenuItem
                                                           });
            _elementAddMenuItem.IsClick = false;
            _elementAddMenuItem.MergeIndex = 0;
            _elementAddMenuItem.Name = "_elementAddMenuItem";
            resources.ApplyResources(_elementAddMenuItem, "_elementAddMenuItem");
            _elementAddMenuItem.DropDownOpening += _elementAddMenuItem_Popup;
            // 
            // _addOptionMenuItem
            // 
            _addOptionMenuItem.IsClick = false;
            _addOptionMenuItem.MergeIndex = 0;
            _addOptionMenuItem.Name = "_addOptionMenuItem";
            resources.ApplyResources(_addOptionMenuItem, "_addOptionMenuItem");
            _addOptionMenuItem.Click += _addOptionMenuItem_Click;
            // 
            // _removeContextMenu
            // 
            _removeContextMenu.Items.AddRange(new ToolStripItem[]
                                                  {
                                                      _removeMenuItem
                                                  });
            _removeContextMenu.Name = "_removeContextMenu";
            resources.ApplyResources(_removeContextMenu, "_removeContextMenu");
            // 
            // _removeMenuItem
            // 
            _removeMenuItem.IsClick = false;
            _removeMenuItem.MergeIndex = 0;
            _removeMenuItem.Name = "_removeMenuItem";
            resources.ApplyResources(_removeMenuItem, "_removeMenuItem");
            _removeMenuItem.Click += _removeMenuItem_Click;
            // 
            // _undoRedoContextMenu
            // 
            _undoRedoContextMenu.Name = "_undoRedoContextMenu";
            resources.ApplyResources(_undoRedoContextMenu, "_undoRedoContextMenu");
            // 
            // _optionContextMenu
            // 
            _optionContextMenu.Name = "_optionContextMenu";
            resources.ApplyResources(_optionContextMenu, "_optionContextMenu");
            // 
            // _convertElementMenu
            // 
            _convertElementMenu.Items.AddRange(new ToolStripItem[]
                                                   {
                                                       _mnuConvert
                                                   });
            _convertElementMenu.Name = "_convertElementMenu";
            resources.ApplyResources(_convertElementMenu, "_convertElementMenu");
            // 
            // _mnuConvert
            // 
            _mnuConvert.IsClick = false;
            _mnuConvert.Name = "_mnuConvert";
            resources.ApplyResources(_mnuConvert, "_mnuConvert");
            // 
            // _separatorMenuItem
            // 
            _separatorMenuItem.Name = "_separatorMenuItem";
            resources.ApplyResources(_separatorMenuItem, "_separatorMenuItem");
            // 
            // _separatorMenu
            // 
            _separatorMenu.Items.AddRange(new ToolStripItem[]
                                              {
                                                  _separatorMenuItem
                                              });
            _separatorMenu.Name = "_separatorMenu";
            resources.ApplyResources(_separatorMenu, "_separatorMenu");
            // 
            // _addBelow
            // 
            _addBelow.Items.AddRange(new ToolStripItem[]
                                         {
                                             _mnuAddBelow
                                         });
            _addBelow.Name = "_addBelow";
            resources.ApplyResources(_addBelow, "_addBelow");
            // 
            // _mnuAddBelow
            // 
            _mnuAddBelow.DropDownItems.AddRange(new ToolStripItem[]
                                                    {
                                                        _menuItem24,
                                                        _menuItem8
                                                    });
            _mnuAddBelow.IsClick = false;
            _mnuAddBelow.MergeIndex = 0;
            _mnuAddBelow.Name = "_mnuAddBelow";
            resources.ApplyResources(_mnuAddBelow, "_mnuAddBelow");
            // 
            // _menuItem24
            // 
            _menuItem24.IsClick = false;
            _menuItem24.MergeIndex = 0;
            _menuItem24.Name = "_menuItem24";
            resources.ApplyResources(_menuItem24, "_menuItem24");
            _menuItem24.Click += _mnuAddBelowGroup;
            // 
            // _menuItem8
            // 
            _menuItem8.IsClick = false;
            _menuItem8.Name = "_menuItem8";
            resources.ApplyResources(_menuItem8, "_menuItem8");
            // 
            // _ocmsMainMenu
            // 
            _ocmsMainMenu.Items.AddRange(new ToolStripItem[]
                                            {
                                                _mnuFile,
                                                _mnuEdit,
                                                _mnuView,
                                                _mnuTools,
                                                _warningDontChangeEditMenu,
                                                _mnuConvertPage,
                                                _mnuConvertInterview
                                            });
            resources.ApplyResources(_ocmsMainMenu, "_ocmsMainMenu");
            _ocmsMainMenu.Name = "_ocmsMainMenu";
            // 
            // _mnuFile
            // 
            _mnuFile.DropDownItems.AddRange(new ToolStripItem[]
                                               {
                                                   _mnuSave,
                                                   _mnuSaveAs,
                                                   _toolStripSeparator5
                                               });
            _mnuFile.MergeAction = MergeAction.MatchOnly;
            _mnuFile.Name = "_mnuFile";
            resources.ApplyResources(_mnuFile, "_mnuFile");
            // 
            // _mnuSave
            // 
            _mnuSave.CheckOnClick = true;
            _mnuSave.Image = Resources.disk_blue;
            _mnuSave.IsClick = false;
            _mnuSave.MergeAction = MergeAction.Insert;
            _mnuSave.MergeIndex = 3;
            _mnuSave.Name = "_mnuSave";
            resources.ApplyResources(_mnuSave, "_mnuSave");
            _mnuSave.Click += mnuSave_Click;
            // 
            // _mnuSaveAs
            // 
            _mnuSaveAs.CheckOnClick = true;
            _mnuSaveAs.Image = Resources.save_as;
            _mnuSaveAs.IsClick = false;
            _mnuSaveAs.MergeAction = MergeAction.Insert;
            _mnuSaveAs.MergeIndex = 4;
            _mnuSaveAs.Name = "_mnuSaveAs";
            resources.ApplyResources(_mnuSaveAs, "_mnuSaveAs");
            _mnuSaveAs.Click += mnuSaveAs_Click;
            // 
            // _toolStripSeparator5
            // 
            _toolStripSeparator5.MergeAction = MergeAction.Insert;
            _toolStripSeparator5.MergeIndex = 5;
            _toolStripSeparator5.Name = "_toolStripSeparator5";
            resources.ApplyResources(_toolStripSeparator5, "_toolStripSeparator5");
            // 
            // _mnuEdit
            // 
            _mnuEdit.DropDownItems.AddRange(new ToolStripItem[]
                                               {
                                                   _mnuEditUndo,
                                                   _mnuEditRedo,
                                                   _toolStripSeparator6,
                                                   _mnuEditCut,
                                                   _mnuEditCopy,
                                                   _mnuEditPaste,
                                                   _toolStripSeparator2
                                               });
            _mnuEdit.MergeAction = MergeAction.Replace;
            _mnuEdit.MergeIndex = 1;
            _mnuEdit.Name = "_mnuEdit";
            resources.ApplyResources(_mnuEdit, "_mnuEdit");
            _mnuEdit.DropDownOpening += _mnuEdit_Popup;
            // 
            // _mnuEditUndo
            // 
            _mnuEditUndo.Image = Resources.undo;
            _mnuEditUndo.IsClick = false;
            _mnuEditUndo.MergeAction = MergeAction.MatchOnly;
            _mnuEditUndo.MergeIndex = 0;
            _mnuEditUndo.Name = "_mnuEditUndo";
            resources.ApplyResources(_mnuEditUndo, "_mnuEditUndo");
            _mnuEditUndo.Click += _undoMenuItem_Click;
            // 
            // _mnuEditRedo
            // 
            _mnuEditRedo.Image = Resources.redo;
            _mnuEditRedo.IsClick = false;
            _mnuEditRedo.MergeAction = MergeAction.MatchOnly;
            _mnuEditRedo.MergeIndex = 1;
            _mnuEditRedo.Name = "_mnuEditRedo";
            resources.ApplyResources(_mnuEditRedo, "_mnuEditRedo");
            _mnuEditRedo.Click += _redoMenuItem_Click;
            // 
            // _toolStripSeparator6
            // 
            _toolStripSeparator6.Name = "_toolStripSeparator6";
            resources.ApplyResources(_toolStripSeparator6, "_toolStripSeparator6");
            // 
            // _mnuEditCut
            // 
            _mnuEditCut.Image = Resources.cut;
            _mnuEditCut.IsClick = false;
            _mnuEditCut.MergeAction = MergeAction.MatchOnly;
            _mnuEditCut.MergeIndex = 3;
            _mnuEditCut.Name = "_mnuEditCut";
            resources.ApplyResources(_mnuEditCut, "_mnuEditCut");
            _mnuEditCut.Click += _cutMenuItem_Click;
            // 
            // _mnuEditCopy
            // 
            _mnuEditCopy.Image = Resources.copy;
            _mnuEditCopy.IsClick = false;
            _mnuEditCopy.MergeAction = MergeAction.MatchOnly;
            _mnuEditCopy.MergeIndex = 4;
            _mnuEditCopy.Name = "_mnuEditCopy";
            resources.ApplyResources(_mnuEditCopy, "_mnuEditCopy");
            _mnuEditCopy.Click += _copyMenuItem_Click;
            // 
            // _mnuEditPaste
            // 
            _mnuEditPaste.Image = Resources.paste;
            _mnuEditPaste.IsClick = false;
            _mnuEditPaste.MergeAction = MergeAction.MatchOnly;
            _mnuEditPaste.MergeIndex = 5;
            _mnuEditPaste.Name = "_mnuEditPaste";
            resources.ApplyResources(_mnuEditPaste, "_mnuEditPaste");
            _mnuEditPaste.Click += _pasteMenuItem_Click;
            // 
            // _toolStripSeparator2
            // 
            _toolStripSeparator2.Name = "_toolStripSeparator2";
            resources.ApplyResources(_toolStripSeparator2, "_toolStripSeparator2");
            // 
            // _mnuView
            // 
            _mnuView.DropDownItems.AddRange(new ToolStripItem[]
                                               {
                                                   _mnuShowProperties,
                                                   _mnuShowLayout,
                                                   _mnuShowScript,
                                                   _toolStripSeparator1,
                                                   _mnuPreview
                                               });
            _mnuView.MergeAction = MergeAction.MatchOnly;
            _mnuView.Name = "_mnuView";
            resources.ApplyResources(_mnuView, "_mnuView");
            // 
            // _mnuShowProperties
            // 
            _mnuShowProperties.IsClick = false;
            // Inserted, not put in place of the host's item: Mono does not bring back a replaced
            // item when the merge is reverted.
            _mnuShowProperties.MergeAction = MergeAction.Insert;
            _mnuShowProperties.MergeIndex = 0;
            _mnuShowProperties.Name = "_mnuShowProperties";
            resources.ApplyResources(_mnuShowProperties, "_mnuShowProperties");
            _mnuShowProperties.Click += _editProperties_Click;
            // 
            // _mnuShowLayout
            // 
            _mnuShowLayout.IsClick = false;
            _mnuShowLayout.MergeAction = MergeAction.Insert;
            _mnuShowLayout.MergeIndex = 1;
            _mnuShowLayout.Name = "_mnuShowLayout";
            resources.ApplyResources(_mnuShowLayout, "_mnuShowLayout");
            _mnuShowLayout.Click += mnuEditLayout_Click;
            // 
            // _mnuShowScript
            // 
            _mnuShowScript.IsClick = false;
            _mnuShowScript.MergeAction = MergeAction.Insert;
            _mnuShowScript.MergeIndex = 2;
            _mnuShowScript.Name = "_mnuShowScript";
            resources.ApplyResources(_mnuShowScript, "_mnuShowScript");
            _mnuShowScript.Click += mnuEditScript_Click;
            // 
            // _toolStripSeparator1
            // 
            _toolStripSeparator1.MergeAction = MergeAction.Insert;
            _toolStripSeparator1.MergeIndex = 3;
            _toolStripSeparator1.Name = "_toolStripSeparator1";
            resources.ApplyResources(_toolStripSeparator1, "_toolStripSeparator1");
            // 
            // _mnuPreview
            // 
            _mnuPreview.IsClick = false;
            _mnuPreview.MergeAction = MergeAction.Insert;
            _mnuPreview.MergeIndex = 6;
            _mnuPreview.Name = "_mnuPreview";
            resources.ApplyResources(_mnuPreview, "_mnuPreview");
            _mnuPreview.Click += _mnuPreview_Click;
            // 
            // _mnuTools
            // 
            _mnuTools.DropDownItems.AddRange(new ToolStripItem[]
                                                {
                                                    _mnuPublishAndRun,
                                                    _toolStripSeparator4,
                                                    _mnuGenerateFormData,
                                                    _mnuBuildWorkflow,
                                                    _mnuPublish,
                                                    _toolStripSeparator7
                                                });
            _mnuTools.MergeAction = MergeAction.MatchOnly;
            _mnuTools.Name = "_mnuTools";
            resources.ApplyResources(_mnuTools, "_mnuTools");
            // 
            // _mnuPublishAndRun
            // 
            _mnuPublishAndRun.IsClick = false;
            _mnuPublishAndRun.MergeAction = MergeAction.Insert;
            _mnuPublishAndRun.MergeIndex = 0;
            _mnuPublishAndRun.Name = "_mnuPublishAndRun";
            resources.ApplyResources(_mnuPublishAndRun, "_mnuPublishAndRun");
            _mnuPublishAndRun.Click += _mnuPublishAndRun_Click;
            // 
            // _toolStripSeparator4
            // 
            _toolStripSeparator4.MergeAction = MergeAction.Insert;
            _toolStripSeparator4.MergeIndex = 1;
            _toolStripSeparator4.Name = "_toolStripSeparator4";
            resources.ApplyResources(_toolStripSeparator4, "_toolStripSeparator4");
            // 
            // _mnuGenerateFormData
            // 
            _mnuGenerateFormData.IsClick = false;
            _mnuGenerateFormData.MergeAction = MergeAction.Insert;
            _mnuGenerateFormData.MergeIndex = 2;
            _mnuGenerateFormData.Name = "_mnuGenerateFormData";
            resources.ApplyResources(_mnuGenerateFormData, "_mnuGenerateFormData");
            _mnuGenerateFormData.Click += _mnuGenerateFormData_Click;
            // 
            // _mnuBuildWorkflow
            // 
            _mnuBuildWorkflow.IsClick = false;
            _mnuBuildWorkflow.MergeAction = MergeAction.Insert;
            _mnuBuildWorkflow.MergeIndex = 3;
            _mnuBuildWorkflow.Name = "_mnuBuildWorkflow";
            resources.ApplyResources(_mnuBuildWorkflow, "_mnuBuildWorkflow");
            _mnuBuildWorkflow.Click += _mnuBuildWorkflow_Click;
            // 
            // _mnuPublish
            // 
            _mnuPublish.IsClick = false;
            _mnuPublish.MergeAction = MergeAction.Insert;
            _mnuPublish.MergeIndex = 4;
            _mnuPublish.Name = "_mnuPublish";
            resources.ApplyResources(_mnuPublish, "_mnuPublish");
            _mnuPublish.Click += _mnuPublish_Click;
            // 
            // _toolStripSeparator7
            // 
            _toolStripSeparator7.MergeAction = MergeAction.Insert;
            _toolStripSeparator7.MergeIndex = 5;
            _toolStripSeparator7.Name = "_toolStripSeparator7";
            resources.ApplyResources(_toolStripSeparator7, "_toolStripSeparator7");
            // 
            // _warningDontChangeEditMenu
            // 
            _warningDontChangeEditMenu.IsClick = false;
            _warningDontChangeEditMenu.Name = "_warningDontChangeEditMenu";
            resources.ApplyResources(_warningDontChangeEditMenu, "_warningDontChangeEditMenu");
            // 
            // _mnuConvertPage
            // 
            _mnuConvertPage.IsClick = false;
            _mnuConvertPage.Name = "_mnuConvertPage";
            resources.ApplyResources(_mnuConvertPage, "_mnuConvertPage");
            _mnuConvertPage.Click += _mnuConvertPage_Click;
            // 
            // _mnuConvertInterview
            // 
            _mnuConvertInterview.IsClick = false;
            _mnuConvertInterview.MergeIndex = 11;
            _mnuConvertInterview.Name = "_mnuConvertInterview";
            resources.ApplyResources(_mnuConvertInterview, "_mnuConvertInterview");
            _mnuConvertInterview.Click += _mnuConvertInterview_Click;
            // 
            // _mnuGroupPageCollapseAll
            // 
            _mnuGroupPageCollapseAll.IsClick = false;
            _mnuGroupPageCollapseAll.MergeIndex = 2;
            _mnuGroupPageCollapseAll.Name = "_mnuGroupPageCollapseAll";
            resources.ApplyResources(_mnuGroupPageCollapseAll, "_mnuGroupPageCollapseAll");
            _mnuGroupPageCollapseAll.Click += _mnuCollapseAll_Click;
            // 
            // _mnuGroupPageExpandAll
            // 
            _mnuGroupPageExpandAll.IsClick = false;
            _mnuGroupPageExpandAll.MergeIndex = 3;
            _mnuGroupPageExpandAll.Name = "_mnuGroupPageExpandAll";
            resources.ApplyResources(_mnuGroupPageExpandAll, "_mnuGroupPageExpandAll");
            _mnuGroupPageExpandAll.Click += _mnuExpandAll_Click;
            // 
            // _toolStripSeparator3
            // 
            _toolStripSeparator3.MergeIndex = 2;
            _toolStripSeparator3.Name = "_toolStripSeparator3";
            resources.ApplyResources(_toolStripSeparator3, "_toolStripSeparator3");
            // 
            // _ctxTextBox
            // 
            _ctxTextBox.Items.AddRange(new ToolStripItem[]
                                           {
                                               _mnuAddPicker,
                                               _ctxRemovePicker
                                           });
            _ctxTextBox.Name = "_ctxTextBox";
            resources.ApplyResources(_ctxTextBox, "_ctxTextBox");
            // 
            // _mnuAddPicker
            // 
            _mnuAddPicker.DropDownItems.AddRange(new ToolStripItem[]
                                                     {
                                                         _mnuAddZipCodePicker,
                                                         _mnuAddCityCodePicker
                                                     });
            _mnuAddPicker.IsClick = false;
            _mnuAddPicker.Name = "_mnuAddPicker";
            resources.ApplyResources(_mnuAddPicker, "_mnuAddPicker");
            // 
            // _mnuAddZipCodePicker
            // 
            _mnuAddZipCodePicker.IsClick = false;
            _mnuAddZipCodePicker.Name = "_mnuAddZipCodePicker";
            resources.ApplyResources(_mnuAddZipCodePicker, "_mnuAddZipCodePicker");
            _mnuAddZipCodePicker.Click += _mnuAddZipCodePicker_Click;
            // 
            // _mnuAddCityCodePicker
            // 
            _mnuAddCityCodePicker.IsClick = false;
            _mnuAddCityCodePicker.Name = "_mnuAddCityCodePicker";
            resources.ApplyResources(_mnuAddCityCodePicker, "_mnuAddCityCodePicker");
            _mnuAddCityCodePicker.Click += _mnuAddCityCodePicker_Click;
            // 
            // _ctxRemovePicker
            // 
            resources.ApplyResources(_ctxRemovePicker, "_ctxRemovePicker");
            _ctxRemovePicker.IsClick = false;
            _ctxRemovePicker.Name = "_ctxRemovePicker";
            _ctxRemovePicker.Click += _ctxRemovePicker_Click;
            // 
            // _ctxMultiSelect
            // 
            _ctxMultiSelect.Name = "_ctxMultiSelect";
            resources.ApplyResources(_ctxMultiSelect, "_ctxMultiSelect");
            // 
            // _editRulesContextMenu
            // 
            _editRulesContextMenu.Items.AddRange(new ToolStripItem[]
                                                     {
                                                         _mnuEditRules
                                                     });
            _editRulesContextMenu.Name = "_editRulesContextMenu";
            resources.ApplyResources(_editRulesContextMenu, "_editRulesContextMenu");
            // 
            // _mnuEditRules
            // 
            _mnuEditRules.IsClick = false;
            _mnuEditRules.Name = "_mnuEditRules";
            resources.ApplyResources(_mnuEditRules, "_mnuEditRules");
            // 
            // _ctxCopyScriptId
            // 
            _ctxCopyScriptId.Items.AddRange(new ToolStripItem[]
                                                {
                                                    _mnuCopyScriptId
                                                });
            _ctxCopyScriptId.Name = "_ctxCopyScriptId";
            resources.ApplyResources(_ctxCopyScriptId, "_ctxCopyScriptId");
            // 
            // _mnuCopyScriptId
            // 
            _mnuCopyScriptId.IsClick = false;
            _mnuCopyScriptId.Name = "_mnuCopyScriptId";
            resources.ApplyResources(_mnuCopyScriptId, "_mnuCopyScriptId");
            _mnuCopyScriptId.Click += _mnuCopyScriptId_Click;
            // 
            // _pageContextMenu
            // 
            _pageContextMenu.Name = "_pageContextMenu";
            resources.ApplyResources(_pageContextMenu, "_pageContextMenu");
            // 
            // _tree
            // 
            _tree.AllowDrop = true;
            resources.ApplyResources(_tree, "_tree");
            _tree.HideSelection = false;
            _tree.ImageList = _images;
            _tree.IsLabelEditing = false;
            _tree.ItemHeight = 16;
            _tree.LabelEdit = true;
            _tree.Name = "_tree";
            _tree.SelectionStyle = TreeViewSelectionStyle.Multi;
            _tree.SelectionChanged += _tree_SelectionChanged;
            _tree.ItemDrag += _tree_ItemDrag;
            _tree.ContextMenuChanged += _tree_ContextMenuChanged;
            _tree.DragDrop += _tree_DragDrop;
            _tree.DragEnter += _tree_DragEnter;
            _tree.DragOver += _tree_DragOver;
            _tree.DoubleClick += _tree_DoubleClick;
            _tree.KeyUp += _tree_KeyUp;
            // 
            // _workAnimation1
            // 
            _workAnimation1.BorderColor = SystemColors.ActiveCaption;
            _workAnimation1.DisplayText = "Prokj";
            _workAnimation1.IsTextDisplay = true;
            resources.ApplyResources(_workAnimation1, "_workAnimation1");
            _workAnimation1.Name = "_workAnimation1";
            _workAnimation1.TabStop = false;
            // 
            // InterviewTreeForm
            // 
            resources.ApplyResources(this, "$this");
            AccessibleRole = AccessibleRole.Window;
            Controls.Add(_workAnimation1);
            Controls.Add(_tree);
            Controls.Add(_ocmsMainMenu);
            MainMenuStrip = _ocmsMainMenu;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InterviewTreeForm";
            SizeGripStyle = SizeGripStyle.Show;
            Load += InterviewTreeControl_Load;
            DragDrop += _tree_DragDrop;
            KeyUp += _tree_KeyUp;
            _questionnaireContextMenu.ResumeLayout(false);
            _groupContextMenu.ResumeLayout(false);
            _moveContextMenu.ResumeLayout(false);
            _elementContextMenu.ResumeLayout(false);
            _removeContextMenu.ResumeLayout(false);
            _convertElementMenu.ResumeLayout(false);
            _separatorMenu.ResumeLayout(false);
            _addBelow.ResumeLayout(false);
            _ocmsMainMenu.ResumeLayout(false);
            _ocmsMainMenu.PerformLayout();
            _ctxTextBox.ResumeLayout(false);
            _editRulesContextMenu.ResumeLayout(false);
            _ctxCopyScriptId.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // When disposing, detaches from the selection service and disposes every cached layout
            // and script editor. It then empties the property grid, disposes the questionnaire and
            // removes the four services Init registered.
            if (disposing)
            {
                if (_components != null)
                {
                    while (!_isSaveThenClosed)
                    {
                        System.Threading.Thread.Sleep(4000);
                    }
                    _components.Dispose();
                }

                ITreeSelectionService selectionService = (ITreeSelectionService) _serviceContainer.GetService(typeof (ITreeSelectionService));
                if (selectionService != null)
                    selectionService.SelectionChanged -= SelectionServiceSelectionChanged;

                foreach (Control control in _layoutEditorCache.Values)
                {
                    control.Dispose();
                }

                foreach (Control control in _scriptEditors.Values)
                {
                    control.Dispose();
                }

                IPropertyGridService propertyService = (IPropertyGridService) _serviceContainer.GetService(typeof (IPropertyGridService));
                // An empty set clears the property grid, so it no longer shows nodes of the
                // disposed questionnaire.
                if (propertyService != null)
                    propertyService.SetDisplayedObjects(new ICollection[] {}, null);

                _interview.Dispose();

                _serviceContainer.RemoveService(typeof (ICommandStackService));
                _serviceContainer.RemoveService(typeof (IPropertyGridService));
                _serviceContainer.RemoveService(typeof (ITreeSelectionService));
                _serviceContainer.RemoveService(typeof (IExtenderPropertiesProvider));
            }

            base.Dispose(disposing);
        }

        private void DoSelectionChange()
        {
            // More than one selected node switches the tree to the multi-selection menu, and a
            // single node brings its own menu. With nothing selected, the previous menu stays.
            if (SelectedNodes.Count > 1)
            {
                _tree.ContextMenuStrip = _ctxMultiSelect;
                DoUpdateMenuItems();
            }
            else
            {
                InterviewTreeNode node = SelectedTreenode;
                if (node != null)
                {
                    _tree.ContextMenuStrip = node.ContextMenuStrip;
                    DoUpdateMenuItems();
                }
            }
        }

        private void DoRemove()
        {
            // Each edit helper does nothing while a tree label is being edited, so menu keys do
            // not act on nodes during a rename.
            if (_tree.IsLabelEditing == false && CanRemove() == true)
            {
                _actions.Remove(SelectedNodes);
                DoUpdateMenuItems();
            }
        }

        private void DoCopy()
        {
            if (_tree.IsLabelEditing == false && CanCopy() == true)
            {
                _actions.Copy(SelectedNodes);
            }
        }

        private void DoPaste()
        {
            if (_tree.IsLabelEditing == false && CanPaste() == true)
            {
                _actions.Paste(SelectedNode);
            }
        }

        private void DoConvert(Type type)
        {
            if (_tree.IsLabelEditing == false)
            {
                _actions.Convert(SelectedNodes, type, _defaultLayout);
            }
        }

        private void DoCut()
        {
            if (_tree.IsLabelEditing == false && CanCut() == true)
            {
                _actions.Cut(SelectedNodes);
                DoUpdateMenuItems();
            }
        }

        private void DoMoveUp()
        {
            // The selection is copied before the move and restored afterwards through the
            // selection service.
            if (_tree.IsLabelEditing == false && CanMove() == true)
            {
                INode[] selectedNodes = SelectedNodes.ToArray();
                _actions.MoveUp(SelectedNodes);
                DoSelection(selectedNodes);
            }
        }

        private bool CanMove()
        {
            // Move up and move down share this check.
            return _actions.CanMoveUpDown(SelectedNodes);
        }

        private void DoMoveDown()
        {
            if (_tree.IsLabelEditing == false)
            {
                INode[] selectedNodes = SelectedNodes.ToArray();
                _actions.MoveDown(SelectedNodes);
                DoSelection(selectedNodes);
            }
        }

        private void DoSelection(INode[] selectedNodes)
        {
            // Passes nodes to the selection service. IsSelecting blocks re-entry and tells
            // SelectionServiceSelectionChanged not to copy the same selection back into the tree.
            if (IsSelecting == true)
                return;

            ITreeSelectionService selectionService = (ITreeSelectionService) _serviceContainer.GetService(typeof (ITreeSelectionService));
            if (selectionService != null)
            {
                IsSelecting = true;
                try
                {
                    selectionService.SetSelectedComponents(selectedNodes);
                }
                finally
                {
                    IsSelecting = false;
                }
            }
        }

        private void HandleDragDrop(DragEventArgs e, bool doDrop)
        {
            // Runs for drag enter, drag over and drop; only when doDrop is true is the effect
            // applied. Ctrl over a target that accepts a copy gives Copy, otherwise a target that
            // accepts a cut gives Move. Anything else, including no tree item under the pointer,
            // gives None.
            e.Effect = DragDropEffects.None;
            InterviewTreeNode targetNode = _tree.GetNodeAt(_tree.PointToClient(new Point(e.X, e.Y))) as InterviewTreeNode;
            if (targetNode == null)
                return;

            // Only data stored by an InterviewItemCacheMapper is accepted; other drag data leaves
            // the mapper null and the effect None.
            IClipBoardMapper mapper1 = (IClipBoardMapper) e.Data.GetData(typeof (InterviewItemCacheMapper));

            KeyState keyState = (KeyState) e.KeyState;
            if (mapper1 != null && (keyState & KeyState.CtrlKey) == KeyState.CtrlKey && mapper1.CanCopyOnto(targetNode.Node) == true)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else if (mapper1 != null && mapper1.CanCutOnto(targetNode.Node) == true)
            {
                e.Effect = DragDropEffects.Move;
            }
            if (doDrop == true)
            {
                NodeCollection nodes;
                switch (e.Effect)
                {
                    case DragDropEffects.Move:
                        // StartDragDrop sets _dragSource only in the tree where the drag began,
                        // and DoDragDrop blocks there until the drop, so it is still set here.
                        if (_dragSource != null) // if drag & drop inside the same tree, use move operation instead of cut & paste
                        {
                            if (mapper1 == null)
                                throw new OCException("Mapper is missing.");

                            CopyCutOperation cutOperation;
                            nodes = mapper1.GetData(out cutOperation);
                            // Moved nodes go after the target's existing children. Clearing
                            // _dragSource afterwards keeps StartDragDrop from removing them as
                            // well.
                            _actions.Move(nodes, targetNode.Node, _dragSource, targetNode.Node.Children.Count);
                            _dragSource = null;
                        }
                        else
                        {
                            if (mapper1 == null)
                                throw new OCException("Mapper is missing.");

                            CopyCutOperation cutOperation;
                            nodes = mapper1.GetData(out cutOperation);
                            // Nodes from another editor are cloned before pasting. That editor's
                            // StartDragDrop then removes its originals, because its _dragSource is
                            // still set.
                            nodes = NodeCloner.Clone(nodes);
                            _actions.Paste(targetNode.Node, nodes, CopyCutOperation.Cut);
                        }
                        break;

                    case DragDropEffects.Copy:
                    {
                        if (mapper1 == null)
                            throw new OCException("Mapper is missing.");

                        CopyCutOperation cutOperation;
                        nodes = mapper1.GetData(out cutOperation);
                        nodes = NodeCloner.Clone(nodes);
                        _actions.Paste(targetNode.Node, nodes, CopyCutOperation.Copy);
                        break;
                    }
                    default:
                        throw new NotImplementedException("Unexpected drag drop operation " + e.Effect);
                }
                // The dropped nodes become the selection; SelectNodesInTree throws if any of them
                // has no tree item.
                SelectNodesInTree(nodes);
            }
        }

        private void StartDragDrop(ItemDragEventArgs e)
        {
            // Drags the whole selection if it contains the item, otherwise only the item. Copy and
            // Move are allowed as the clipboard checks permit, and the nodes are stored as a copy
            // operation.
            InterviewTreeNode node = e.Item as InterviewTreeNode;
            if (node != null)
            {
                InterviewItemCacheMapper mapper1 = new InterviewItemCacheMapper();
                DragDropEffects allowedEffects = DragDropEffects.None;
                NodeCollection nodes;
                // item is selectd -> use selected nodess, the rest of code can only handle selected nodes
                if (SelectedNodes.Contains(node.Node) == true)
                    nodes = SelectedNodes;
                else // no selection -> create a new collection with the only node
                    nodes = new NodeCollection(new INode[] {node.Node});

                _dragSource = node.Node.Parent;
                try
                {
                    if (CanCopy(nodes) == true)
                    {
                        allowedEffects |= DragDropEffects.Copy;
                    }

                    if (CanCut(nodes) == true)
                    {
                        allowedEffects |= DragDropEffects.Move;
                    }

                    mapper1.StoreData(nodes, CopyCutOperation.Copy);
                    // DoDragDrop blocks until the drop ends, including a drop onto this tree
                    // handled by HandleDragDrop.
                    DragDropEffects effects = DoDragDrop(mapper1, allowedEffects);
                    switch (effects)
                    {
                        case DragDropEffects.Move:
                            // A Move that left _dragSource set ended in another editor, so the
                            // sources are removed here. A copy leaves them in place.
                            if (_dragSource != null) // not draggedin another tree -> cut
                            {
                                _actions.Remove(nodes);
                            }

                            break;

                        case DragDropEffects.Copy: // don't remove source
                            break;
                    }
                }
                finally
                {
                    _dragSource = null;
                }
            }
        }

        private void DoUpdateMenuItems()
        {
            // Sets the enabled state of the primary node's context menu items and of the matching
            // original items, one assignment for each pair. Items are found by name and their
            // neighbours by offset: Copy and Paste follow Cut, Redo follows Undo, Down follows Up,
            // and remove-picker follows add-picker. Cut and Undo are looked up without a check;
            // every menu in the store has them.
            if (SelectedTreenode == null)
            {
                // Questionnaire has no selected tree node since it is not visible
                return;
            }

            ContextMenuStrip contextMenuStrip = SelectedTreenode.ContextMenuStrip;
            int index = contextMenuStrip.Items.IndexOfKey("_mnuEditCut");
            contextMenuStrip.Items[index].Enabled = _mnuEditCut.Enabled = CanCut();
            contextMenuStrip.Items[index + 1].Enabled = _mnuEditCopy.Enabled = CanCopy();
            contextMenuStrip.Items[index + 2].Enabled = _mnuEditPaste.Enabled = CanPaste();
            int downItemIndex = contextMenuStrip.Items.IndexOfKey("_moveUpMenuItem");
            if (downItemIndex != -1)
            {
                contextMenuStrip.Items[downItemIndex + 1].Enabled = _moveDownMenuItem.Enabled = contextMenuStrip.Items[downItemIndex].Enabled = _moveUpMenuItem.Enabled = CanMove();
            }
            int removeItemIndex = contextMenuStrip.Items.IndexOfKey("_removeMenuItem");
            if (removeItemIndex != -1)
            {
                contextMenuStrip.Items[removeItemIndex].Enabled = _removeMenuItem.Enabled = CanRemove();
            }
            int undoItemIndex = contextMenuStrip.Items.IndexOfKey("_mnuEditUndo");
            contextMenuStrip.Items[undoItemIndex].Enabled = _mnuEditUndo.Enabled = CommandStack.CanUndo;
            contextMenuStrip.Items[undoItemIndex + 1].Enabled = _mnuEditRedo.Enabled = CommandStack.CanRedo;
            int convertItemIndex = contextMenuStrip.Items.IndexOfKey("_mnuConvert");
            if (convertItemIndex != -1)
            {
                contextMenuStrip.Items[convertItemIndex].Enabled = _mnuConvert.Enabled = CanConvert();
            }
            int updateAdvisorIndex = contextMenuStrip.Items.IndexOfKey("_mnuUpdateAdvisor");
            if (updateAdvisorIndex != -1)
            {
                // The update advisor item is enabled only when the host returns an update command
                // for this questionnaire.
                contextMenuStrip.Items[updateAdvisorIndex].Enabled = _mnuUpdateAdvisor.Enabled = CreateIntellixUpdateCommand() != null;
            }

            ITextBoxElement textBoxElement = SelectedNode as ITextBoxElement;
            if (textBoxElement != null)
            {
                int item = contextMenuStrip.Items.IndexOfKey(_mnuAddPicker.Name);
                // A text box with no picker offers Add picker; one that has a picker offers only
                // Remove picker.
                contextMenuStrip.Items[item].Enabled = _mnuAddPicker.Enabled = textBoxElement.Picker == null;
                contextMenuStrip.Items[item + 1].Enabled = _ctxRemovePicker.Enabled = _mnuAddPicker.Enabled == false;
            }

            IPage freeLayoutPage = SelectedNode as IPage;
            if (freeLayoutPage != null)
            {
                int convertPageIndex = contextMenuStrip.Items.IndexOfKey(_mnuConvertPage.Name);
                // Converting a page is offered only for a free-layout page.
                contextMenuStrip.Items[convertPageIndex].Enabled = _mnuConvertPage.Enabled = freeLayoutPage.IsFreeLayout;
            }

            // For the questionnaire, Convert interview is enabled as soon as a free-layout page is
            // found, and the method returns there.
            if (SelectedNode is IQuestionnaire)
            {
                int item = contextMenuStrip.Items.IndexOfKey(_mnuConvertInterview.Name);
                foreach (IPage child in _interview.Children)
                {
                    if (child.IsFreeLayout == true)
                    {
                        contextMenuStrip.Items[item].Enabled = _mnuConvertInterview.Enabled = true;
                        return;
                    }
                    contextMenuStrip.Items[item].Enabled = _mnuConvertInterview.Enabled = false;
                }

                int subitem = contextMenuStrip.Items.IndexOfKey(_mnuConvertPage.Name);
                if (convertItemIndex != -1)
                {
                    contextMenuStrip.Items[subitem].Enabled = _mnuConvertInterview.Enabled = false;
                }
            }
        }

        private bool CanConvert()
        {
            // True only when every selected node is an element; an empty selection also gives
            // true.
            foreach (INode node in SelectedNodes)
            {
                if ((node as IElement) == null)
                return false;
            }

            return true;
        }

        private bool CanPaste()
        {
            // Paste needs exactly one selected node that the clipboard mapper accepts as a target.
            if (SelectedNodes.Count > 1)
                return false;

            IClipBoardMapper mapper = ClipBoardMapperFactory.Instance.GetClipBoardMapper(typeof (INode));
            return SelectedNode != null && mapper.CanCopyOnto(SelectedNode);
        }

        private bool CanCopy()
        {
            // The instance overloads check the current selection. The static ones take any set, as
            // StartDragDrop needs for the dragged nodes.
            return CanCopy(SelectedNodes);
        }

        private static bool CanCopy(NodeCollection nodes)
        {
            IClipBoardMapper mapper = ClipBoardMapperFactory.Instance.GetClipBoardMapper(typeof (INode));
            return mapper.CanCopy(nodes);
        }

        private bool CanCut()
        {
            return CanCut(SelectedNodes);
        }

        private static bool CanCut(NodeCollection nodes)
        {
            // A cut needs a non-empty set that the mapper can copy, and the first node's parent
            // must allow removing the whole set. A node without a parent cannot be cut.
            if (nodes.Count != 0)
            {
                INode node = nodes[0];
                IClipBoardMapper mapper = ClipBoardMapperFactory.Instance.GetClipBoardMapper(typeof (INode));

                return mapper.CanCopy(nodes) && node.Parent != null && node.Parent.CanRemove(nodes);
            }
            return false;
        }

        private bool CanRemove()
        {
            return CanRemove(SelectedNodes);
        }

        private bool CanRemove(NodeCollection nodes)
        {
            return _actions.CanRemove(nodes);
        }

        private void TreeGotFocus(object sender, EventArgs e)
        {
            // Focusing the tree passes its selection to the selection service again, so other
            // views follow this editor.
            OnContextChanged(SelectedNodes);
        }

        private void _mnuAddZipCodePicker_Click(object sender, EventArgs e)
        {
            // The picker is set through SetValueCommand on the command stack, so it can be undone.
            // The two picker items swap their enabled state at once.
            ITextBoxElement textBoxElement = SelectedNode as ITextBoxElement;
            if (textBoxElement != null)
            {
                ICommand command = new SetValueCommand(textBoxElement, new ZipCodePicker(), "Picker");
                CommandStack.Execute(command);
                _mnuAddPicker.Enabled = false;
                _ctxRemovePicker.Enabled = true;
            }
        }

        private void _ctxRemovePicker_Click(object sender, EventArgs e)
        {
            ITextBoxElement textBoxElement = SelectedNode as ITextBoxElement;
            if (textBoxElement != null)
            {
                ICommand command = new SetValueCommand(textBoxElement, null, "Picker");
                CommandStack.Execute(command);
                _mnuAddPicker.Enabled = true;
                _ctxRemovePicker.Enabled = false;
            }
        }

        private void _mnuAddCityCodePicker_Click(object sender, EventArgs e)
        {
            ITextBoxElement textBoxElement = SelectedNode as ITextBoxElement;
            if (textBoxElement != null)
            {
                ICommand command = new SetValueCommand(textBoxElement, new CityCodePicker(), "Picker");
                CommandStack.Execute(command);
                _mnuAddPicker.Enabled = false;
                _ctxRemovePicker.Enabled = true;
            }
        }

        private void _tree_SelectionChanged(object sender, EventArgs e)
        {
            // The context menu is switched first, then the selection goes to the selection
            // service.
            DoSelectionChange();
            OnContextChanged(SelectedNodes);
        }

        private List<MultipleItemContainer<string, ToolStripItem[]>> GetMenuItemsToTransfer()
        {
            // Builds fresh clones each call: Save and Save As with a separator at merge index 5
            // under the File text, and Undo and Redo with a separator under the Edit text. Init
            // calls it once for the selection service, and DoEditLayout calls it on each
            // properties request.
            List<MultipleItemContainer<string, ToolStripItem[]>> menuItemsToTransfer = new List<MultipleItemContainer<string, ToolStripItem[]>>();
            ToolStripSeparator toolStripSeparator = new ToolStripSeparator
                                                        {
                                                            MergeAction = MergeAction.Insert,
                                                            MergeIndex = 5
                                                        };
            ToolStripItem[] items = new ToolStripItem[]
                                        {
                                            _mnuSave.CloneMenuStrip(),
                                            _mnuSaveAs.CloneMenuStrip(),
                                            toolStripSeparator
                                        };
            MultipleItemContainer<string, ToolStripItem[]> menu = new MultipleItemContainer<string, ToolStripItem[]>(_mnuFile.Text, items);
            menuItemsToTransfer.Add(menu);
            ToolStripItem[] editItems = new ToolStripItem[]
                                            {
                                                _mnuEditUndo.CloneMenuStrip(),
                                                _mnuEditRedo.CloneMenuStrip(),
                                                new ToolStripSeparator()
                                            };
            MultipleItemContainer<string, ToolStripItem[]> editMenu = new MultipleItemContainer<string, ToolStripItem[]>(_mnuEdit.Text, editItems);
            menuItemsToTransfer.Add(editMenu);
            return menuItemsToTransfer;
        }

        private void OnContextChanged(NodeCollection nodes)
        {
            // Nothing is passed while the plugin has no instance.
            if (InterviewEditorPlugin.Instance != null)
            {
                DoSelection(nodes.ToArray()); // we need only select otherwise the normal focus can't be set
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // A running save blocks closing. With unsaved changes the user chooses: No closes
            // without saving, and Cancel keeps the form open. Yes starts the background save,
            // cancels this close and sets _isSaveThenClosed, so that SetSaveMenuItemEnable closes
            // the form when the save ends.
            if (_isStillSaving)
            {
                e.Cancel = true;
                return;
            }
            if (_interview != null && DirtyState == true)
            {
                string messageToConfirm = string.Format(ResourceFacade.Instance.GetText("DialogTexts", "saveInterviewOnClosePrompt"), _interview.Id);
                string messageTitle = string.Format(ResourceFacade.Instance.GetText("DialogTexts", "saveInterviewOnClosePromptTitle"), _interview.Id);
                DialogResult saveResult = MessageBox.Show(this, messageToConfirm, messageTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                switch (saveResult)
                {
                    case DialogResult.No:
                        break;

                    case DialogResult.Yes:
                        if (!e.Cancel)
                        {
                            try
                            {
                                OnSave();
                                _isSaveThenClosed = true; 
                            }
                            catch (OcmsFriendlyException ocmsFriendlyException)
                            {
                                // A save that fails with a friendly message keeps the form open
                                // and leaves _isSaveThenClosed unset.
                                ocmsFriendlyException.Show(InterviewEditorPlugin.Instance.GetMainFormHandle(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                e.Cancel = true;
                            }
                            e.Cancel = true;
                        }
                        base.OnClosing(e);
                        break;


                    case DialogResult.Cancel:
                        e.Cancel = true;
                        return;
                }
            }

            // This editor's controls are taken out of the shared layout and script windows.
            if (ShowLayoutEditorCommand.Instance.Window != null)
            {
                foreach (Control control in _layoutEditorCache.Values)
                {
                    ShowLayoutEditorCommand.Instance.Window.RemoveControl(control);
                }
            }

            if (ShowScriptEditorCommand.Instance.Window != null)
            {
                foreach (Control control in _scriptEditors.Values)
                {
                    ShowScriptEditorCommand.Instance.Window.RemoveControl(control);
                }
            }

            base.OnClosing(e);
         }

        protected override void OnClosed(EventArgs e)
        {
            // Activated and Deactivate go away with the form, but the MDI parent and the
            // application outlive it, so those two handlers are removed here.
            MdiParent.MdiChildActivate -= EnableMenus;
            Application.Idle -= EnableMenus;
            base.OnClosed(e);
            DoUpdateTaskList();
        }

        protected override void OnLoad(EventArgs e)
        {
            // MdiParent must be set by load time, because these subscriptions and EnableMenus use
            // it.
            base.OnLoad(e);
            Activated += EnableMenus;
            Deactivate += EnableMenus;
            MdiParent.MdiChildActivate += EnableMenus;
            Application.Idle += EnableMenus;
            DoUpdateTaskList();
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            base.OnHelpRequested(hevent);
            // Help opens at the selected tree item's topic, or at the help file's start when
            // nothing is selected. Nothing happens without HelpNamespace.
            if (!hevent.Handled && HelpNamespace != null)
            {
                if (SelectedTreenode != null)
                {
                    Help.ShowHelp(this, HelpNamespace, HelpNavigator.Topic, SelectedTreenode.HelpID);
                }
                else
                {
                    Help.ShowHelp(this, HelpNamespace, HelpNavigator.Topic);
                }
            }
        }

        private void InterviewNodeSelected(object sender, NodeEventArgs e)
        {
            // Carried out through SelectedNode, which ignores nodes that have no tree item.
            SelectedNode = e.Node;
        }

        private void SelectionServiceSelectionChanged(object sender, EventArgs e)
        {
            // Unless the change came from this editor, the service's selection is copied into the
            // tree. Nodes of other questionnaires are skipped, and layout elements stand for their
            // base elements. For a single selected node whose page has a script editor, that
            // editor is brought forward, and the tree gets focus back if it had it.
            ITreeSelectionService selectionService = (ITreeSelectionService) sender;
            if (IsSelecting == false)
            {
                NodeCollection nodes = new NodeCollection();
                foreach (object component in selectionService.GetSelectedComponents())
                {
                    INode node1 = component as INode;
                    if (node1 != null)
                    {
                        if (node1.FindRoot() == Interview)
                            nodes.Add(node1);
                    }
                    else
                    {
                        ILayoutElementCore layoutElement = component as ILayoutElementCore;
                        if (layoutElement != null)
                        {
                            nodes.Add(layoutElement.BaseElement);
                        }
                    }
                }
                SelectNodesInTree(nodes);
            }
            if (selectionService.SelectionCount == 1)
            {
                INode node = selectionService.PrimarySelection as INode;
                if (node != null)
                {
                    IPage page = node.FindContainingPage();
                    if (page != null && _scriptEditors.ContainsKey(page))
                    {
                        Control control = _scriptEditors[page];
                        bool treeViewHaveFocus = _tree.Focused;
                        ShowScriptEditorCommand.Instance.Window.Select(control);
                        if (treeViewHaveFocus == true && !Focused)
                            _tree.Focus();
                    }
                }
            }
        }

        private void SelectNodesInTree(NodeCollection nodeCollection)
        {
            // IsSelecting is held during the loop, so the tree's own SelectionChanged does not
            // send each partial selection to the selection service. The first node passes false as
            // the second argument and later ones pass true; each node is scrolled into view.
            IsSelecting = true;
            try
            {
                for (int i = 0; i < nodeCollection.Count; i++)
                {
                    INode node = nodeCollection[i];
                    TreeNode treeNode = _treeViewBuilder.FindNode(node);
                    if (treeNode == null)
                        throw new ApplicationException("treeNode cannot be null");
                    _tree.SelectNode(treeNode, !(i == 0), false);
                    treeNode.EnsureVisible();
                }
            }
            finally
            {
                IsSelecting = false;
            }
        }

        private void _mnuEdit_Popup(object sender, EventArgs e)
        {
            // Runs as the Edit menu opens, so its items match the current selection.
            ReConstructEditMenu();
            DoUpdateMenuItems();
        }

        private void ReConstructEditMenu()
        {
            // Every add and move item of the Edit menu is disabled first, then enabled by the kind
            // of node selected. The questionnaire gets Add page, and a page or group gets Add and
            // the move items. Any other node gets Add below and the move items. The search is
            // deep, and the first match is taken.
            ToolStripItem[] identifyItem = _mnuEdit.DropDownItems.Find(_addPageMenuItem.Name, true);
            identifyItem[0].Enabled = false;
            ToolStripItem[] groupItem = _mnuEdit.DropDownItems.Find(_groupAddMenuItem.Name, true);
            groupItem[0].Enabled = false;
            ToolStripItem[] terminalItem = _mnuEdit.DropDownItems.Find(_mnuAddBelow.Name, true);
            terminalItem[0].Enabled = false;
            ToolStripItem[] upItem = _mnuEdit.DropDownItems.Find(_moveUpMenuItem.Name, true);
            upItem[0].Enabled = false;
            ToolStripItem[] downItem = _mnuEdit.DropDownItems.Find(_moveDownMenuItem.Name, true);
            downItem[0].Enabled = false;
            if (SelectedNode == null)
                return;
            if (SelectedNode is IQuestionnaire)
            {
                identifyItem[0].Enabled = true;
                return;
            }
            if (SelectedNode is IPage || SelectedNode is IGroup)
            {
                downItem[0].Enabled = upItem[0].Enabled = groupItem[0].Enabled = true;
                return;
            }
            downItem[0].Enabled = upItem[0].Enabled = terminalItem[0].Enabled = true;
        }

        private void _tree_DoubleClick(object sender, EventArgs e)
        {
            // A double-click opens the layout or the properties, as DoEditLayout decides.
            DoEditLayout();
        }

        private void OnPageAdded(object sender, NodeEventArgs args)
        {
            // Pages added later get their layout editors through the same path as those present at
            // Init.
            IPage page = (IPage) args.Node;

            OnPageAdded(page);
        }

        private void OnPageAdded(IPage page)
        {
            // Creates a page's layout editor once. It is a graphical editor while converting a
            // page that is not free-layout, and a text layout control otherwise. The status bar's
            // progress is then filled to its maximum: with maximum 100 and current value 40, it
            // adds 60.
            if (_layoutEditorCache.ContainsKey(page) == false)
            {
                if (_isConverting == true && page.IsFreeLayout == false)
                {
                    _layoutEditorCache[page] = new GraphicalLayoutEditor(page, typeof (PageLayoutElement), _defaultLayout, this);
                }
                else
                {
                    _layoutEditorCache[page] = new TextLayoutControl(page);
                }
            }

            int max = StatusBarFacade.Instance.Maximum - StatusBarFacade.Instance.CurrentProgressValue;
            StatusBarFacade.Instance.IncrementProgressBar(max);
        }

        private void OnPageDeleted(object sender, NodeEventArgs args)
        {
            // The page's layout control leaves the layout window but stays cached. Its script
            // editor, if any, is removed from the script window, dropped and disposed. The cache
            // lookup throws for a node that never got a layout editor.
            Control control = _layoutEditorCache[args.Node];
            if (ShowLayoutEditorCommand.Instance.Window != null)
            {
                ShowLayoutEditorCommand.Instance.Window.RemoveControl(control);
            }

            IPage page = args.Node as IPage;
            if (page != null && _scriptEditors.ContainsKey(page) == true && _scriptEditors.ContainsKey(page) && ShowScriptEditorCommand.Instance.Window != null)
            {
                Control scriptControl = _scriptEditors[page];
                ShowScriptEditorCommand.Instance.Window.RemoveControl(scriptControl);
                _scriptEditors.Remove(page);
                scriptControl.Dispose();
            }
        }


        #region Menu section

        private void _mnuGenerateFormData_Click(object sender, EventArgs e)
        {
            // Form data is generated against the server from GetServerInfo; when no server is
            // chosen, nothing happens.
            var server = GetServerInfo(Interview);
            if (server != null)
            {
                DoGenerateFormData(server);

                MessageBox.Show(this, Resources.FormDataGenerationSuccededText, Resources.FormDataGenerationSuccededTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void _editProperties_Click(object sender, EventArgs e)
        {
            // The properties view is opened through the command stack, like the other view
            // commands here.
            _commandStack.Execute(new ShowPropertiesViewCommand(_serviceContainer));
        }

        private void _mnuPreview_Click(object sender, EventArgs e)
        {
            // Preview needs a server; GetServerInfo may ask for one first, and cancelling ends the
            // preview.
            var server = GetServerInfo(Interview);
            if (server != null)
            {
                QuestionnairePreviewFacade.ShowPreview(_interview, this, server, null);
            }
        }

        private void DoGenerateFormData(IContentEnvironment<IContentItem> contentEnvironment)
        {
            // Uses the questionnaire's FormDataTargetNamespace on the server. If the server does
            // not know it, the property is set to "tmp" and the server's default namespace is
            // used. Each generated definition is imported into the content environment, and
            // friendly failures are shown as warnings.
            var questionnaire = this.Interview;
            string formId = questionnaire.FormId.ToString();

            try
            {
                var namespaceProvider = NamespaceProviderFactory.Instance.Get(contentEnvironment);
                var ns = namespaceProvider.GetNamespace(questionnaire.FormDataTargetNamespace);
                if (ns == null)
                {
                    questionnaire.FormDataTargetNamespace = "tmp";
                    ns = namespaceProvider.GetDefaultNamespace();
                }
                var formDataDefinitions = Generator.Generate(new Dictionary<IQuestionnaire, string> {{questionnaire, ns.NamespaceURI}}, ns, new FormdataGeneratorConfig(), formId, questionnaire.Text, null, false,
                                                   FormdataTypes.All, true, null, "DefaultXsltReceiptStylesheet.xslt");

                foreach (var definition in formDataDefinitions)
                {
                    contentEnvironment.Import(definition, null);
                }
            }
            catch (OcmsFriendlyException ex)
            {
                ex.Show(this, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private bool DoRunHuba(OcRuntimeContentEnvironment contentEnvironment, Credentials credentials, out string projectName)
        {
            // Publishes through the command stack. It returns true with the generated project name
            // on success, or false with null.
            PublishCommand command = new PublishCommand(Interview, SettingsFacade.Instance.TemplateLocation, this, contentEnvironment);
            _commandStack.Execute(command);

            if (command.Succeded)
            {
                projectName = command.GeneratedProjectName;
                return true;
            }
            projectName = null;
            return false;
        }

        private void _mnuBuildWorkflow_Click(object sender, EventArgs e)
        {
            // Building the workflow publishes the questionnaire and reports the generated
            // project's name.
            var server = GetServerInfo(Interview);
            if (server != null)
            {
                string projectName;
                if (DoRunHuba(server, null, out projectName))
                {
                    MessageBox.Show(this, string.Format(Resources.WorkflowGenerationSuccededText, projectName), string.Format(Resources.WorkflowGenerationSuccededTitle, projectName), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private OcRuntimeContentEnvironment GetServerInfo(IRootnode rootnode)
        {
            // Returns the questionnaire's own runtime content environment when it has one.
            // Otherwise it asks for a server and credentials, remembers them on the root node and
            // connects. Cancel gives null; a failed connection shows its message and asks again,
            // until the user connects or cancels.
            var contentEnvironment = rootnode.GetContentEnvironment() as OcRuntimeContentEnvironment;
            if (contentEnvironment == null)
            {
                // just to transfer the username from the Questionnaire dialog to the upload dialog
                IConfigurationService configurationService = (IConfigurationService) OcmsFrameworkFacade.Instance.GetService(typeof (IConfigurationService));
                IConfigurationSection section = configurationService.GetConfigurationSection("ResourceDialogs", false);
                using (ServerUserNamePasswordDialog dlg = new ServerUserNamePasswordDialog(section))
                {
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                        return null;
                    rootnode.LastUsedServer = dlg.ServerName;
                    rootnode.LastCredentials = dlg.Credentials;
                    try
                    {
                        contentEnvironment = (OcRuntimeContentEnvironment) ContentEnvironmentFactory.Instance.Create(dlg.ServerName, new Credentials(dlg.UserName, dlg.Password, dlg.Domain, dlg.UseWindowsAuthentication, dlg.UseCurrentWindowsUser));
                    }
                    catch (OcmsFriendlyException ex)
                    {
                        ex.Show(null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return GetServerInfo(rootnode);
                    }
                }
            }

            return contentEnvironment;
        }

        private static void SetUserSetting(IConfigurationSection resourceDialogsConfigurationSection)
        {
            // The section object is built only for what its constructor does and is not kept.
            new RecentUsedResourceConfigurationSection(resourceDialogsConfigurationSection);
        }

        private void _mnuPublishAndRun_Click(object sender, EventArgs e)
        {
            // Imports the questionnaire itself, generates form data and publishes. On success it
            // runs the project at the server's preview address.
            var contentEnvironment = GetServerInfo(Interview);
            if (contentEnvironment != null)
            {
                contentEnvironment.Import(this.Interview, null);

                DoGenerateFormData(contentEnvironment);

                string projectName;
                if (DoRunHuba(contentEnvironment, null, out projectName))
                {
                    RunProjectCommand runProject = new RunProjectCommand(RunProjectCommand.CreateUrl(contentEnvironment.PreviewUrl, projectName));
                    _commandStack.Execute(runProject);
                }
            }
        }

        private void _mnuPublish_Click(object sender, EventArgs e)
        {
            // Publish generates form data before publishing, but does not import the questionnaire
            // or run the project.
            var contentEnvironment = GetServerInfo(Interview);
            if (contentEnvironment != null)
            {
                DoGenerateFormData(contentEnvironment);
                string projectName;
                if (DoRunHuba(contentEnvironment, null, out projectName))
                {
                    MessageBox.Show(this, string.Format(Resources.PublishSuccededText, projectName), string.Format(Resources.PublishSuccededTitle, projectName), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void _mnuCopyScriptId_Click(object sender, EventArgs e)
        {
            // Copies the node's script id as plain text; nodes that do not implement
            // IElementOptionParent are ignored.
            IElementOptionParent node = SelectedNode as IElementOptionParent;
            if (node != null)
            {
                Clipboard.SetDataObject(new DataObject(DataFormats.Text, node.GetScriptId()));
            }
        }

        private void _mnuCollapseAll_Click(object sender, EventArgs e)
        {
            // Collapse closes only the selected item, while Expand all opens every level below it.
            if (SelectedTreenode != null)
                SelectedTreenode.Collapse();
        }

        private void _mnuExpandAll_Click(object sender, EventArgs e)
        {
            if (SelectedTreenode != null)
                SelectedTreenode.ExpandAll();
        }

        private void _mnuUpdateAdvisor_Click(object sender, EventArgs e)
        {
            // The command is created afresh on each click.
            ICommand command = CreateIntellixUpdateCommand();
            if (command != null)
                _commandStack.Execute(command);
        }

        private ICommand CreateIntellixUpdateCommand()
        {
            // Created by type name through the host. A null result leaves the item disabled in
            // DoUpdateMenuItems and makes the click do nothing.
            return (ICommand) InterviewEditorPlugin.HostApp.CreateObject("Zenleza.OC.OCMS.Intellix.UpdateExistingIntellixAdvisor", _interview);
        }

        private void _mnuConvertPage_Click(object sender, EventArgs eve)
        {
            ConvertPageToCurrentLayout();
        }

        private void _mnuConvertInterview_Click(object sender, EventArgs eve)
        {
            ConvertAllPagesToCurrentLayout();
        }

        private void ConvertPageToCurrentLayout()
        {
            // Only a free-layout page is converted, as a command on the stack that receives the
            // layout editor cache.
            IPage page = SelectedNode as IPage;
            if (page != null)
            {
                if (page.IsFreeLayout == true)
                {
                    ICommand command = new ConvertPageLayoutQuestionnaireCommand(page, _layoutEditorCache, _defaultLayout, this);
                    CommandStack.Execute(command);
                }
            }
        }

        private void ConvertAllPagesToCurrentLayout()
        {
            // Converts all pages in one command on the stack, again with the layout editor cache.
            ICommand command = new ConvertAllPageLayoutQuestionnaireCommand(_interview, _layoutEditorCache, _defaultLayout, this);
            CommandStack.Execute(command);
        }

        #endregion

        private void _tree_KeyUp(object sender, KeyEventArgs e)
        {
            // The Apps key opens the selected item's context menu just inside its left edge, at
            // mid-height. Bounds at X 20, Y 40 with height 16 give the point 21, 48.
            Keys value = e.KeyCode;
            switch (value)
            {
 
                case Keys.Apps:
                    {                        
                        InterviewTreeNode targetNode = _tree.SelectedNode as InterviewTreeNode;
                        if (targetNode!=null && targetNode.ContextMenu!=null)
                        {
                            var treeNodeLocation = targetNode.Bounds;                                                        
                            var position = new Point(treeNodeLocation.X + 1, targetNode.Bounds.Y + targetNode.Bounds.Size.Height / 2);
                            targetNode.ContextMenu.Show(_tree, position);
                        }
                        break;
                    }
            }
        }

        private void _addPageMenuItem_Click(object sender, EventArgs e)
        {
            // The new page is created for, and added to, the selected node through Actions.
            Actions.Add(Actions.CreatePage(SelectedNode, _defaultLayout), SelectedNode, true);
        }

        private void _undoMenuItem_Click(object sender, EventArgs e)
        {
            // Undo and Redo refresh the menu items themselves, in addition to the stack's
            // StateChanged.
            _commandStack.Undo();
            DoUpdateMenuItems();
        }

        private void _redoMenuItem_Click(object sender, EventArgs e)
        {
            _commandStack.Redo();
            DoUpdateMenuItems();
        }

        private void _removeMenuItem_Click(object sender, EventArgs e)
        {
            DoRemove();
        }

        private void _moveUpMenuItem_Click(object sender, EventArgs e)
        {
            DoMoveUp();
        }

        private void _moveDownMenuItem_Click(object sender, EventArgs e)
        {
            DoMoveDown();
        }

        private void _tree_ContextMenuChanged(object sender, EventArgs e)
        {
            OnContextMenuChanged(e);
        }

        private void mnuSave_Click(object sender, EventArgs e)
        {
            OnSave();
        }

        private void OnSave()
        {
            // Both save items check on click, so their check marks are cleared first. The layout
            // text is then checked and written back, the spinner is shown and the background save
            // starts, passing the questionnaire's IsNew.
            this._mnuSave.Checked = _mnuSaveAs.Checked = false;

            if (CheckValidateXml())
            {
                SetDisplayStatus();
                
                var command = new BackgroundWorkerQuestionnaireSaveCommand(this, _interview, _resourceDialogsConfigurationSection, _interview.IsNew);
                command.Execute();
            }
        }

        private bool CheckValidateXml()
        {
            // Validation is skipped while converting, but text layouts are still written back.
            // Pages may then use graphical editors, which write no BuildTable text.
            if(this._isConverting)
            {
                foreach (IPage page in _interview.Children)
                {
                    TextLayoutControl convertTextControl = _layoutEditorCache[page] as TextLayoutControl;
                    if (convertTextControl != null)
                        page.BuildTable = convertTextControl.GetBuildTableText();
                }
                return true;
            }

            //Xml validation not required for GraphicalLayout 
            foreach (IPage page in _interview.Children)
            {
                TextLayoutControl textControl = _layoutEditorCache[page] as TextLayoutControl;
                if (textControl != null)
                {
                    try
                    {
                        XmlDocument xmldoc = new XmlDocument();
                        string layoutSource = textControl.GetBuildTableText();
                        xmldoc.LoadXml("<root>" + layoutSource + "</root>");
                        page.BuildTable = layoutSource; 
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message); 
                        return false;
                    }
                }
            }

            return true; 
        }

        private void mnuSaveAs_Click(object sender, EventArgs e)
        {
            // Save As differs from Save only in passing true as the command's last argument.
            this._mnuSave.Checked = _mnuSaveAs.Checked = false;

            if (CheckValidateXml())
            {
                this.SetDisplayStatus();
                
                var command = new BackgroundWorkerQuestionnaireSaveCommand(this, _interview, _resourceDialogsConfigurationSection, true);
                command.Execute();
            }
        }

        private void InterviewTextChanged(object sender, EventArgs e)
        {
            // Renames and saves both rebuild the title, including the dirty suffix.
            UpdateFormTitle();
        }

        private void InterviewTreeControl_Load(object sender, EventArgs e)
        {
            // Shrinking the tree and restoring its size raises two resizes once the form loads, so
            // the tree lays itself out again at its real size.
            Size origSize = _tree.Size;
            _tree.Size = new Size(1, 1);
            _tree.Size = origSize;
        }

        private void InterviewCommited(object sender, EventArgs e)
        {
            UpdateFormTitle();
        }

        private void mnuEditLayout_Click(object sender, EventArgs e)
        {
            DoEditLayout();
        }

        private void DoEditLayout()
        {
            // A page opens its cached layout editor in the shared layout window, added there on
            // first use. Any other node opens the properties view, which gets the File and Edit
            // items.
            if (SelectedNode is IPage)
            {
                ShowLayoutEditorCommand.Instance.Execute();
                ILayoutableContainer container = SelectedNode as ILayoutableContainer;
                Control control = _layoutEditorCache[container];
                if (!ShowLayoutEditorCommand.Instance.Window.ContainsControl(control))
                {
                    ShowLayoutEditorCommand.Instance.Window.AddControl(control);
                }
                ShowLayoutEditorCommand.Instance.Window.Focus(control);
            }
            else
            {
                CommandStack.Execute(new ShowPropertiesViewCommand(_serviceContainer, GetMenuItemsToTransfer()));
            }
        }

        private void mnuEditScript_Click(object sender, EventArgs e)
        {
            // The script window is shown for every node, but only a page gets an editor. It is
            // reused from the cache, or created and added to the window once.
            ShowScriptEditorCommand.Instance.Execute();
            IPage page = SelectedNode as IPage;
            if (page != null)
            {
                Control control;
                if (_scriptEditors.ContainsKey(page))
                {
                    control = _scriptEditors[page];
                }
                else
                {
                    control = new ScriptEditorControl(page, this);
                    _scriptEditors[page] = control;
                    ShowScriptEditorCommand.Instance.Window.AddControl(control);
                }

                ShowScriptEditorCommand.Instance.Window.Focus(control);
            }
        }

        private void AddElementBelow(object sender, EventArgs e)
        {
            // The clicked item gives the node type through _menuMap. The new node is created for
            // the selected node and added below it.
            IInterviewNodeTypeSpecifier specifier = _menuMap[sender];

            INode element = specifier.CreateInstance(SelectedNode, _defaultLayout);
            Actions.AddBelow(element, SelectedNode);
        }

        private void _mnuAddBelowGroup(object sender, EventArgs e)
        {
            // The new group goes into the selected node's parent right after it: a node at index 2
            // gets the group at index 3.
            Actions.Add(Actions.CreateGroup(SelectedNode.Parent as ILayoutableContainer, _defaultLayout), SelectedNode.Parent, SelectedNode.Parent.Children.IndexOf(SelectedNode) + 1, true);
        }

        private void ConvertElement(object sender, EventArgs e)
        {
            // Converts every selected node to the clicked item's node type, using the default
            // layout.
            IInterviewNodeTypeSpecifier specifier = _menuMap[sender];

            DoConvert(specifier.Type);
        }

        private void _tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            StartDragDrop(e);
        }

        private void _tree_DragEnter(object sender, DragEventArgs e)
        {
            // Enter and over only set the effect; the drop also applies it.
            HandleDragDrop(e, false);
        }

        private void _tree_DragOver(object sender, DragEventArgs e)
        {
            HandleDragDrop(e, false);
        }

        private void _tree_DragDrop(object sender, DragEventArgs e)
        {
            HandleDragDrop(e, true);
        }

        private void AddElement(object sender, EventArgs e)
        {
            // Mono offers a shortcut key to every menu item in turn, not first to the tree's context
            // menu, so the page menu's Add item takes it whatever is selected. As the menus offer it,
            // an element gets the new one below it (its own menu's Add below has the same key), and
            // only a page or a group takes one in.
            if (SelectedNode is IElement)
            {
                AddElementBelow(sender, e);
                return;
            }
            if (!(SelectedNode is IPage || SelectedNode is IGroup))
            {
                return;
            }

            IInterviewNodeTypeSpecifier specifier = _menuMap[sender];

            INode element = specifier.CreateInstance(SelectedNode, _defaultLayout);
            Actions.Add(element, SelectedNode, true);
        }

        private void _addGroupMenuItem_Click(object sender, EventArgs e)
        {
            // The group is created for, and added into, the selected node.
            Actions.Add(Actions.CreateGroup(SelectedNode as ILayoutableContainer, _defaultLayout), SelectedNode, true);
        }

        private void _addOptionMenuItem_Click(object sender, EventArgs e)
        {
            Actions.Add(Actions.CreateOption(SelectedNode, _defaultLayout), SelectedNode, true);
        }

        private void _elementAddMenuItem_Popup(object sender, EventArgs e)
        {
            // Enabled only if the selected node accepts options; a node must be selected.
            _addOptionMenuItem.Enabled = SelectedNode.CanAdd(typeof (IOption));
        }

        private void _cutMenuItem_Click(object sender, EventArgs e)
        {
            DoCut();
        }

        private void _copyMenuItem_Click(object sender, EventArgs e)
        {
            DoCopy();
        }

        private void _pasteMenuItem_Click(object sender, EventArgs e)
        {
            DoPaste();
        }

        /// <summary>
        /// Show spinner with the designated message
        /// </summary>
        public void SetDisplayStatus()
        {
            // The framework's properties are cleared before the spinner shows the questionnaire
            // id.
            OcmsFrameworkFacade.Instance.ClearProperties();

            _workAnimation1.SetDisplayText(_interview.Id);
            _workAnimation1.SetControlTextWidthHeight();

            // The spinner is centred, then raised by half the caption and border height. A form of
            // 800 by 600 with a 200 by 100 spinner, border 4 and caption 22 gives x 300 and y 300
            // - 50 - 13 = 237.
            int xPosition = this.Width / 2 - _workAnimation1.Width / 2;
            int heightScroll = SystemInformation.FrameBorderSize.Height + SystemInformation.CaptionHeight;
            int yPosition = this.Height / 2 - _workAnimation1.Height / 2 - heightScroll / 2;
            Point point = new Point(xPosition, yPosition);

            _workAnimation1.Location = point;
            _workAnimation1.BringToFront();
            _workAnimation1.Visible = true;
        }

        internal void SetDirtyState(bool dirtyState)
        {
            // Lets other classes change the flag through SetState.
            this.DirtyState = dirtyState;
        }

        internal void SetSaveMenuItemEnable(bool isTrue)
        {
            // False disables the close button and both save items and blocks closing. True hides
            // the spinner, enables the tree and closes the form if a close was waiting for the
            // save.
            this.CloseButton = _mnuSave.Enabled = _mnuSaveAs.Enabled = isTrue;
            _isStillSaving = !isTrue; 
            _mnuSave.IsClick = _mnuSaveAs.IsClick = false;

            if (isTrue)
            {
                _workAnimation1.Visible = false;
                _tree.Enabled = true;

                if (_isSaveThenClosed)
                {
                    this.Close();
                }
            }
        }

        #region Nested type: InterviewNodeTypeSpecifierCompare

        /// <summary>
        /// Orders node types by MergeIndex, with -1 after all others and equal indexes ordered by
        /// name: indexes 2, -1, 1 sort as 1, 2, -1.
        /// </summary>
        private class InterviewNodeTypeSpecifierCompare : IComparer<IInterviewNodeTypeSpecifier>
        {
            #region IComparer<IInterviewNodeTypeSpecifier> Members

            public int Compare(IInterviewNodeTypeSpecifier x, IInterviewNodeTypeSpecifier y)
            {
                if (x.MergeIndex == y.MergeIndex)
                {
                    return String.Compare(x.Name, y.Name);
                }
                if (x.MergeIndex == -1)
                    return 1;
                if (y.MergeIndex == -1)
                    return -1;
                return x.MergeIndex - y.MergeIndex;
            }

            #endregion
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Used with Invoke, so that SetState and SetTextTitle run on the UI thread.
        /// </summary>
        private delegate void SetStateCallback(bool isDirty);

        private delegate void SetTextDelegate(string textTotSet, bool isAppended);

        #endregion
    }
}
