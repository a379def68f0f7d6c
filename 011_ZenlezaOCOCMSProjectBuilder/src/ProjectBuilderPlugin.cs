/*
 * Plugs a project editor into the OCMS host application. OnBeginLoad stores the host in a static
 * field, adds New and Open menu entries on the first load, and registers the plugin as the editor
 * for each file extension of the project content type. The host then calls CreateEditor with
 * either a loaded project or a file name. A file name is loaded through the resource store and
 * then takes the project path, which fills the project's service container before a
 * ProjectDesigner is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.ProjectBuilder.Commands;
using Zenleza.OC.OCMS.ProjectBuilder.Controls;
using Zenleza.OC.OCMS.ProjectBuilder.Properties;

namespace Zenleza.OC.OCMS.ProjectBuilder
{
	public class ProjectBuilderPlugin : IEditorPlugin, IPlugin, IConfigurablePlugin
	{
		/// <summary>
		/// Section name read from the configuration service, both for the open command and for
		/// every ProjectDesigner this class builds.
		/// </summary>
		private const string ResourceDialogConfigSectionName = "ResourceDialogs";
        /// <summary>
        /// Static so the static members and the commands can reach the host. It stays null until
        /// OnBeginLoad runs and is overwritten on each later load.
        /// </summary>
        private static OcmsApplication _hostApp;

        private readonly FileVersionInfo _fileVersionInfo = FileVersionInfo.GetVersionInfo( Assembly.GetExecutingAssembly().Location );

        public static OcmsApplication HostApp {
            get { return _hostApp; }
        }

		#region IConfigurablePlugin Members

		public Control GetConfigurationEditor()
		{
            return new ConfigurationControl();
		}

		#endregion

		#region IEditorPlugin Members

		public void OnCompleteUnload()
		{
		}

		public void OnBeginLoad( AbstractApplication application, PluginLoadState loadState )
        {
            // The cast throws InvalidCastException for any host that is not an OcmsApplication. It
            // must come before CreateUi, which reads HostApp.
            _hostApp = (OcmsApplication) application;
            // Menu items are added only on the initial load, but the file type registration below
            // runs on every load.
            if(loadState == PluginLoadState.InitialLoad)
			{
                CreateUi( application.MainMenu.FindForm() );
			}

            IEnumerable<string> extensions = ContentTypeFacade.GetFileExtensions(ContentTypeIds.Project);
            foreach (string extension in extensions)
            {
                HostApp.RegisterEditorForFileType(extension, this );
            }
		}

		public void OnCompleteLoad()
		{
		}

		public void OnBeginUnload()
		{
		}

        /// <summary>
        /// Gets the file version of the plugin
        /// </summary>
        /// <value>The file version info.</value>
        public FileVersionInfo FileVersionInfo
        {
            get
            {
                return _fileVersionInfo;
            }    
        }

		/// <summary>
		/// Chooses by runtime type: a project is used directly, a string is treated as a file path,
		/// and any other object, including null, yields no editor.
		/// </summary>
		Control IEditorPlugin.CreateEditor( object obj, CommandStack commandStack )
		{
            IProject project = obj as IProject;
            if (project != null)
            {
                return CreateEditor(project);
            }

            string file = obj as string;
            if (file != null)
            {
                return CreateEditor(file);
            }
            return null;
		}

		public string FriendlyName
		{
			get { return Resources.BuilderProject; }
		}

		public ToolStripMenuItem ResentMenu { get; set; }

		#endregion

		private void CreateUi( Form parent )
		{
            IConfigurationService configurationService = (IConfigurationService) OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService));



			ICommand openCommand = new OpenWorkflowCommand(true, true, this,
                configurationService.GetConfigurationSection(ResourceDialogConfigSectionName, false), parent);


			ICommand newCommand = new NewWorkflowCommand();

			ToolStripMenuItem openMenu = HostApp.GetFileOpenMenuItem();
            ToolStripMenuItem NewMenu = HostApp.GetFileNewMenuItem();

            string fileFilter = Resources.BuilderProject;

            // Both entries show the plugin's friendly name as their filter text and are bound to
            // Ctrl+N and Ctrl+O.
            HostApp.AddMenuItem(NewMenu, "newWorkflow", fileFilter, Keys.N | Keys.Control, newCommand, this, 0, null);
            HostApp.AddMenuItem(openMenu, "openWorkflow", fileFilter, Keys.O | Keys.Control, openCommand, this, 0, null );
		}


        public static ProjectDesigner CreateEditor(IProject project)    
        {
            if(project == null)
            {
                throw new ArgumentNullException("project");
            }

            // A container is created only when missing, so services already on the project's
            // container are kept.
            if(project.ServiceContainer == null)
            {
                project.ServiceContainer = new ServiceContainer();
            }

            object iconService = OcmsFrameworkFacade.Instance.GetService(typeof (IIconService));
            // The icon service is optional and is skipped when the framework has none. The
            // configuration service below is cast and added without such a check.
            if(iconService != null)
            {
                project.ServiceContainer.AddService(typeof (IIconService), iconService);
            }


            IConfigurationService configurationService = (IConfigurationService)OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService));
            project.ServiceContainer.AddService(typeof(IConfigurationService), configurationService);


            return new ProjectDesigner(project, configurationService.GetConfigurationSection(ResourceDialogConfigSectionName, false));
        }

        /// <summary>
        /// Only OcmsFriendlyException is caught. It is shown on the main form and null is returned,
        /// so callers must handle a null editor; any other exception propagates.
        /// </summary>
        public static ProjectDesigner CreateEditor(string filename)
        {
            try
            {
                IProject project = ResourceStore.GetProject(filename);

                return CreateEditor(project);
            }
            catch (OcmsFriendlyException ex)
            {
                ex.Show(OcmsFrameworkFacade.Instance.MainForm,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return null;
            }
        }

        /// <summary>
        /// Builds the command behind a recent-file menu entry, tying the item to this plugin so it
        /// reopens through this editor.
        /// </summary>
        public ICommand CreateOpenRecentCommand(RecentInfoItem itemToCreate)
        {
            return new OpenRecentWorkflowCommand(this, itemToCreate);
        }
	}
}
