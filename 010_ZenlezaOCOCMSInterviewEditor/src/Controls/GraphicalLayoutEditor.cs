/*
 * Hosts a Windows Forms design surface that edits the layout of one interview page and ties
 * designer activity back to the page's model. The constructor checks its arguments, subscribes to
 * page renames and moves, and builds a service container rooted at the page's root node;
 * InitializeEditor then creates the surface, registers the editor services, creates the page
 * layout element, and either loads the layout through LayoutLoader or moves the page's existing
 * child controls onto the new element. After loading, component add and remove events link new
 * layout elements to model nodes, designer selection is mirrored to the tree selection service,
 * and the context menu runs delete, undo and redo through the shared CommandStack. A keyboard
 * message filter is registered for the whole application and is removed in Dispose along with the
 * page event handlers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ICommand = Zenleza.OC.Design.Common.LegacyFramework.ICommand;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.LayoutElements;
using Zenleza.OC.OCMS.InterviewEditor.Commands;
using Zenleza.OC.OCMS.InterviewEditor.LayoutEditor;
using Zenleza.OC.OCMS.InterviewEditor.Services;
using Zenleza.OC.Design.Interview.Presentation;
using Zenleza.OC.OCMS.Plugins;

namespace Zenleza.OC.OCMS.InterviewEditor.Controls
{
    ///<summary>
    /// Control which is responsible for creating a graphical layout editor for a specific page.
    ///</summary>
    public class GraphicalLayoutEditor : UserControl, IHasSourceForm
    {
        private System.ComponentModel.Container components;
        /// <summary>
        /// Parent provider of the DesignSurface, so services the surface does not hold are looked
        /// up here; InitializeEditor does not add ICommandStackService, so its lookup depends on
        /// this parent.
        /// </summary>
        private readonly ServiceContainer _serviceContainer;
        private IActionService _actions = null;

        /// <summary>
        /// Set in InitializeEditor; until then GetService returns null.
        /// </summary>
        private IDesignerHost _host = null;
        /// <summary>
        /// Registered on the host as IUndoService; control_ParentChanged inserts add commands at
        /// the front of its TransactionItems.
        /// </summary>
        private UndoService _undoService = null;

        /// <summary>
        /// The page from the model which is represented by this editor.
        /// </summary>
        private readonly IPage _page;

        /// <summary>
        /// Its SelectionChanged is forwarded to the tree selection service.
        /// </summary>
        private ISelectionService _layoutSelectionService;
        private ContextMenuStrip _editMenu;
        private CloneableToolStripMenuItem menuItem1;
        /// <summary>
        /// Component type created as the root page element; it is cast to PageLayoutElement, so it
        /// must be that type or derive from it.
        /// </summary>
        private readonly Type _serviceType;

        /// <summary>
        /// The <see cref="CommandStack"/> used for holding a call stack of <see cref="ICommand"/>.
        /// </summary>
        private CommandStack _commandStack;

        private CloneableToolStripMenuItem _mnuDelete;
        private CloneableToolStripMenuItem _mnuUndo;
        private CloneableToolStripMenuItem _mnuRedo;
        private ToolStripSeparator menuItem3;
        private ToolStripSeparator menuItem4;
        private CloneableToolStripMenuItem _mnuCut;
        private CloneableToolStripMenuItem _mnuCopy;
        private CloneableToolStripMenuItem _mnuPaste;

        /// <summary>
        /// An aggregate reference, which provides access to panel areas on the <see cref="DocumentControl"/>, which appears 
        /// as a full-screen layout form. 
        /// </summary>
        private ScrollableControl _layoutFrame;

        /// <summary>
        /// Added to the application-wide filter list in InitializeEditor; Dispose removes it,
        /// otherwise it would keep receiving messages after the editor is gone.
        /// </summary>
        private KeyboardMessageFilter _keyboardMessageFilter;

        /// <summary>
        /// The number of pages, which are contained by the interview.
        /// </summary>
        private readonly int _noOfPages;

        /// <summary>
        /// The app.config store.
        /// </summary>
        private readonly DefaultLayoutStore _defaultLayout;

        /// <summary>
        /// Stored before the argument checks and never checked itself, so it may be null.
        /// </summary>
        private readonly Form _sourceForm;

        /// <summary>
        /// Default constructor. Initializes the <see cref="GraphicalLayoutEditor"/>
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="serfaceType">The type of related serface type.</param>
        /// <param name="defaultLayout">The app.config store.</param>
        public GraphicalLayoutEditor(IPage page, Type serfaceType, DefaultLayoutStore defaultLayout, Form sourceForm)
        {
            _sourceForm = sourceForm;

            if (page == null)
                throw new ArgumentNullException("page");

            if (serfaceType == null)
                throw new ArgumentNullException("serfaceType");

            if (defaultLayout == null)
                throw new ArgumentNullException("defaultLayout");

            _page = page;

            // Used as the divisor for the progress increment and passed to LayoutLoader; a count
            // of zero makes the progress division throw DivideByZeroException.
            _noOfPages = page.Parent.Children.Count;

            // Builds the context menu before the designer host exists.
            InitializeComponent();

            // called when page name / description changes
            _page.DescriptionChanged += OnItemMovedOrRenamed;
            // Both handlers are detached again in Dispose.
            _page.TextChanged += OnItemMovedOrRenamed;
            _page.ParentChanged += _page_ParentChanged;

            this._defaultLayout = defaultLayout;

            // The parent provider is the model's root, so root-level services are visible to the
            // designer.
            this._serviceContainer = new ServiceContainer(_page.FindRoot());

            this._serviceType = serfaceType;

            // update the status bar progress wheel
            StatusBarFacade.Instance.IncrementProgressBar(100 / _noOfPages);

            // The progress call above adds 100 / page count with integer division, e.g. 3 pages
            // add 33 each, reaching 99 in total. InitializeEditor needs _serviceType and
            // _defaultLayout, so both are assigned before it.
            this.InitializeEditor();

            // Runs after the editor is built so the title is set once up front; later renames call
            // it again.
            this._UpdateText();
        }

        public Form SourceForm
        {
            get { return _sourceForm; }
        }

        private void OnItemMovedOrRenamed(object sender, EventArgs e)
        {
            this._UpdateText();
        }

        /// <summary>
        /// Builds a backslash-separated path of ancestor names, preferring Description over Text.
        /// Example: page Description "Intro", parent with only Text "Section A", root Description
        /// "Survey" gives "Intro", then "Section A\Intro", then "Survey\Section A\Intro". A node
        /// with neither name still adds its separator.
        /// </summary>
        private void _UpdateText()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            if (!string.IsNullOrEmpty(_page.Description))
                builder.Append(_page.Description);
            else if (!string.IsNullOrEmpty(_page.Text))
                builder.Append(_page.Text);

            // Walks up to and including the root, prepending a separator and then the name at each
            // level.
            for (INode node = _page.Parent; node != null; node = node.Parent)
            {
                builder.Insert(0, "\\");
                if (!string.IsNullOrEmpty(node.Description))
                    builder.Insert(0, node.Description);
                else if (!string.IsNullOrEmpty(node.Text))
                    builder.Insert(0, node.Text);
            }

            this.Text = builder.ToString();
        }

        private void InitializeEditor()
        {
            var ds = new DesignSurface(_serviceContainer);

            _host = (IDesignerHost)ds.GetService(typeof(IDesignerHost));
            // The undo service starts listening only near the end of this method, after the layout
            // has been loaded.
            _undoService = new UndoService(_host);

            // Mono's designer host gives a control the site name as its text when it is added;
            // the element keeps the text it shows.
            IComponentChangeService textService = (IComponentChangeService)_host.GetService(typeof(IComponentChangeService));
            // Carries a control's text from its ComponentAdding event to its ComponentAdded event;
            // it is null for anything that is not both a layout element and a control, so their
            // text is left as the host sets it.
            string addedText = null;
            textService.ComponentAdding += delegate(object sender, ComponentEventArgs e)
                {
                    addedText = e.Component is ILayoutElement && e.Component is Control ? ((Control)e.Component).Text : null;
                };
            textService.ComponentAdded += delegate(object sender, ComponentEventArgs e)
                {
                    if (addedText != null && e.Component is Control)
                    {
                        ((Control)e.Component).Text = addedText;
                    }
                };

            // These services are added before any component is created on the host.
            this._host.AddService(typeof(System.Drawing.Design.IToolboxService), new ToolBoxService(_host));
            this._host.AddService(typeof(INameCreationService), new NameCreationService(_host));
            this._host.AddService(typeof(Zenleza.OC.OCMS.InterviewEditor.Services.IUndoService), _undoService);
            this._host.AddService(typeof(IMenuCommandService), new MenuCommandService(_host));
            // Options are set before the service is added; it is added even if setting them
            // failed.
            DesignerOptionService optSvc = new WindowsFormsDesignerOptionService();

            // Mono's option service lists no options (NotImplementedException); its designer then
            // keeps its own grid settings.
            try
            {
                optSvc.Options.Properties.Find("UseSmartTags", true).SetValue(optSvc, false);
                optSvc.Options.Properties.Find("ShowGrid", true).SetValue(optSvc, true);
                optSvc.Options.Properties.Find("UseSnapLines", true).SetValue(optSvc, false);
                optSvc.Options.Properties.Find("GridSize", true).SetValue(optSvc, new Size(_page.GridSizeX, _page.GridSizeY));
            }
            catch (NotImplementedException)
            {
            }
            this._host.AddService(typeof(DesignerOptionService), optSvc);

            // this.GetService forwards to _host, so this lookup only works after _host is assigned
            // above.
            var commandStack = (ICommandStackService)this.GetService(typeof(ICommandStackService));
            if (commandStack == null)
            {
                throw new NoNullAllowedException("Missing CommandStack");
            }
            _commandStack = commandStack.CommandStack;

            // Used later by changeService_ComponentAdded and control_ParentChanged to create and
            // add model nodes.
            _actions = new Actions(_host);

            _host.AddService(typeof(IActionService), _actions);

            //is page already initailized
            PageLayoutElement parentWinElement = (PageLayoutElement)_page.CoreLayoutElement;

            //add page layout element to current page for loading all other items on it
            var pageElement = (PageLayoutElement)this._host.CreateComponent(_serviceType, null);
            // parentWinElement was read before this component was created and initialized, so it
            // refers to the element the page already had.
            pageElement.Initialize(_page);

            var documentDesigner = (DocumentDesigner)this._host.GetDesigner(_host.RootComponent);

            // Sizes the design area by grid rows: with GridSizeY 8 and last row 60 the height is 8
            // * (40 + 60) = 800 pixels. It is computed again after loading, when rows may have
            // changed.
            documentDesigner.Control.Height = _page.GridSizeY * (40 + _page.CoreLayoutElement.GetLayoutPositioner().GetLastRow());

            ds.BeginLoad(typeof(UserControl));

            Control view = (Control)ds.View;
            view.Dock = DockStyle.Fill;

            // The scrollable region is read from a non-public field of the design view through
            // reflection; the mouse-wheel handler needs it. A design view without that field
            // (Mono's) scrolls itself, so the view is taken instead.
            var fInfo = view.GetType().GetField(
                "designerRegion",
                BindingFlags.Instance | BindingFlags.NonPublic);

            _layoutFrame = fInfo != null ? (ScrollableControl)fInfo.GetValue(view) : (ScrollableControl)view;

            Controls.Add(view);

            // A page not yet loaded is read by LayoutLoader; otherwise the controls and elements
            // from the earlier editor are reused.
            if (!_page.HasLoaded)
            {
                LayoutLoader.BeginLoad(_host, _noOfPages, _defaultLayout);
            }
            else
            {
                //transfer all child controls and show them
                while (parentWinElement.HasChildren)
                {
                    // Always takes index 0 because each removal shrinks the collection; the loop
                    // ends when the old element has no children. Each control is sited in the host
                    // container before it is parented under the new page element, then its
                    // descendants are sited.
                    Control control = parentWinElement.Controls[0];
                    parentWinElement.Controls.Remove(control);
                    this._host.Container.Add(control);
                    pageElement.Controls.Add(control);
                    _AddUnsitedChildren(this._host.Container, control);
                }

                //add all other layout elements to the container
                foreach (ILayoutable dInterviewItem in _page.Children)
                {
                    // Controls were already moved above; only non-visual layout elements still
                    // need adding to the container.
                    if (dInterviewItem.CoreLayoutElement != null)
                    {
                        if (!(dInterviewItem.CoreLayoutElement is Control))
                            this._host.Container.Add(dInterviewItem.CoreLayoutElement);
                    }
                }
            }

            // Recomputed with the row count after loading.
            documentDesigner.Control.Height = _page.GridSizeY * (40 + _page.CoreLayoutElement.GetLayoutPositioner().GetLastRow());

            _layoutSelectionService = (ISelectionService)this._host.GetService(typeof(ISelectionService));
            _layoutSelectionService.SelectionChanged += layoutSelectionService_SelectionChanged;

            // When the page flushes its cache, the layout is written back through
            // LayoutLoader.Flush.
            this._page.FlushCache += _layoutableContainer_Saving;

            view.MouseWheel += designView_MouseWheel;

            _keyboardMessageFilter = new KeyboardMessageFilter(_host, this);
            System.Windows.Forms.Application.AddMessageFilter(_keyboardMessageFilter);

            ((Zenleza.OC.OCMS.InterviewEditor.Services.IUndoService)_undoService).StartListening();

            // listen for events
            IComponentChangeService service = (IComponentChangeService)_host.GetService(typeof(IComponentChangeService));

            // The handlers below are attached only after the load steps above have run.
            System.Diagnostics.Trace.Assert(service != null);

            if (service != null)
            {
                service.ComponentAdded += changeService_ComponentAdded;
                service.ComponentRemoved += changeService_ComponentRemoved;
            }

            this._host.Activate();
        }
        /// <summary>
        /// Detaches the ID handler that changeService_ComponentAdded attaches for variable
        /// elements.
        /// </summary>
        private void changeService_ComponentRemoved(object sender, ComponentEventArgs e)
        {
            // Listen to changes to variables if there is a layout for it.
            VariableLayoutElement eVarLayoutElement = e.Component as VariableLayoutElement;

            if (eVarLayoutElement != null)
                ((INode)(eVarLayoutElement.BaseElement)).IDChanged -= new EventHandler(BaseElement_TextChanged);
        }

        /// <summary>
        /// Casts every added component to ILayoutElement, so a component of any other type throws
        /// here.
        /// </summary>
        private void changeService_ComponentAdded(object sender, ComponentEventArgs e)
        {
            // Initialize columns, layout
            ILayoutElement eLayoutElement = (ILayoutElement)e.Component;

            // A core element with no model node gets one by creating a temporary element of the
            // same type name through the actions service, taking its node, removing the temporary
            // element and initializing the added component with that node.
            if (eLayoutElement.BaseElement == null && eLayoutElement is ILayoutElementCore)
            {
                ILayoutElement eTempLayoutElement = _actions.Create(eLayoutElement.GetType().Name, _page.CoreLayoutElement, _defaultLayout);
                Trace.Assert(eTempLayoutElement != null, "Could not create element.");
                if (eTempLayoutElement != null)
                {
                    ILayoutable baseElement = eTempLayoutElement.BaseElement;
                    eTempLayoutElement.Remove();
                    eLayoutElement.Initialize(baseElement);
                }

                Control c = eLayoutElement as Control;
                if (c != null)
                {
                    if (eTempLayoutElement != null)
                    {
                        // Copies the temporary element's size and location onto the new control.
                        c.Size = ((Control)eTempLayoutElement).Size;
                        c.Location = ((Control)eTempLayoutElement).Location;
                    }

                    // Controls join the model only once they get a parent, in
                    // control_ParentChanged.
                    c.ParentChanged += control_ParentChanged;
                }
                else
                {
                    // Non-visual elements have no parent to wait for, so they are added to the
                    // page at once.
                    _actions.Add(eLayoutElement.BaseElement, _page, true);
                }
            }

            // Listen to changes to variables if there is a layout for it.
            VariableLayoutElement eVarLayoutElement = e.Component as VariableLayoutElement;

            // BaseElement is cast to VariableElement, so a variable layout element must have a
            // variable as its node.
            if (eVarLayoutElement != null)
            {
                // Renaming the component's site after the variable's Id makes the designer name
                // match the variable.
                eVarLayoutElement.Site.Name = eVarLayoutElement.BaseElement.Id;
                ((VariableElement)eVarLayoutElement.BaseElement).IDChanged += new EventHandler(BaseElement_TextChanged);
            }
        }

        /// <summary>
        /// Handles the variable's IDChanged event: the site is renamed to the new Id and the editor
        /// title is rebuilt.
        /// </summary>
        private void BaseElement_TextChanged(object sender, EventArgs e)
        {
            VariableElement varElement = (VariableElement)sender;

            // When a variable's ID changes, the layout element's site is renamed so its designer
            // name follows it.
            ((IComponent)varElement.CoreLayoutElement).Site.Name = varElement.Id;
            _UpdateText();
        }

        /// <summary>
        /// Handles only the first parent change: the handler is removed at once, so later moves do
        /// not add the node again, and a null parent ends it without adding anything.
        /// </summary>
        private void control_ParentChanged(object sender, System.EventArgs e)
        {
            Control c = (Control)sender;
            ILayoutElement eLayoutElement = (ILayoutElement)sender;
            ILayoutContainer parent = (ILayoutContainer)c.Parent;
            c.ParentChanged -= control_ParentChanged;

            if (parent != null)
            {
                // Inside a designer transaction the add is queued in the undo transaction at the
                // child count of the parent's node, which puts the new node at the end; outside
                // one it is added straight away.
                if (_host.InTransaction && _undoService.TransactionItems != null)
                {
                    //  Force AddCommand to be the 1st executed in the transaction, otherwise resizing 
                    //  command may also be included in the transaction, but would be executed 1st, before the AddCommand executes, and hence not be able to resize anything
                    _undoService.TransactionItems.Insert(0, new AddItemsCommand(eLayoutElement.BaseElement, parent.BaseElement, parent.BaseElement.Children.Count, true));
                    ControlMetaData.SetData(c, "status", 1);
                }
                else
                {
                    _actions.Add(eLayoutElement.BaseElement, parent.BaseElement, true);
                }
            }
        }


        /// <summary>
        /// Recursivly adds all child controls to the container.
        /// </summary>
        /// <remarks>
        /// This is required incase a control is in an UnsitedState when the layout is being loaded, 
        /// which is required because we want to load the control before the sited events are raised,
        /// which is because we need to have loaded the layout information before sited.
        /// <para/>
        /// This can happen in practice because user controls are loaded in the UnsitedState, where
        /// as other controls are loaded and sited in one step - we data throttled the loading process
        /// (with doevents).
        /// </remarks>
        private static void _AddUnsitedChildren(IContainer container, Control control)
        {
            if (control.HasChildren)
            {
                // Each child is removed, sited and re-added, which moves it to the end, so
                // SetChildIndex puts it back. Example: children A, B, C at index 1 become A, C, B
                // after the re-add and A, B, C after SetChildIndex.
                for (int ii = 0; ii < control.Controls.Count; ii++)
                {
                    Control childControl = control.Controls[ii];

                    //  Add this control to the container.
                    control.Controls.Remove(childControl);
                    container.Add(childControl);
                    control.Controls.Add(childControl);
                    control.Controls.SetChildIndex(childControl, ii);
                    _AddUnsitedChildren(container, childControl);
                }
            }
        }

        /// <summary>
        /// Forwards every lookup to the designer host, so it returns null until InitializeEditor
        /// has created the host.
        /// </summary>
        protected override object GetService(Type service)
        {
            if (_host != null)
                return _host.GetService(service);

            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_page != null)
                {
                    _page.DescriptionChanged -= OnItemMovedOrRenamed;
                    _page.TextChanged -= OnItemMovedOrRenamed;
                    _page.ParentChanged -= _page_ParentChanged;
                    _page.FlushCache -= _layoutableContainer_Saving;
                }

                // Takes the application-wide keyboard filter out so it no longer acts on this
                // editor's host.
                System.Windows.Forms.Application.RemoveMessageFilter(_keyboardMessageFilter);

                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Menu MergeIndex values 0 to 8 match each item's position in _editMenu, and the items use
        /// MergeAction.Replace.
        /// </summary>
        private void InitializeComponent()
        {
            this._editMenu = new System.Windows.Forms.ContextMenuStrip();
            this._mnuDelete = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            this._mnuUndo = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            this.menuItem1 = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            this._mnuRedo = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            this.menuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this._mnuCut = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            this._mnuCopy = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            this._mnuPaste = new Zenleza.OC.Design.Common.Controls.CloneableToolStripMenuItem();
            // 
            // _editMenu
            // 
            this._editMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mnuDelete,
            this.menuItem3,
            this._mnuUndo,
            this.menuItem1,
            this._mnuRedo,
            this.menuItem4,
            this._mnuCut,
            this._mnuCopy,
            this._mnuPaste});
            this._editMenu.Opening += new System.ComponentModel.CancelEventHandler(this._editMenu_Popup);
            // 
            // _mnuDelete
            // 
            this._mnuDelete.MergeIndex = 0;
            this._mnuDelete.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this._mnuDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this._mnuDelete.Text = "&Delete";
            this._mnuDelete.Click += new System.EventHandler(this._deleteMenu_Click);
            // 
            // _mnuUndo
            // 
            this._mnuUndo.MergeIndex = 2;
            this._mnuUndo.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this._mnuUndo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this._mnuUndo.Text = "&Undo";
            this._mnuUndo.Click += new System.EventHandler(this._undoMenu_Click);
            // 
            // _mnuRedo
            // 
            this._mnuRedo.MergeIndex = 4;
            this._mnuRedo.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this._mnuRedo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this._mnuRedo.Text = "&Redo";
            this._mnuRedo.Click += new System.EventHandler(this._mnuRedo_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.MergeIndex = 1;
            // 
            // menuItem4
            // 
            this.menuItem4.MergeIndex = 5;
            // 
            // _mnuCut
            // 
            this._mnuCut.MergeIndex = 6;
            this._mnuCut.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this._mnuCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this._mnuCut.Text = "Cu&t";
            this._mnuCut.Click += new System.EventHandler(this._mnuCut_Click);
            // 
            // _mnuCopy
            // 
            this._mnuCopy.MergeIndex = 7;
            this._mnuCopy.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this._mnuCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this._mnuCopy.Text = "&StoreData";
            this._mnuCopy.Click += new System.EventHandler(this._mnuCopy_Click);
            // 
            // _mnuPaste
            // 
            this._mnuPaste.MergeIndex = 8;
            this._mnuPaste.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this._mnuPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this._mnuPaste.Text = "&Paste";
            this._mnuPaste.Click += new System.EventHandler(this._mnuPaste_Click);
            // 
            // GraphicalLayoutEditor
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ContextMenuStrip = this._editMenu;
            this.Name = "GraphicalLayoutEditor";
            this.Size = new System.Drawing.Size(656, 624);

        }

        private void layoutSelectionService_SelectionChanged(object sender, System.EventArgs e)
        {
            ArrayList layoutSelection = new ArrayList();
            // The foreach casts each selected component to ILayoutElement, so any other selected
            // type throws.
            foreach (ILayoutElement layoutElement in _layoutSelectionService.GetSelectedComponents())
            {
                layoutSelection.Add(layoutElement);
            }

            // The tree selection service is optional; without it the selection is not mirrored.
            ITreeSelectionService iTreeSelectionService = (ITreeSelectionService)_host.GetService(typeof(ITreeSelectionService));
            if (iTreeSelectionService != null)
            {
                iTreeSelectionService.SetSelectedComponents(layoutSelection);
            }
        }

        private void _deleteMenu_Click(object sender, System.EventArgs e)
        {
            // The whole selection is removed by one command, so a single undo restores it.
            var selection = this._layoutSelectionService.GetSelectedComponents();
            this._commandStack.Execute(new RemoveComponentsCommand(selection));
        }
        private void _undoMenu_Click(object sender, System.EventArgs e)
        {
            _commandStack.Undo();
        }
        /// <summary>
        /// Raised by the page's FlushCache event.
        /// </summary>
        private void _layoutableContainer_Saving(object sender, EventArgs e)
        {
            LayoutLoader.Flush(_page.CoreLayoutElement);
        }
        /// <summary>
        /// Runs each time the menu opens, so undo and redo follow the command stack's state at that
        /// moment; cut, copy and paste are disabled every time.
        /// </summary>
        private void _editMenu_Popup(object sender, EventArgs e)
        {
            this._mnuUndo.Enabled = _commandStack.CanUndo;
            this._mnuRedo.Enabled = _commandStack.CanRedo;
            this._mnuCopy.Enabled = false;
            this._mnuCut.Enabled = false;
            this._mnuPaste.Enabled = false;
        }
        private void _mnuRedo_Click(object sender, EventArgs e)
        {
            _commandStack.Redo();
        }
        private void _mnuCut_Click(object sender, EventArgs e)
        {
        }
        private void _mnuCopy_Click(object sender, EventArgs e)
        {
        }
        private void _mnuPaste_Click(object sender, EventArgs e)
        {
        }

        private void designView_MouseWheel(object sender, MouseEventArgs e)
        {
            // AutoScrollPosition reads back negative but is set with positive values, hence
            // Math.Abs. Example: scrolled to 300 it reads -300; a wheel-up Delta of 120 sets 300 -
            // 120 = 180, and Delta -120 sets 420.
            this._layoutFrame.AutoScrollPosition = new System.Drawing.Point(_layoutFrame.AutoScrollPosition.X,
                Math.Abs(_layoutFrame.AutoScrollPosition.Y) - e.Delta);
        }

        /// <summary>
        /// A page moved under another parent gets a new path, so the title is rebuilt.
        /// </summary>
        private void _page_ParentChanged(object sender, NodeEventArgs args)
        {
            OnItemMovedOrRenamed(sender, args);
        }
    }
}
