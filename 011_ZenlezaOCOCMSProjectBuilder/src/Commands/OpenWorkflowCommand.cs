/*
 * Lets the user pick projects from a server or from files and opens each one in an editor. The
 * base command fetches items through the selector built here, which calls one of the two fetch
 * overrides, and then calls OpenResource for each chosen item. A server fetch stores the server
 * and credentials in fields so that OpenResource can copy them onto the project and onto its
 * recent-list entry. A file fetch clears those fields, so projects opened from files carry a null
 * server and null credentials.
 */
using System.Collections;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.OCMS.Plugins.RecentInformation;

namespace Zenleza.OC.OCMS.ProjectBuilder.Commands
{
    internal class OpenWorkflowCommand : OpenCommandBase
    {

        #region Properties and Fields

        private readonly ProjectBuilderPlugin _plugin;
        private readonly ResourceSelectorFacade _resourceSelectorFacade;
        private string _server;
        private Credentials _credentials;

        #endregion

        #region Constructors

        public OpenWorkflowCommand(bool allowOpenFromFile, bool allowMultiselect, ProjectBuilderPlugin plugin, IConfigurationSection configuration, Form parent)
            : base(allowOpenFromFile, allowMultiselect, configuration, parent)
        {
            _plugin = plugin;
            // Created for the project content type, and both fetch overrides go through this one
            // instance.
            _resourceSelectorFacade = new ResourceSelectorFacade(ContentTypeIds.Project);
        }

        #endregion

        protected override ResourceData GetResourcesFromServer(string server, Credentials credentials, string searchText)
        {
            // The server and credentials are kept so that a later OpenResource can stamp them on
            // the project and on its recent-list entry.
            _credentials = credentials;
            _server = server;
            return _resourceSelectorFacade.GetResourcesFromServer(server, credentials, searchText);
        }

        protected override IEnumerable GetResourcesFromFiles(string[] filenames)
        {
            // Cleared so that opening from a file does not reuse the server and credentials of an
            // earlier server listing.
            _server = null;
            _credentials = null;
            return _resourceSelectorFacade.GetResourcesFromFiles(filenames);
        }

        protected override void OpenResource(object tag)
        {
            // The selector passes back the chosen item's tag, which must be a ContentId, or the
            // cast throws InvalidCastException.
            var contentId = (ContentId) tag;
            var project = ResourceStore.GetProject(contentId);
            project.LastCredentials = _credentials;
            project.LastUsedServer = _server;
            // getRecentInfoItem before we load - loading may alter idetifier.
            var recentItem = RecentInfoContainer.CreateRecentInfoItemFromContentIdInfo(contentId.Name, _server,
                                                                                       contentId.Location, _credentials);

            var editor = ProjectBuilderPlugin.CreateEditor(project);
            // The recent entry is added before the editor is shown, and it uses the values
            // captured before CreateEditor ran.
            ProjectBuilderPlugin.HostApp.AddResourceToList(recentItem, _plugin);
            OcmsFrameworkFacade.Instance.ShowForm(editor, _plugin, true);
        }
        /// <summary>
        /// Returns a resource selector for this open command.
        /// </summary>
        protected override ResourceSelector GetResourceSelector(GetResourcesFromFilesDelegate getResourcesFromFilesDelegate, GetResourcesFromServerDelegate getResourcesFromServerDelegate)
        {
            // The selector receives both fetch delegates, with the server delegate first in
            // ProjectSelector's argument order, plus the shared configuration.
            ResourceSelector selector = new ProjectSelector(getResourcesFromServerDelegate, getResourcesFromFilesDelegate, _configuration);
            // The dialog filter is filled with the project file extensions, so browsing by file
            // offers project files.
            selector.FileFilter = string.Format(Properties.Resources.OpenFileFilter, ContentTypeFacade.GetFileExtensionsForFilter(ContentTypeIds.Project));
            return selector;
        }
    }
}
