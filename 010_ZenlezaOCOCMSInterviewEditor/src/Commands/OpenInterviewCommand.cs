/*
 * Lets the user pick questionnaires from a server or from files and opens each chosen one in the
 * interview editor. GetResourceSelector builds an InterviewSelector from two delegates, one for
 * server listings and one for file listings. GetResourcesFromServer stores the server and
 * credentials in fields, and GetResourcesFromFiles clears them. OpenResource later reads those
 * fields, so whichever listing ran last decides what source the opened questionnaire and its
 * recent-list entry record.
 */
using System.Collections;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.InterviewEditor.Properties;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.OCMS.Plugins.RecentInformation;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    /// <summary>
    ///     Command for opening interview
    /// </summary>
    public class OpenInterviewCommand : OpenCommandBase
    {
        /// <summary>
        /// Bound to the Questionnaire content type, so both server and file listings return only
        /// questionnaires.
        /// </summary>
        private readonly ResourceSelectorFacade _resourceSelectorFacade;
        private readonly IEditorPlugin          _plugin;
        /// <summary>
        /// Holds the credentials of the last server listing; it is null after a file listing or
        /// before any listing.
        /// </summary>
        private Credentials                     _credentuals;
        private string                          _server;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="allowOpenFromFile">Allow opening from file</param>
        /// <param name="allowMultiselect">Allow selecting multiple files</param>
        /// <param name="configuration">Configuration</param>
        /// <param name="plugin">Plugin</param>
        /// <param name="parent">Parent form</param>
        public OpenInterviewCommand(bool allowOpenFromFile, bool allowMultiselect, IConfigurationSection configuration, IEditorPlugin plugin, Form parent) : base(allowOpenFromFile,
                                                                                                                                                              allowMultiselect,
                                                                                                                                                              configuration,
                                                                                                                                                              parent)
        {
            _plugin               = plugin;
            _resourceSelectorFacade = new ResourceSelectorFacade(ContentTypeIds.Questionnaire);
        }


        protected override ResourceData GetResourcesFromServer(string server, Credentials credentials, string searchText)
        {
            // Stored so that a later OpenResource can attach this server and these credentials to
            // the questionnaire and its recent-info item.
            _credentuals = credentials;
            _server      = server;

            return _resourceSelectorFacade.GetResourcesFromServer(server, credentials, searchText);
        }


        protected override IEnumerable GetResourcesFromFiles(string[] filenames)
        {
            // Cleared so that a resource picked from files is not tagged with the server of an
            // earlier server listing.
            _server = null;
            _credentuals = null;
            return _resourceSelectorFacade.GetResourcesFromFiles(filenames);
        }


        protected override void OpenResource(object tag)
        {
            // The tag must be a ContentId; any other type makes this cast throw
            // InvalidCastException.
            ContentId contentIdInfo = (ContentId) tag;

            //  storing recent information
            RecentInfoItem recentInfoItem = RecentInfoContainer.CreateRecentInfoItemFromContentIdInfo(contentIdInfo.Name,
                                                                                                       _server,
                                                                                                       contentIdInfo.Location,
                                                                                                       _credentuals);
            // Opening a resource relies on _server and _credentuals having been set by
            // GetResourcesFromServer; for items picked from files both are null.
            IQuestionnaire questionnaire = ResourceStore.GetQuestionnaire(contentIdInfo);
            // Records where the questionnaire came from; both values are null when it was picked
            // from files.
            questionnaire.LastUsedServer = _server;
            questionnaire.LastCredentials = _credentuals;

            // The using block disposes the editor command as soon as Execute returns.
            using (ShowInterviewEditorCommand command = new ShowInterviewEditorCommand(questionnaire))
            {
                command.Execute();
            }

            // Runs only after the editor command has executed, so if GetQuestionnaire or Execute
            // throws, no recent entry is added.
            InterviewEditorPlugin.HostApp.AddResourceToList(recentInfoItem, _plugin);
        }


        protected override ResourceSelector GetResourceSelector(GetResourcesFromFilesDelegate getResourcesFromFilesDelegate,
                                                                GetResourcesFromServerDelegate getResourcesFromServerDelegate)
        {
            // The server delegate comes first here, which is the reverse of this method's
            // parameter order.
            InterviewSelector selector = new InterviewSelector(getResourcesFromServerDelegate, getResourcesFromFilesDelegate, _configuration);
            string            extenstions = ContentTypeFacade.GetFileExtensionsForFilter(ContentTypeIds.Questionnaire);
            // The questionnaire file extensions are inserted into the OpenFormFilter format string
            // to build the selector's file filter.
            selector.FileFilter = string.Format(Resources.OpenFormFilter, extenstions);

            return selector;
        }
    }
}
