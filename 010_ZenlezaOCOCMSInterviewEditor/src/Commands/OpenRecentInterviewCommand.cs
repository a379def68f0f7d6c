/*
 * Reopens a recent questionnaire in one of two ways, chosen by the entry. With a server name, that
 * server's questionnaire list is searched; without one, the stored Location is read as a file. The
 * first hit is shown through a ShowInterviewEditorCommand, which is disposed right after it runs,
 * and the entry is then handed back to the host's recent list.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.OCMS.Plugins.RecentInformation;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    /// <summary>
    /// Reopens a questionnaire from the recent list, from its server or from its file. An entry
    /// that can no longer be opened is taken off the recent list and the menu.
    /// </summary>
    internal class OpenRecentInterviewCommand : OpenRecentCommandBase
    {
        /// <summary>
        /// Bound to the questionnaire content type; only the file branch uses it.
        /// </summary>
        private readonly ResourceSelectorFacade _resourceSelectorFacade = new ResourceSelectorFacade(ContentTypeIds.Questionnaire);

        public OpenRecentInterviewCommand(IEditorPlugin plugin, RecentInfoItem itemInformation)
            : base(plugin, itemInformation)
        {
        }

        protected override void OpenAndRunResource()
        {
            if (!string.IsNullOrEmpty(_itemToOpen.ServerName))
            {
                IContentEnvironment<IRootnode> environment = ContentEnvironmentFactory.Instance.Create(_itemToOpen.ServerName, _itemToOpen.Credentials);
                foreach (ContentId contentId in environment.GetList(ContentTypeIds.Questionnaire, _itemToOpen.Name))
                {
                    // GetList is given the name, but each result is compared again ignoring case,
                    // so only the same name opens. An entry named Intake opens intake and skips
                    // Intake2.
                    if (string.Compare(contentId.Name, _itemToOpen.Name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        IQuestionnaire questionnaire = ResourceStore.GetQuestionnaire(contentId);
                        questionnaire.LastUsedServer = _itemToOpen.ServerName;
                        questionnaire.LastCredentials = _itemToOpen.Credentials;
                        Open(questionnaire);
                        return;
                    }
                }
            }
            else
            {
                // The Location goes through ConvertToRightPath first. Of the items read, the first
                // whose Name is an existing file is opened and the rest are ignored.
                foreach (ContentId contentId in _resourceSelectorFacade.GetResourcesFromFiles(new[] { ConvertToRightPath(_itemToOpen.Location) }))
                {
                    if (File.Exists(contentId.Name))
                    {
                        Open(ResourceStore.GetQuestionnaire(contentId));
                        return;
                    }
                }
            }

            // Reached when the server lists no matching name, no listed file exists, or either
            // lookup returns nothing at all.
            MessageBox.Show("The questionnaire cannot be found any more: " + _itemToOpen.FriendlyName, "Open recent questionnaire");
            // The executing assembly's name is the key under which both the stored recent item and
            // its menu entry are removed.
            string pluginAssembly = Assembly.GetExecutingAssembly().GetName().Name;
            RecentInfoContainer.RemoveRecentInfoItem(pluginAssembly, _itemToOpen);
            InterviewEditorPlugin.HostApp.RemoveNoneValidRecentMenuItem(_itemToOpen.FriendlyName, pluginAssembly);
        }

        private void Open(IQuestionnaire questionnaire)
        {
            using (ShowInterviewEditorCommand command = new ShowInterviewEditorCommand(questionnaire))
            {
                command.Execute();
            }
            // Runs after the editor command has executed and been disposed, whichever branch
            // opened the questionnaire.
            InterviewEditorPlugin.HostApp.AddResourceToList(_itemToOpen, _plugin);
        }
    }
}
