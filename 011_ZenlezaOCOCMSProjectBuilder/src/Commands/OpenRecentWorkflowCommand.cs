/*
 * Reopens a workflow project from a recent-list entry, either from a content server or from a
 * local file, and shows it in a new editor. The server path is taken when the entry's location
 * contains "http:" or the entry names a server. That path checks the stored credentials, records
 * the server and credentials in the ResourceDialogs configuration section, looks the project up by
 * name and opens the matches. Otherwise the location is resolved to files, and each one is opened
 * after an existence check. Entries found unusable are removed from the recent container and from
 * the host's recent menu, and a FileNotFoundException is thrown.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.OCMS.Plugins.RecentInformation;
using Zenleza.OC.OCMS.ProjectBuilder.Properties;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.OCMS.ProjectBuilder.Commands
{
    internal class OpenRecentWorkflowCommand : OpenRecentCommandBase
    {
        private const string ResourceDialogConfigSectionName = "ResourceDialogs";
        private readonly ResourceSelectorFacade _resourceSelectorFacade;
        private readonly IConfigurationService _service;

        public OpenRecentWorkflowCommand(IEditorPlugin plugin, RecentInfoItem itemInformation)
            : base(plugin, itemInformation)
        {
            // The configuration service is fetched once from the framework and used only to read
            // the ResourceDialogs section when opening from a server.
            _service = (IConfigurationService)OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService));
            _resourceSelectorFacade = new ResourceSelectorFacade(ContentTypeIds.Project);
        }

        protected override void OpenAndRunResource()
        {        
            // && binds tighter than ||, so this reads as (location is non-empty and contains
            // "http:") or a server name is present.
            if (!string.IsNullOrEmpty(_itemToOpen.Location) && _itemToOpen.Location.Contains("http:") || (!string.IsNullOrEmpty(_itemToOpen.ServerName)))
            {
                var pluginAssembly = Assembly.GetExecutingAssembly().GetName().Name;
                var keyName = _itemToOpen.FriendlyName;
                var missInformation = string.Empty;
                if (string.IsNullOrEmpty(_itemToOpen.ServerName))
                {
                    missInformation += "server,";
                }
                // With Windows authentication the stored user name and password are not checked.
                if (_itemToOpen.Credentials.UseWindowsAuthentication == false)
                {
                    if (string.IsNullOrEmpty(_itemToOpen.Credentials.UserName))
                    {
                        // invalid user name : hence we cannot load resources
                        missInformation += "username,";
                    }
                    if (string.IsNullOrEmpty(_itemToOpen.Credentials.Password))
                    {
                        // invalid password : hence we cannot load resources
                        missInformation += "password,";
                    }
                }
                if (!String.IsNullOrEmpty(missInformation))
                {
                    // Each missing field adds a name and a comma, so the last character is
                    // dropped: "server,password," becomes "server,password" for the message.
                    var missing = missInformation.Remove(missInformation.Length - 1, 1);                    
                    MessageBox.Show(String.Format(Resources.RecentInformationMissing,missing), "Invalid information in Workflow Designer");
                    
                    RemoveRecentList(pluginAssembly, keyName);
                    return;
                }
                var resourceEnvironment = ContentEnvironmentFactory.Instance.Create(_itemToOpen.ServerName, _itemToOpen.Credentials);

                // update xml file so the in-memory values align
                var section = _service.GetConfigurationSection(ResourceDialogConfigSectionName, false);
                var resourceDialogConfig = new RecentUsedResourceConfigurationSection(section)
                                               {
                                                   LastServer = _itemToOpen.ServerName,
                                                   Credentials = _itemToOpen.Credentials
                                               };
                resourceDialogConfig.AddServer(_itemToOpen.ServerName);

                var result = true;
                // The name is also passed to GetList, and each returned id is compared
                // case-insensitively, so "Plan" matches "plan"; every match opens its own editor.
                foreach (var contentId in resourceEnvironment.GetList(ContentTypeIds.Project, _itemToOpen.Name))
                {
                    if (String.Compare(contentId.Name, _itemToOpen.Name, true) == 0)
                    {
                        IProject project = ResourceStore.GetProject(contentId);
                        // Storing the server and credentials on the project lets a later save
                        // rebuild the recent-list entry from them.
                        project.LastCredentials = _itemToOpen.Credentials;
                        project.LastUsedServer = _itemToOpen.ServerName;
                        ProjectBuilderPlugin.HostApp.AddResourceToList(_itemToOpen, _plugin);
                        var editor = ProjectBuilderPlugin.CreateEditor(project);
                        StatusBarFacade.Instance.IncrementProgressBar(90);
                        OcmsFrameworkFacade.Instance.ShowForm(editor, _plugin, true);
                    }
                    // Cleared after any returned id, matching or not, so the entry is removed
                    // below only when GetList returns nothing.
                    result = false;
                }
                if (result)
                {
                    RemoveRecentList(pluginAssembly, keyName);
                    return;
                }
            }
            else
            {
                foreach (ContentId contentId in _resourceSelectorFacade.GetResourcesFromFiles(
                                                        new[] { ConvertToRightPath(_itemToOpen.Location) }))
                {
                    // The check uses the resolved content id's Name as a file path; a missing file
                    // removes the entry and aborts with FileNotFoundException, so later ids are
                    // not opened.
                    if (!System.IO.File.Exists(contentId.Name))
                    {
                        MessageBox.Show("The workflow does not exist in this location: " + _itemToOpen.Location, "Invalid workflow location");
                        var pluginAssembly = Assembly.GetExecutingAssembly().GetName().Name;
                        var keyName = _itemToOpen.FriendlyName;
                        // remove invalid recent information
                        RecentInfoContainer.RemoveRecentInfoItem(pluginAssembly, _itemToOpen);
                        ProjectBuilderPlugin.HostApp.RemoveNoneValidRecentMenuItem(keyName, pluginAssembly);
                        throw new FileNotFoundException(_itemToOpen.Location);
                    }
                    ProjectBuilderPlugin.HostApp.AddResourceToList(_itemToOpen, _plugin);
                    var selectedProject = ResourceStore.GetProject(contentId);

                    var selectedEditor = ProjectBuilderPlugin.CreateEditor(selectedProject);
                    StatusBarFacade.Instance.IncrementProgressBar(90);
                    OcmsFrameworkFacade.Instance.ShowForm(selectedEditor, _plugin, true);
                }
            }
        }

        /// <summary>
        /// Removes the entry from the recent container and from the host's recent menu, then always
        /// throws FileNotFoundException with the entry's location, so callers never continue past
        /// it.
        /// </summary>
        private void RemoveRecentList(string plugInAssembly, string keyName)
        {
            // remove invalid recent information
            RecentInfoContainer.RemoveRecentInfoItem(plugInAssembly, _itemToOpen);
            ProjectBuilderPlugin.HostApp.RemoveNoneValidRecentMenuItem(keyName, plugInAssembly);
            throw new FileNotFoundException(_itemToOpen.Location);
        }
    }
}
