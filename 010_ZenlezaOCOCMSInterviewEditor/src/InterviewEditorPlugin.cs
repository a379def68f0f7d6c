using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.InterviewEditor.Commands;
using Zenleza.OC.OCMS.InterviewEditor.Controls;
using Zenleza.OC.OCMS.InterviewEditor.Editors;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;

using File=System.IO.File;

namespace Zenleza.OC.OCMS.InterviewEditor
{
    /// <summary>
    /// This class is the main class of the plugin, it handles the loading and the initialization
    /// of the plugin.
    /// </summary>
    public class InterviewEditorPlugin : IEditorPlugin, ICreatorPlugIn, IPlugin, IConfigurablePlugin
    {
        /// <summary>
        /// Name of the configuration section handed to the open command and to every interview tree
        /// form as their resource dialog settings.
        /// </summary>
        internal const string ResourceDialogConfigSectionName = "ResourceDialogs";

        /// <summary>
        /// Internal used reference to main user interface object
        /// </summary>
        internal static OcmsApplication HostApp;

        /// <summary>
        /// Global used logging repository
        /// </summary>
        internal static readonly StatusInfoCollection Log = new StatusInfoCollection();

        /// <summary>
        /// External used reference to the one instance of the plugin
        /// </summary>
        internal static InterviewEditorPlugin Instance;


        /// <summary>
        /// Read once in the constructor from the plug-in assembly's file on disk and exposed
        /// through FileVersionInfo.
        /// </summary>
        private readonly FileVersionInfo _versionInfo;

        /// <summary>
        /// Defaut constructor, initializes the version info.
        /// </summary>
        public InterviewEditorPlugin()
        {
            // Requires the assembly to have a file location; an assembly loaded from bytes has an
            // empty Location, and reading version info from it fails.
            _versionInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetAssembly(GetType()).Location);
        }

        #region Private functions

        /// <summary>
        /// Creates the interface of the plugin, including any menus, (floating) boxes,etc.
        /// </summary>
        /// <param name="parent">Window handle of parent window</param>
        private void _createPluginUserInterface(Form parent)
        {
            // Looked up from the framework each time rather than cached; CreateEditor repeats the
            // same lookup.
            IConfigurationService configService =
                (IConfigurationService)OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService));

            ICommand cmdNewInterview =
                new NewInterviewCommand(true);

            // The open command receives this plug-in and the parent form so it can create the
            // editor and own its dialogs.
            ICommand cmdOpenInterview =
                new OpenInterviewCommand(true, true, 
                    configService.GetConfigurationSection(InterviewEditorPlugin.ResourceDialogConfigSectionName, false),
                    this, parent);

            ICommand cmdToggleScriptEditor =
                 ShowScriptEditorCommand.Instance;

            ICommand cmdToggleTaskList =
                 ShowTaskListCommand.Instance;

            ICommand cmdToggleToolsBox =
                 ShowToolBoxCommand.Instance;

            // HostApp must already be assigned, which OnBeginLoad does before it calls this
            // method.
            ToolStripMenuItem mnuFileOpen = HostApp.GetFileOpenMenuItem();
            ToolStripMenuItem mnuFileNew = HostApp.GetFileNewMenuItem();

            // *** add new questionnaire to existing "File->New" menu
            HostApp.AddMenuItem(mnuFileNew, "mnuNewInterview",
                ResourceFacade.Instance.GetText("MenuTexts", "mnuNewInterview"),
                Keys.Control | Keys.Shift | Keys.N, // keyboard shortcut => CTRL+SHIFT+N
                cmdNewInterview, this, 0, null);

            // *** add open questionnaire to the existing "File->Open" menu 
            HostApp.AddMenuItem(mnuFileOpen, "mnuOpenInterview",
                ResourceFacade.Instance.GetText("MenuTexts", "mnuOpenInterview"),
                Keys.Control | Keys.Shift | Keys.O, // keyboard shortcut => CTRL+SHIFT+O
                cmdOpenInterview, this, 0, null);


            // *** add show tasklist and show toolbox into other "View -> xxx" menus
            // *** get a handle to "View" menu
            ToolStripMenuItem viewMenu = HostApp.GetMenuItem("ViewMenu");

            // The toolbar facade is initialised before the View entries are added; the styles
            // toolbar starts disabled until an editor enables it.
            Facades.ToolbarsFacade.Initialise(HostApp.ToolBarManager);
            Facades.ToolbarsFacade.Instance.StylesToolbar.Disable();

            // *** add show tasklist into "View" menu
            // *** with keyboard shortcut => F9
            HostApp.AddMenuItem(viewMenu, "mnuShowTaskListWindow",
                    ResourceFacade.Instance.GetText("MenuTexts", "mnuShowTaskListWindow"),
                    Keys.F9, // keyboard shortcut => F9
                    cmdToggleTaskList, this, 20, null);

            // *** add show toolsboxt into "View" menu
            // *** with keyboard shortcut => F10
            HostApp.AddMenuItem(viewMenu, "mnuShowToolBoxWindow",
                    ResourceFacade.Instance.GetText("MenuTexts", "mnuShowToolBoxWindow"),
                    Keys.F10, // keyboard shortcut => F10
                    cmdToggleToolsBox, this, 30, null);

            // *** add links into help menu
            // *** get a handle to documenation
            ToolStripMenuItem helpMenu = HostApp.GetMenuItem("Help");
            // Read before the help menu check because the open-on-start checks below also use it.
            SettingsFacade settings = SettingsFacade.Instance;

            // Without a "Help" menu no online links are added, and the rest of the setup still
            // runs.
            if (helpMenu != null)
            {
                // *** add documentation help
                ToolStripMenuItem par = HostApp.AddMenuItem(helpMenu, "mnuResourceOnWebMenu",
                    ResourceFacade.Instance.GetText("MenuTexts", "mnuResourceOnWebMenu"),
                    Keys.None, null, this, 0, null);

                // Each link item gets its own StartExternalProgramCommand holding the URL from
                // settings, so changing a setting needs a restart to take effect.
                _AddLinkMenu(par, settings.DocumentationOnlineLink, "mnuDocumentationOnlineLink");
                _AddLinkMenu(par, settings.FaqLink, "mnuFaqLink");
                _AddLinkMenu(par, settings.FeaturesLink, "mnuFeaturesLink");
                _AddLinkMenu(par, settings.TrainingLink, "mnuTrainingLink");
                _AddLinkMenu(par, settings.ReportBugLink, "mnuReportBugLink");
            }

            // *** open toolbox and/or task list
            // *** (if settings say so)
            if (settings.LayoutWindow.OpenOnStart)
                ; // *** layout editor isn't ready yet
            // The layout and script window settings are read but have no effect yet; only the task
            // list and toolbox are opened at start.
            if (settings.ScriptWindow.OpenOnStart)
                ;
            // Executing a toggle command here opens the window, since nothing has shown it yet at
            // load time.
            if (settings.TaskListWindow.OpenOnStart)
                cmdToggleTaskList.Execute();

            if (settings.ToolBoxWindow.OpenOnStart)
                cmdToggleToolsBox.Execute();

        }
        #endregion

        #region Public properties

        /// <summary>
        /// Friendly name is used inside menus and other visual elements.
        /// </summary>
        public string FriendlyName
        {
            // Reuses the "New questionnaire" menu text, so renaming that menu entry renames the
            // plug-in everywhere it is shown.
            get { return ResourceFacade.Instance.GetText("MenuTexts", "mnuNewInterview"); }
        }

        /// <summary>
        /// The windows menu for our plugin
        /// </summary>
        public ToolStripMenuItem ResentMenu { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Adds a link menu.
        /// </summary>
        /// <param name="helpMenu">The menu to place the link menu under.</param>
        /// <param name="link">The link to point to.</param>
        /// <param name="mnuName">The name of the menu item.</param>
        private void _AddLinkMenu(ToolStripMenuItem helpMenu, string link, string mnuName)
        {
            // The menu item name also serves as the resource key for its text, so each name needs
            // a matching entry in "MenuTexts".
            HostApp.AddMenuItem(helpMenu, mnuName, ResourceFacade.Instance.GetText("MenuTexts", mnuName),
                Keys.None, new StartExternalProgramCommand(link), this, 0, null);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Specifies a resolving strategy for retrieval of assemblies.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only this plug-in's own assembly families are resolved here; any other request
            // returns null so the default lookup or other handlers decide.
            if (args.Name.StartsWith("Zenleza.OC.Design.Interview") ||
                args.Name.StartsWith("Zenleza.OC.OCMS.InterviewEditor") ||
                args.Name.StartsWith("Zenleza.OC.OCMS.Localization"))
            {
                // Strips version, culture and key token so the match is on the simple name only.
                // For example, "Zenleza.OC.OCMS.Localization, Version=..." becomes
                // "Zenleza.OC.OCMS.Localization".
                string newName = (args.Name.IndexOf(',') > -1) ?
                    args.Name.Substring(0, args.Name.IndexOf(',')) :
                    args.Name;
                // *** oinly use new name
                foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // Only assemblies already loaded in the domain are searched; nothing is loaded
                    // from disk here.
                    string fullName = asm.FullName;
                    if (fullName != null && fullName.Substring(0, fullName.IndexOf(',')) == newName)
                    {
                        // The first loaded assembly with the same simple name wins, whatever its
                        // version.
                        return asm;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Provides a way to detect when the plugin starts unloading itself from our application.
        /// </summary>
        /// <param name="sender">Editor object</param>
        /// <param name="e">Empty data</param>
        protected void OnBeginUnload(object sender, EventArgs e)
        {
            // Subscribers are told before the settings are written, so changes they make to
            // settings during the event are saved as well.
            if (BeginUnload != null)
            {
                BeginUnload(this, e);
            }
            SettingsFacade.Instance.Save();
        }

        /// <summary>
        /// Called by host application to request editor for specified object.
        /// </summary>
        /// <param name="obj">What we would like to create an editor for. Typically 
        /// this should be an object supported by the plugin</param>
        /// <param name="commandStack"></param>
        /// <returns>An editor instance capable of editing the given object (or an 
        /// editor attached to the given object via the IEditorProxy interface). May 
        /// return null if the editor isn't able to edit the given object.</returns>
        public Control CreateEditor(object obj, CommandStack commandStack)
        {
            // Accepted inputs are checked in order: content id, questionnaire, proxy, then file
            // path.
            ContentId cid = obj as ContentId;
            if (cid != null)
            {
                return CreateEditor(cid);
            }
            IQuestionnaire quest = obj as IQuestionnaire;
            if (quest != null)
            {
                return CreateEditor(quest);
            }
            IInterviewProxy proxy = obj as IInterviewProxy;
            if(proxy != null)
            {
                // A proxy is opened through the facade but gives no editor; the call goes on to
                // the string check and ends by returning null.
                ProxyFacade.Instance.OpenProxy(proxy);
            }
            string path = obj as string;
            if (path != null)
            {
                // A path is resolved through the resource store and passed on as it is, with no
                // null check before CreateEditor(IQuestionnaire).
                quest = ResourceStore.GetQuestionnaire(path);
                return CreateEditor(quest);
            }
            return null;

        }

        /// <summary>
        /// Whether the platform should show a recent used list for this plugin or not.
        /// </summary>
        public bool UseRecentList { get; set; }

        /// <summary>
        /// This method is called to the creation of the open recent command.
        /// </summary>
        /// <param name="itemToCreate">The item the command should be created for.</param>
        /// <returns>The command to handle the open recent command.</returns>
        public ICommand CreateOpenRecentCommand(RecentInfoItem itemToCreate)
        {
            return new OpenRecentInterviewCommand(this, itemToCreate);
        }

        /// <summary>
        /// Called by host application to request editor for specified object.
        /// </summary>
        /// <param name="id">What we would like to create an editor for. Typically 
        /// this should be an object supported by the plugin</param>
        /// <returns>An editor instance capable of editing the given object (or an 
        /// editor attached to the given object via the IEditorProxy interface). May 
        /// return null if the editor isn't able to edit the given object.</returns>
        public Control CreateEditor(ContentId id)
        {
            // The id is wrapped in a new ContentId before the lookup.
            IQuestionnaire interview = ResourceStore.GetQuestionnaire(new ContentId(id));
            if (interview == null)
            {
                // A missing questionnaire is reported by exception rather than by a null editor.
                throw new QuestionnaireNotFoundException(id.Name);
            }
            return CreateEditor(interview);
        }
        /// <summary>
        /// Creates the editor based on the supplied object.
        /// </summary>
        /// <param name="interview">Our questionnaire.</param>
        /// <returns>An interview tree form.</returns>
        public Control CreateEditor(IQuestionnaire interview)
        {
            IConfigurationService configService =
                (IConfigurationService)OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService));

            InterviewTreeForm form = null;

            
            // Questionnaires saved with a major version below 3 need the user to choose between
            // conversion, keeping a free layout, or cancelling.
            if (interview.SavedVersion.Major < 3)
            {  
                DialogResult answer = MessageBox.Show(Properties.Resources.OldFormConvertionText, Properties.Resources.OldFormConvertionTitle,
                    MessageBoxButtons.YesNoCancel);
                // "No" first marks every page as free layout, then builds the form with false as
                // its third argument.
                if (DialogResult.No == answer)
                {
                    // *** layout nodes in old questionnaire, set all pages to freelayout
                    foreach (IPage page in interview.Children)
                    {
                        page.IsFreeLayout = true;
                    }
                    form =  new InterviewTreeForm(interview,
                                                  configService.GetConfigurationSection(ResourceDialogConfigSectionName, false),
                                                  false,true);
                } 
                else if(DialogResult.Yes == answer)
                {
                    // "Yes" builds the form with true as its third argument.
                    form = new InterviewTreeForm(interview,
                                                 configService.GetConfigurationSection(ResourceDialogConfigSectionName, false),
                                                 true, true);
                }
                else if(DialogResult.Cancel == answer)
                {
                    // Cancel opens no editor; any other dialog result also leaves form null, and
                    // null is returned.
                    return null;
                }
            }
            else
            {  
                // For current questionnaires the third form argument is true only when no page
                // uses free layout; one free-layout page is enough to make it false.
                bool freeLayoutPageFound = false;
                foreach (IPage page in interview.Children)
                {
                    if (page.IsFreeLayout)
                    {
                        freeLayoutPageFound = true;
                    }
                }
                form = new InterviewTreeForm(interview,
                                             configService.GetConfigurationSection(ResourceDialogConfigSectionName, false),
                                             !freeLayoutPageFound);
            }
            {
                string helpString = SettingsFacade.Instance.HelpFileLocation;
                // The help namespace is set only when the configured help file exists, so a
                // missing file leaves the form without help rather than failing.
                if (File.Exists(helpString))
                {
                    if (form != null)
                    {
                        form.HelpNamespace = SettingsFacade.Instance.HelpFileLocation;
                    }
                }
                return form;
            }
        }
        /// <summary>
        /// Called by host application after the plugin is unloaded and no longer usable
        /// </summary>
        public void OnCompleteUnload()
        {
        }

        /// <summary>
        /// Called by host application directly before the plugin is loaded 
        /// (i.e. your assembly is loaded and accessible). 
        /// </summary>
        /// <param name="application">Reference to the host application object. The plugin 
        /// can later make call backs to the host using this object reference</param>
        /// <param name="loadState">A flag indicating whether the plugin is being loaded 
        /// at startup (typically to create UI that will be persisted by user across application 
        /// sessions) or whether it is being loaded for other reasons (such as in order to provide 
        /// editor support).</param>
        public void OnBeginLoad(AbstractApplication application, PluginLoadState loadState)
        {
            // These statics are set before the UI is created, because the menu setup and the
            // commands read HostApp and Instance.
            Instance = this;
            UseRecentList = true;
            HostApp = (OcmsApplication)application;

            // Menus are built only for a start-up load; loads for editor support skip the UI but
            // still register the resolver and file types.
            if (PluginLoadState.StartUI == loadState)
            {   
                // *** create our menus
                _createPluginUserInterface(application.MainMenu.FindForm());
            }
            // *** setting our resolve process, in other that we can be *SURE* that 
            // *** assemblies references in our plugin can be found
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            // Every extension of the questionnaire content type is mapped to this plug-in, so the
            // host routes those files to CreateEditor.
            IEnumerable<string> fileExtensions 
                = ContentTypeFacade.GetFileExtensions(ContentTypeIds.Questionnaire);
            foreach (string extension in fileExtensions)
            {
                HostApp.RegisterEditorForFileType(extension, this);
            }
        }
        
        /// <summary>
        /// Called by host application after all the plugins are loaded and ready. 
        /// </summary>
        public void OnCompleteLoad()
        {
        }

        /// <summary>
        /// Called by host application directly before the plugin is unloaded. 
        /// Effectively this happens when the application exits.
        /// </summary>
        public void OnBeginUnload()
        {
            // Forwards to the event-raising overload, which also saves the settings.
            OnBeginUnload(this,EventArgs.Empty);
        }
        /// <summary>
        /// Gets the file version information.
        /// </summary>
        public FileVersionInfo FileVersionInfo
        {
            get { return _versionInfo; }
        }

        #endregion


        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <param name="typeName">Type to create a new instance of.</param>
        /// <param name="identifier">Parameter to pass on.</param>
        /// <returns></returns>
        object ICreatorPlugIn.CreateObject(string typeName, object identifier)
        {
            // Only proxies requested under the IInterviewProxy type name are handled; the proxy is
            // returned only when the facade accepts its registration, otherwise null.
            if(typeName == typeof(IInterviewProxy).ToString() && 
                identifier is IInterviewProxy)
            {
                return ProxyFacade.Instance.RegisterProxy((IInterviewProxy) identifier)
                           ? identifier
                           : null;
            }
            return null;
        }

        /// <summary>
        /// Provides a way to detect when the plugin starts unloading itself from our application.
        /// </summary>
        public event EventHandler BeginUnload;

        #region IConfigurablePlugin Members
        /// <summary>
        /// A new configuration control is built on each request.
        /// </summary>
        Control IConfigurablePlugin.GetConfigurationEditor()
        {
            return new ConfigurationControl();
        }
        #endregion

        /// <summary>
        /// Gets the main form windows handle. Used to obtain a handle to the correct windows handle.
        /// </summary>
        /// <returns>The windows handle to the main window.</returns>
        public IWin32Window GetMainFormHandle()
        {
            // Valid only after OnBeginLoad has set HostApp.
            return HostApp.GetMainForm();
        }
    }
}
