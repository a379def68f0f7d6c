using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.OCMS.Plugins.Dialogs;
using Zenleza.OC.OCMS.Plugins.RecentInformation;

namespace Zenleza.OC.OCMS
{
    /// <summary>
    /// The designer's host: owns the main window and its menus, shows the forms the plug-ins
    /// open, keeps the recent list and routes type editors and creators to the plug-ins.
    /// </summary>
    public class OcmsApplication : AbstractApplication
    {
        private readonly OcmsMainForm _mainForm;
        private readonly Dictionary<string, IEditorPlugin> _fileTypeEditors =
            new Dictionary<string, IEditorPlugin>(StringComparer.OrdinalIgnoreCase);
        private readonly ICommand _showPropertiesCommand;
        private ToolStripMenuItem _fileNewMenuItem;
        private ToolStripMenuItem _fileOpenMenuItem;
        private ToolStripMenuItem _recentMenuItem;

        /// <summary>
        /// Creates the main window and its menus; the host becomes the one the framework facade
        /// serves.
        /// </summary>
        public OcmsApplication()
            : this(new OcmsMainForm())
        {
        }

        private OcmsApplication(OcmsMainForm mainForm)
            : base(mainForm.MainMenuStrip)
        {
            _mainForm = mainForm;
            OcmsFrameworkFacade.Instance._ocmsApplication = this;
            _showPropertiesCommand = new ShowPropertiesViewCommand(OcmsFrameworkFacade.Instance);

            _forms.CollectionChanged += FormsCollectionChanged;
            _mainForm.Shown += MainFormShown;
            _mainForm.FormClosing += MainFormClosing;
            _mainForm.FormClosed += MainFormClosed;

            CreateMenus();
        }

        #region Main window

        /// <summary>
        /// The command bar area of the main window.
        /// </summary>
        public CommandBarManager ToolBarManager
        {
            get { return _mainForm.ToolBarManager; }
        }

        /// <summary>
        /// The legacy status bar of the main window; its first panel holds the status text.
        /// </summary>
        public StatusBar OcmsStatusBar
        {
            get { return _mainForm.StatusBar; }
        }

        public string StatusBarText
        {
            get { return _mainForm.StatusBar.Panels[0].Text; }
            set { _mainForm.StatusBar.Panels[0].Text = value; }
        }

        public Form GetMainForm()
        {
            return _mainForm;
        }

        /// <summary>
        /// The File > New menu, to which each editor plug-in adds its item.
        /// </summary>
        public ToolStripMenuItem GetFileNewMenuItem()
        {
            return _fileNewMenuItem;
        }

        /// <summary>
        /// The File > Open menu, to which each editor plug-in adds its item.
        /// </summary>
        public ToolStripMenuItem GetFileOpenMenuItem()
        {
            return _fileOpenMenuItem;
        }

        /// <summary>
        /// Shows the status in a dialog; OK and Cancel close it with that result.
        /// </summary>
        public static DialogResult DisplayStatusInfo(StatusInfo status, string message, string title)
        {
            using (StatusInfoDialog dialog = new StatusInfoDialog(status, message, title))
            {
                return dialog.ShowDialog(OcmsFrameworkFacade.Instance.MainForm);
            }
        }

        public override void SetCursor(Cursor currentCursor)
        {
            _mainForm.Cursor = currentCursor;
            OnCursorChanged(currentCursor);
        }

        /// <summary>
        /// Editors open as MDI children of the main window; the tool windows of the show-window
        /// commands float above it.
        /// </summary>
        private void FormsCollectionChanged(object sender, FormCollectionChangedEventargs e)
        {
            if (!e.IsAdded)
            {
                return;
            }

            if (e.Creator is ShowWindowCommandBase)
            {
                e.Form.Owner = _mainForm;
            }
            else
            {
                e.Form.MdiParent = _mainForm;
            }

            e.Form.Show();
        }

        private void MainFormShown(object sender, EventArgs e)
        {
            IConfigurationService configurationService =
                (IConfigurationService)OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService));

            if (configurationService.PropertyWindow.OpenOnStart)
            {
                _showPropertiesCommand.Execute();
            }
        }

        /// <summary>
        /// The shutdown is announced while the tool windows are still open, unless an editor
        /// cancelled the closing.
        /// </summary>
        private void MainFormClosing(object sender, FormClosingEventArgs e)
        {
            if (!e.Cancel)
            {
                OcmsFrameworkFacade.Instance.OnApplicationShutdown(EventArgs.Empty);
            }
        }

        private void MainFormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (IPlugin plugIn in GetLoadedPlugIns())
            {
                plugIn.OnBeginUnload();
            }

            foreach (IPlugin plugIn in GetLoadedPlugIns())
            {
                plugIn.OnCompleteUnload();
            }
        }

        private void CreateMenus()
        {
            ToolStripMenuItem fileMenu = AddMenuItem(null, "File", "&File", Keys.None, null, null, 0, null);
            _fileNewMenuItem = AddMenuItem(fileMenu, "New", "&New", Keys.None, null, null, 0, null);
            _fileOpenMenuItem = AddMenuItem(fileMenu, "Open", "&Open", Keys.None, null, null, 1, null);
            AddMenuItemSeperator(fileMenu, 2);
            _recentMenuItem = AddMenuItem(fileMenu, "Recent", "&Recent", Keys.None, null, null, 3, null);
            AddMenuItemSeperator(fileMenu, 4);
            ToolStripMenuItem exitItem = AddMenuItem(fileMenu, "Exit", "E&xit", Keys.None, null, null, 5, null);
            exitItem.Click += delegate { _mainForm.Close(); };

            AddMenuItem(null, "Edit", "&Edit", Keys.None, null, null, 10, null);

            ToolStripMenuItem viewMenu = AddMenuItem(null, "ViewMenu", "&View", Keys.None, null, null, 20, null);
            AddMenuItem(viewMenu, "mnuShowProperties", "&Properties", Keys.F4, _showPropertiesCommand, null, 0, null);
            AddMenuItem(viewMenu, "mnuShowNotes", "&Notes", Keys.None,
                        new ShowNotesViewCommand(OcmsFrameworkFacade.Instance), null, 10, null);

            ToolStripMenuItem toolsMenu = AddMenuItem(null, "Tools", "&Tools", Keys.None, null, null, 30, null);
            ToolStripMenuItem optionsItem = AddMenuItem(toolsMenu, "mnuOptions", "&Options...", Keys.None, null, null, 0, null);
            optionsItem.Click += delegate { ShowOptions(); };

            ToolStripMenuItem windowMenu = AddMenuItem(null, "Window", "&Window", Keys.None, null, null, 40, null);
            _mainMenu.MdiWindowListItem = windowMenu;
            ToolStripMenuItem cascadeItem = AddMenuItem(windowMenu, "mnuCascade", "&Cascade", Keys.None, null, null, 0, null);
            cascadeItem.Click += delegate { _mainForm.LayoutMdi(MdiLayout.Cascade); };
            ToolStripMenuItem tileItem = AddMenuItem(windowMenu, "mnuTile", "&Tile", Keys.None, null, null, 1, null);
            tileItem.Click += delegate { _mainForm.LayoutMdi(MdiLayout.TileVertical); };

            AddMenuItem(null, "Help", "&Help", Keys.None, null, null, 50, null);
        }

        private void ShowOptions()
        {
            using (Options options = new Options())
            {
                options.ShowDialog(_mainForm);
            }
        }

        #endregion

        #region Plug-ins

        /// <summary>
        /// Loads the plug-ins the adapter lists, gives each editor plug-in its recent menu and
        /// tells every loaded plug-in that loading is complete. A PluginException (some
        /// plug-ins failed) is thrown on after the others are set up.
        /// </summary>
        public void LoadPlugIns(IPluginAdapter plugInAdapter)
        {
            try
            {
                PlugInFacade.Instance.LoadPlugIns(this, plugInAdapter);
            }
            finally
            {
                RecentInfoContainer.KeepStoredLists();

                foreach (IPlugin plugIn in GetLoadedPlugIns())
                {
                    IEditorPlugin editor = plugIn as IEditorPlugin;

                    if (editor != null)
                    {
                        ToolStripMenuItem recentMenu = new ToolStripMenuItem(editor.FriendlyName);
                        _recentMenuItem.DropDownItems.Add(recentMenu);
                        editor.ResentMenu = recentMenu;
                        FillRecentMenu(editor, GetAssemblyName(editor));
                    }
                }

                foreach (IPlugin plugIn in GetLoadedPlugIns())
                {
                    plugIn.OnCompleteLoad();
                }
            }
        }

        public void RegisterEditorForFileType(string extension, IEditorPlugin editor)
        {
            _fileTypeEditors[extension.TrimStart('.')] = editor;
        }

        /// <summary>
        /// Opens a file in the editor plug-in registered for its extension.
        /// </summary>
        public void OpenFile(string fileName)
        {
            IEditorPlugin editor;

            if (!_fileTypeEditors.TryGetValue(Path.GetExtension(fileName).TrimStart('.'), out editor))
            {
                ShowPlugInError("No editor is registered for the file " + fileName + ".", "Open file", null);
                return;
            }

            Control control = editor.CreateEditor(fileName, new CommandStack());

            if (control != null)
            {
                Form form = control as Form ?? new PlaceHolderForm(control);
                _forms.Add(form, editor);
            }
        }

        /// <summary>
        /// The first editor that a plug-in registered for the object's type (or a base type or
        /// interface of it) creates.
        /// </summary>
        public override Control GetDefaultEditor(object obj, CommandStack commandStack)
        {
            foreach (IEditorPlugin editor in GetTypeEditors(obj))
            {
                Control control = editor.CreateEditor(obj, commandStack);

                if (control != null)
                {
                    return control;
                }
            }

            return null;
        }

        public override Control[] GetEditors(object obj, CommandStack commandStack)
        {
            List<Control> controls = new List<Control>();

            foreach (IEditorPlugin editor in GetTypeEditors(obj))
            {
                Control control = editor.CreateEditor(obj, commandStack);

                if (control != null)
                {
                    controls.Add(control);
                }
            }

            return controls.ToArray();
        }

        /// <summary>
        /// The first object that a plug-in registered as creator of the type returns, or null.
        /// </summary>
        public override object CreateObject(string typeName, object identifier)
        {
            foreach (ICreatorPlugIn creator in PlugInFacade.Instance.GetTypeCreators(typeName))
            {
                object created = creator.CreateObject(typeName, identifier);

                if (created != null)
                {
                    return created;
                }
            }

            return null;
        }

        public override void ShowPlugInError(string message, string title, Exception ex)
        {
            if (ex != null)
            {
                Trace.WriteLine(ex);
                message = message + Environment.NewLine + Environment.NewLine + ex.Message;
            }

            MessageBox.Show(_mainForm, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// An exception that a window's event lets through to the message loop is shown, and the
        /// designer stays open.
        /// </summary>
        public void ShowThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ShowPlugInError("The action could not be completed.", "Error", e.Exception);
        }

        /// <summary>
        /// A legacy tool bar is shown below the command bars.
        /// </summary>
        protected override void ShowToolBar(ToolBar element)
        {
            element.Dock = DockStyle.Top;
            _mainForm.Controls.Add(element);
            _mainForm.Controls.SetChildIndex(element, _mainForm.Controls.GetChildIndex(_mainForm.ToolBarManager));
        }

        protected override void HideToolBar(ToolBar element)
        {
            _mainForm.Controls.Remove(element);
        }

        private static IEnumerable<IEditorPlugin> GetTypeEditors(object obj)
        {
            List<Type> types = new List<Type>();

            for (Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                types.Add(type);
            }

            types.AddRange(obj.GetType().GetInterfaces());

            foreach (Type type in types)
            {
                foreach (IEditorPlugin editor in PlugInFacade.Instance.GetTypeEditors(type.FullName))
                {
                    yield return editor;
                }
            }
        }

        private static List<IPlugin> GetLoadedPlugIns()
        {
            List<IPlugin> plugIns = new List<IPlugin>();

            foreach (string name in PlugInFacade.Instance.GetPlugInNames())
            {
                IPlugin plugIn = PlugInFacade.Instance.GetPlugIn(name);

                if (plugIn != null)
                {
                    plugIns.Add(plugIn);
                }
            }

            return plugIns;
        }

        private static string GetAssemblyName(IPlugin plugIn)
        {
            return plugIn.GetType().Assembly.GetName().Name;
        }

        #endregion

        #region Recent list

        /// <summary>
        /// Adds the item to the recent list of the plug-in assembly that calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddResourceToList(RecentInfoItem item)
        {
            string assemblyName = Assembly.GetCallingAssembly().GetName().Name;
            IEditorPlugin editor = null;

            foreach (IPlugin plugIn in GetLoadedPlugIns())
            {
                if (plugIn is IEditorPlugin && GetAssemblyName(plugIn) == assemblyName)
                {
                    editor = (IEditorPlugin)plugIn;
                }
            }

            AddResourceToList(item, editor, assemblyName);
        }

        public void AddResourceToList(RecentInfoItem item, IEditorPlugin editor)
        {
            AddResourceToList(item, editor, GetAssemblyName(editor));
        }

        /// <summary>
        /// Puts the item at the top of the assembly's recent list and shows the list in the
        /// editor's recent menu.
        /// </summary>
        public void AddResourceToList(RecentInfoItem item, IEditorPlugin editor, string assemblyName)
        {
            RecentInfoContainer.AddRecentInfoItem(assemblyName, item);

            if (editor != null)
            {
                FillRecentMenu(editor, assemblyName);
            }
        }

        /// <summary>
        /// Takes the entry with the given text out of the recent menu of the assembly's editor.
        /// </summary>
        public void RemoveNoneValidRecentMenuItem(string menuText, string assemblyName)
        {
            foreach (IPlugin plugIn in GetLoadedPlugIns())
            {
                IEditorPlugin editor = plugIn as IEditorPlugin;

                if (editor != null && editor.ResentMenu != null && GetAssemblyName(editor) == assemblyName)
                {
                    ToolStripItem[] menuItems = new ToolStripItem[editor.ResentMenu.DropDownItems.Count];
                    editor.ResentMenu.DropDownItems.CopyTo(menuItems, 0);

                    foreach (ToolStripItem menuItem in menuItems)
                    {
                        if (menuItem.Text == menuText)
                        {
                            editor.ResentMenu.DropDownItems.Remove(menuItem);
                        }
                    }
                }
            }
        }

        private static void FillRecentMenu(IEditorPlugin editor, string assemblyName)
        {
            if (editor.ResentMenu == null)
            {
                return;
            }

            editor.ResentMenu.DropDownItems.Clear();

            foreach (RecentInfoItem item in RecentInfoContainer.GetRecentInfoItems(assemblyName))
            {
                editor.ResentMenu.DropDownItems.Add(
                    new CommandMenuItem(editor.CreateOpenRecentCommand(item), item.FriendlyName ?? item.Name));
            }
        }

        #endregion
    }
}
