/*
 * Connects a workflow editor to the host application. It picks an editor control for each kind of
 * workflow object, adds New and Open entries under the File menu, and keeps process-wide settings
 * in static fields. The static constructor reads the delegation flag from app settings once.
 * OnBeginLoad stores the host in HostApp before createUI runs, so the menu commands can reach it.
 * Menu items created here or assigned to ResentMenu are registered with SettingsFacade, which
 * enables or disables them by feature activation level. One selected-tab index is shared across
 * tab controls through setSelectedTab and storeSelectedTab.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.OCMS.WorkflowEditor.Components;
using Zenleza.OC.OCMS.WorkflowEditor.Editors;
using Activity = Zenleza.OC.Core.Activity;
using Action = Zenleza.OC.Core.Action;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
    public class WorkflowEditor : IEditorPlugin, IConfigurablePlugin
    {
        #region IEditorPlugin Members

        private const string _RESOURCE_DIALOG_CONFIG_SECTION_NAME = "ResourceDialogs";
        /// <summary>
        /// App-settings key whose value is read into _useDelegationForRequests.
        /// </summary>
        private const string _USE_DELEGATION_FOR_REQUESTS_KEY = "UseWindowsAuthentication";

        internal static bool _openFile;
        internal static string _userName;
        internal static string _password;
        internal static string _server;
        internal static bool _useDelegationForRequests;

        /// <summary>
        /// Runs once per process before first use: credentials and server start empty, and
        /// _openFile starts true.
        /// </summary>
        static WorkflowEditor()
        {
            _openFile = true;            
            _userName = "";
            _password = "";
            _server = "";

            String texUseDelegationForRequests = ConfigurationManager.AppSettings[_USE_DELEGATION_FOR_REQUESTS_KEY];
            // Only the text "true", in any letter case, enables delegation; a missing key or
            // values such as "1" or "yes" leave it false.
            _useDelegationForRequests = texUseDelegationForRequests != null && texUseDelegationForRequests.ToLower() == "true";
        }
        
        
        #region IConfigurablePlugin Members

        public Control GetConfigurationEditor()
        {
            return new Options();
        }

        #endregion

        /// <summary>
        /// Static, so one index is shared by every instance and every tab control passed to
        /// setSelectedTab; it starts at 0.
        /// </summary>
        private static int _selectedTab;


        internal enum SaveLocation { File = 1, Server = 2 };


        public WorkflowEditor()
        {
            // Reads the version resource from the file of the assembly declaring the runtime type.
            _versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetAssembly(GetType()).Location);
        }

        /// <summary>
        /// Types are tested in this order and the first match wins; an object of any other type
        /// yields null, so callers must handle a null editor.
        /// </summary>
        public Control CreateEditor(object obj, CommandStack commandStack)
        {
            if (obj is Project)
            {
                return new ProjectEditor((Project) obj, commandStack);
            }
            else if (obj is Phase)
            {
                return new PhaseEditor((Phase) obj, commandStack);
            }
            else if (obj is ActivitySet)
            {
                return new ActivitySetEditor((ActivitySet) obj, commandStack);
            }
            else if (obj is Activity)
            {
                return new ActivityEditor((Activity) obj, commandStack);
            }
            else if (obj is Action)
            {
                return new ActionEditor((Action) obj, commandStack);
            }
            else if (obj is Purpose)
            {
                // This editor receives only the command stack, not the Purpose object.
                return new PurposeEditor(commandStack);
            }
            else if (obj is ProjectRole)
            {
                // ProjectRole is edited through the generic named-entity editor, with the role
                // passed as its data source.
                return new NamedEntityEditor {DataSource = (NamedEntity) obj, CommandStack = commandStack };
            }
            else
                return null;
        }

        public string FriendlyName
        {
            get { return ResourceFacade.Instance.GetString("name_project"); }
        }

        public ToolStripMenuItem ResentMenu
        {
            get { return _resentMenu; }
            set
            {
                _resentMenu = value;
                // The Contains check keeps a repeated assignment from registering the same item
                // twice; EnableAdvanced is reapplied only when a new item is added.
                if (!SettingsFacade.Instance.MenuItems.Contains(value))
                {
                    SettingsFacade.Instance.MenuItems.Add(value);
                    SettingsFacade.Instance.EnableAdvanced();
                }
            }
        }

        public ICommand CreateOpenRecentCommand(RecentInfoItem itemToCreate)
        {
            return new OpenRecentWorkflowCommand(this, itemToCreate);
        }

        private ToolStripMenuItem _resentMenu;
        #endregion

        #region IPlugin Members

        public void OnCompleteUnload()
        {
        }

        public void OnBeginLoad(AbstractApplication application, PluginLoadState loadState)
        {
            // The cast throws if the host is not an OcmsApplication; HostApp is set before the UI
            // check so it is available even when no UI is built.
            HostApp = (OcmsApplication) application;
            if (loadState == PluginLoadState.UIAvailable)
            {
                createUI(application.MainMenu.FindForm());
            }
        }

        internal static OcmsApplication HostApp;

        public void OnCompleteLoad()
        {
        }

        public void OnBeginUnload()
        {
        }

        private readonly FileVersionInfo _versionInfo;

        public FileVersionInfo FileVersionInfo
        {
            get { return _versionInfo; }
        }

        #endregion

        private void createUI(Form parent)
        {
            var cfgService = (IConfigurationService) OcmsFrameworkFacade.Instance.GetService(typeof (IConfigurationService));


            // Add the Open Workflow menu options
            ICommand openProjectFromDatabaseCommand = new OpenProjectFromDialogCmd(
                true,
                true,
                this,
                cfgService.GetConfigurationSection(_RESOURCE_DIALOG_CONFIG_SECTION_NAME, false),
                parent);

            // Add the New Workflow menu option
            ICommand newCommand = new NewWorkflowCommand(HostApp, this);
            string tmpString;
            ToolStripMenuItem fileMenu = ((AbstractApplication) HostApp).GetMenuItem("File");
            ToolStripMenuItem fileOpen = HostApp.GetFileOpenMenuItem();
            ToolStripMenuItem fileNew = HostApp.GetFileNewMenuItem();
            tmpString = ResourceFacade.Instance.GetString("name_project");
            ToolStripMenuItem newWorkFlowMenuItem = ((AbstractApplication) HostApp).AddMenuItem(fileNew,
                "newAdvanceWorkflow",
                tmpString,
                Keys.M | Keys.Control,
                newCommand,
                this,
                0,
                null);
            ToolStripMenuItem openWorkFlowMenuItem = ((AbstractApplication) HostApp).AddMenuItem(fileOpen,
                "openAdvanceWorkflow",
                tmpString,
                Keys.I | Keys.Control,
                openProjectFromDatabaseCommand,
                this,
                0,
                null);

            // Add the menu options to the list that is enabled/disbaled
            // depending on the feature activation level in the settings facade
            SettingsFacade.Instance.MenuItems.Add(openWorkFlowMenuItem);
            SettingsFacade.Instance.MenuItems.Add(newWorkFlowMenuItem);
            // Called after both items are registered so their enabled state matches the current
            // activation level.
            SettingsFacade.Instance.EnableAdvanced();
        }


        /// <summary>
        /// A stored index is applied only if the control has more tabs than its value; otherwise
        /// the control's own selection replaces it. Example: stored 3 with a two-tab control, the
        /// index becomes that control's SelectedIndex, such as 0.
        /// </summary>
        internal static void setSelectedTab(TabControl tabCtrl)
        {
            if (tabCtrl.TabCount > _selectedTab)
            {
                tabCtrl.SelectedIndex = _selectedTab;
            }
            else
            {
                _selectedTab = tabCtrl.SelectedIndex;
            }
        }


        /// <summary>
        /// No range check here; an index too large for a later control is replaced in
        /// setSelectedTab.
        /// </summary>
        internal static void storeSelectedTab(int idx)
        {
            _selectedTab = idx;
        }
    }
}
