/*
 * Opens workflow projects chosen in a resource dialog, either from files or from a server. The
 * selector lists files as FileProjectId values and server projects as ServerProjectId values.
 * OpenResource dispatches on that id type to a loader that first fills the shared recent-item
 * field and then calls ShowProject. ShowProject builds the editor, records the recent item, and
 * applies the server settings from that item. Server listings log in first and hide preview
 * projects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenleza.OC.AdminServiceWrapper;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.OCMS.Plugins.RecentInformation;
using Zenleza.OC.OCMS.WorkflowEditor.Editors;



namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    class OpenProjectFromDialogCmd : OpenCommandBase
    {
        /// <summary>
        /// This is set by OpenFileProject or OpenServerProject just before ShowProject reads it, so
        /// it always describes the project currently being opened.
        /// </summary>
        private RecentInfoItem item;
        private IPlugin plugin;

        #region Public Methods

        public OpenProjectFromDialogCmd(bool allowOpenFromFile, bool allowMultiselect, IPlugin plugin,
            IConfigurationSection configuration, Form parent) :
            base(allowOpenFromFile, allowMultiselect, configuration, parent)
        {
            this.plugin = plugin;
        }

        #endregion

        #region Private Helper Classes

        /// <summary>
        /// A wrapper around an arbitrary key; subclasses carry the details needed to load a project
        /// of their kind.
        /// </summary>
        private class ObjectID
        {
            private object _key;

            public ObjectID(object key)
            {
                _key = key;
            }

            public object Key
            {
                get { return _key; }
            }

            // The status bar names the resource being opened by its id.
            public override string ToString()
            {
                return _key.ToString();
            }
        }

        /// <summary>
        /// Identifies a project file; the file name itself is the key.
        /// </summary>
        private class FileProjectId : ObjectID
        {
            public FileProjectId(string fileName) : base(fileName)
            {
            }

            public string FileName
            {
                get { return Key as string; }
            }
        }

        /// <summary>
        /// Identifies a server project by server name, project name and login details. The project
        /// name is the key, and therefore the text shown in the status bar.
        /// </summary>
        private class ServerProjectId : ObjectID
        {
            private readonly string _serverName;
            private readonly bool _useWindowsAuthentication;
            private readonly string _projectName;
            private readonly string _userId;
            private readonly string _password;
            private readonly bool _useCurrentWindowsUser;
            private string _domain;

            public ServerProjectId(string serverName, bool useDelegationForRequests, string projectName, string userId, string password, string domain, bool useCurrentWindowsUser)
                : base(projectName)
            {
                _serverName = serverName;
                _projectName = projectName;
                _userId = userId;
                _password = password;
                _domain = domain;
                _useCurrentWindowsUser = useCurrentWindowsUser;
                // The delegation flag passed in is stored as the Windows authentication flag and
                // is exposed under that name.
                _useWindowsAuthentication = useDelegationForRequests;
            }
            /// <summary>
            /// Unpacks a Credentials object into the fields of the main constructor.
            /// </summary>
            public ServerProjectId(string serverName, string projectName, Credentials credentials)
                : this(serverName, credentials.UseWindowsAuthentication, projectName, credentials.UserName, credentials.Password, credentials.Domain, credentials.UseCurrentWindowsUser)
            {
            }
            public bool UseCurrentWindowsUser { get { return _useCurrentWindowsUser; } }
            public string Domain
            {
                get { return _domain; }
                private set { _domain = value; }
            }
            public Credentials Credentials
            {
                // A new Credentials object is built from the stored fields on each read.
                get { return new Credentials(_userId, _password, _domain, _useWindowsAuthentication, _useCurrentWindowsUser); }
            }

            public string ServerName
            {
                get { return _serverName; }
            }

            public bool UseWindowsAuthentication
            {
                get { return _useWindowsAuthentication; }
            }

            public string ProjectName
            {
                get { return _projectName; }
            }

            public string UserId
            {
                get { return _userId; }
            }

            public string Password
            {
                get { return _password; }
            }
        }


        #endregion

        #region OpenCommandBase Methods

        protected sealed override IEnumerable GetResourcesFromFiles(string[] filenames)
        {
            // A null file list yields an empty array instead of throwing.
            if (filenames == null)
                return new ObjectID[0];

            ArrayList ids = new ArrayList(filenames.Length);
            foreach (string filename in filenames)
            {
                ids.Add(new FileProjectId(filename));
            }
            // The ids are returned as a typed FileProjectId array, one entry per file name, in the
            // order given.
            return ids.ToArray(typeof(FileProjectId)) as FileProjectId[];
        }

        /// <summary>
        /// Only the two id types above are accepted; any other object, including null, raises
        /// ArgumentException.
        /// </summary>
        protected sealed override void OpenResource(object objectId)
        {
            if (objectId is FileProjectId)
            {
                OpenFileProject(objectId as FileProjectId);
                return;
            }

            if (objectId is ServerProjectId)
            {
                OpenServerProject(objectId as ServerProjectId);
                return;
            }
            throw new ArgumentException("The type of id is not supported.", "objectId");
        }

        private void OpenFileProject(FileProjectId id)
        {

            // For files, the name and location are both the path, and the friendly name appends "
            // - File" (for example "proj.xml - File"). No server name or credentials are set here,
            // so ShowProject passes whatever defaults the item holds to the editor.
            item = new RecentInfoItem
                              {
                                  Id = Guid.NewGuid(),
                                  Location = id.FileName,
                                  Name = id.FileName,
                                  FriendlyName = id.FileName + " - File",
                                  TimeofSave = DateTime.Now
                              };

            Project prj = ProjectRepository.Instance.GetProject(id.FileName);
            ShowProject(prj);
        }
        private void OpenServerProject(ServerProjectId id)
        {

            // For server projects, the friendly name joins the project and server names, for
            // example "Sales - srv1", and the item keeps the credentials so the project can be
            // reopened from the recent list.
            item = new RecentInfoItem
                           {
                               Id = Guid.NewGuid(),
                               Credentials = id.Credentials,
                               ServerName = id.ServerName,
                               Location = id.ServerName,
                               Name = id.ProjectName,
                               FriendlyName = id.ProjectName + " - " + id.ServerName,
                               TimeofSave = DateTime.Now
                           };

            Project prj =
                ProjectRepository.Instance.GetProject(id.ProjectName, id.ServerName, id.Credentials);
            ShowProject(prj);
        }
        /// <summary>
        /// Logs in to the security service and then asks the repository for the projects matching
        /// the search. A nonzero login result is raised as a login exception carrying that code.
        /// URI, web and SOAP failures are turned into friendly exceptions for the dialog.
        /// </summary>
        private ResourceDescriptor[] CreateResourceCollection(string server, string search, Credentials credentials)
        {
            try
            {
                int result;

                // Delegation for requests follows the Windows authentication setting of the
                // supplied credentials.
                var service = new SecurityService(server) {UseDelegationForRequests = credentials.UseWindowsAuthentication};
                string sessionId = service.Login(credentials.UserName, credentials.Password, out result);

                if (result != 0)
                {
                    throw new OnlineConsultantLoginException(result);
                }

                return ProjectRepository.GetProjectList(server, credentials,sessionId, search);
            }
            catch (UriFormatException err)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(err);
            }
            catch (System.Net.WebException err)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(err);
            }
            catch (System.Web.Services.Protocols.SoapException err)
            {
                throw OcmsFriendlyExceptionFactory.CreateException(err);
            }
        }
        /// <summary>
        /// Builds the editor, adds the recent item to the host's list, opens the editor, and then
        /// applies the item's server and credentials. A friendly exception at any step is shown on
        /// the main form and closes an editor that was already created. Other exceptions propagate
        /// to the caller.
        /// </summary>
        private void ShowProject(Project p)
        {
            Editors.WorkflowEditor editor = null;
            try
            {
                editor = new Editors.WorkflowEditor(p, WorkflowEditor.HostApp);
                WorkflowEditor.HostApp.AddResourceToList(item, (IEditorPlugin)plugin);
                WorkflowEditor.HostApp.Forms.Add(editor, plugin);
                editor.SetUserSetting(item.ServerName, item.Credentials);
            }
            catch (OcmsFriendlyException err)
            {
                err.Show(OcmsFrameworkFacade.Instance.MainForm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (editor != null)
                {
                    editor.Close();
                }
            }
        }

        /// <summary>
        /// Turns the server's project list into list view rows of name, text and description. Each
        /// row's Tag is a ServerProjectId, the id type that OpenResource sends to
        /// OpenServerProject.
        /// </summary>
        protected override ResourceData GetResourcesFromServer(string server, Credentials credentials, string searchText)
        {
            ResourceData resourceData;
            ResourceDescriptor[] projList = CreateResourceCollection(server, searchText, credentials);

            var itemsCol = new ArrayList(projList.Length);
            for (int i = 0; i < projList.Length; i++)
            {
                ResourceDescriptor resourceDescriptor = projList[i];
                //don't show PREVIEW projects, we store those on the server for check out
                //purpose only. 
                if ((resourceDescriptor.Name != null) && !resourceDescriptor.Name.StartsWith("OCMS_Preview"))
                {
                    var listItem = new ListViewItem(new string[] { resourceDescriptor.Name, resourceDescriptor.Text, resourceDescriptor.Description });
                    listItem.Tag = new ServerProjectId(server, resourceDescriptor.Name, credentials);
                    itemsCol.Add(listItem);
                }
            }
            resourceData = new ResourceData(itemsCol.ToArray(typeof(ListViewItem)) as ListViewItem[], credentials, server);
            return resourceData;
        }

        protected override ResourceSelector GetResourceSelector(GetResourcesFromFilesDelegate getResourcesFromFilesDelegate, GetResourcesFromServerDelegate getResourcesFromServerDelegate)
        {
            // The file side of the selector offers only .xml files.
            return new ProjectSelector(getResourcesFromServerDelegate, getResourcesFromFilesDelegate, _configuration) { FileFilter = "Xml Files |*.xml" };
        }

        #endregion
    }
}
