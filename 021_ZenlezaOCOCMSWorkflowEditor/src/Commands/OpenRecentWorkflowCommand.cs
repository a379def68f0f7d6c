/*
 * Reopens a workflow from the recent-items menu, either from a server or from a file. An entry
 * that lacks required server details, or a file path that no longer exists, is reported to the
 * user, removed from the recent list and the menu, and then raised as FileNotFoundException. A
 * valid server entry also updates the resource dialog settings before loading. Both paths end by
 * opening the project in a new editor.
 */
using System;
using System.Windows.Forms;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.OCMS.Plugins.RecentInformation;
using Zenleza.OC.OCMS.WorkflowEditor.Editors;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    class OpenRecentWorkflowCommand : OpenRecentCommandBase
    {
        /// <summary>
        /// This is the same configuration section the open dialog and the preview login dialog
        /// read, so a server opened here becomes their last-used server.
        /// </summary>
        private const string ResourceDialogConfigSectionName = "ResourceDialogs";

        private readonly IConfigurationService _service;

        public OpenRecentWorkflowCommand(IEditorPlugin plugin, RecentInfoItem itemInformation)
            : base(plugin, itemInformation)
        {
            _service = (IConfigurationService)OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService));
        }

        #region Overrides

        protected override void OpenAndRunResource()
        {
            Project _prj;
            // A non-empty server name selects the server path; otherwise the location is treated
            // as a file path.
            if (String.IsNullOrEmpty(_itemToOpen.ServerName) == false)
            {
                String invalidInformation = String.Empty;
                
                if (String.IsNullOrEmpty(_itemToOpen.ServerName))
                {
                    invalidInformation = "server,";
                }
                // The user name and password are required only when Windows authentication is off.
                if (_itemToOpen.Credentials.UseWindowsAuthentication == false)
                {
                    if (String.IsNullOrEmpty(_itemToOpen.Credentials.UserName))
                    {
                        invalidInformation += "username,";
                    }
                    if (String.IsNullOrEmpty(_itemToOpen.Credentials.Password))
                    {
                        invalidInformation += "password,";
                    }
                }
                if (String.IsNullOrEmpty(invalidInformation) == false)
                {
                    // The trailing comma is stripped for the message. For example,
                    // "username,password," becomes "username,password".
                    string info = invalidInformation.Remove(invalidInformation.Length - 1, 1);
                    MessageBox.Show(String.Format("Advance Workflow does not contain {0} information in order to open the workflow.", info),
                        "Invalid information in Advance Workflow");
                    // The recent list and the menu are keyed by this assembly's name, so an
                    // invalid entry is removed from both under the same key.
                    string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

                    string menuItemName = _itemToOpen.FriendlyName;
                    RecentInfoContainer.RemoveRecentInfoItem(assemblyName, _itemToOpen);
                    WorkflowEditor.HostApp.RemoveNoneValidRecentMenuItem(menuItemName, assemblyName);
                    // Throwing after the cleanup stops the open, and the user has already seen the
                    // message.
                    throw new FileNotFoundException(_itemToOpen.Location);
                }
                //update LastServer to new value and add this server name to ServerList
                IConfigurationSection section = _service.GetConfigurationSection(ResourceDialogConfigSectionName, false);
                RecentUsedResourceConfigurationSection resourceSection = new RecentUsedResourceConfigurationSection(section);
                resourceSection.LastServer = _itemToOpen.ServerName;
                resourceSection.Credentials = _itemToOpen.Credentials;
                resourceSection.AddServer(_itemToOpen.ServerName);

                //load the workflow with server parameters
                _prj = ProjectRepository.Instance.GetProject(_itemToOpen.Name, _itemToOpen.ServerName, _itemToOpen.Credentials);
            }
            else
            {
                // A missing file gets the same report, removal and exception as an invalid server
                // entry.
                if (System.IO.File.Exists(_itemToOpen.Location) == false)
                {
                    MessageBox.Show("Advanced Workflow Project is no longer existed in this location: " + _itemToOpen.Location,
                        "Invalid location for Advanced Workflow Project.");
                    string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

                    string menuItemName = _itemToOpen.FriendlyName;
                    RecentInfoContainer.RemoveRecentInfoItem(assemblyName, _itemToOpen);
                    WorkflowEditor.HostApp.RemoveNoneValidRecentMenuItem(menuItemName, assemblyName);
                    throw new FileNotFoundException(_itemToOpen.Location);
                }
                _prj = ProjectRepository.Instance.GetProject(_itemToOpen.Location);
            }

            // This is the shared tail for both paths: build the editor, re-add the entry to the
            // recent list, open it, and apply the entry's server and credentials.
            Editors.WorkflowEditor editor = new Editors.WorkflowEditor(_prj, WorkflowEditor.HostApp);
            WorkflowEditor.HostApp.AddResourceToList(_itemToOpen, _plugin);
            WorkflowEditor.HostApp.Forms.Add(editor, _plugin);
            editor.SetUserSetting(_itemToOpen.ServerName, _itemToOpen.Credentials);
        }

        #endregion
    }
}
