/*
 * Lets the user pick one questionnaire from a server and remembers its content id. Execute opens
 * an InterviewSelector modally, and the selector calls back into GetInterviewsFromServer with the
 * server, credentials and search text it currently holds. That callback builds a ResourceData
 * around a lazily enumerated list of rows, one per questionnaire on the server. Only a dialog that
 * closes with OK sets ID; after a cancel, ID keeps its earlier value, which is null on a fresh
 * instance.
 */
using System.Collections.Generic;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    /// <summary>
    /// Read-only command: ModifiesState is false, because choosing an interview changes nothing in
    /// the open document.
    /// </summary>
    public class AttachInterviewCommand : ICommand
    {
        private readonly IConfigurationSection _configurationSection;
        private readonly Form _parentForm;
        /// <summary>
        /// The initial search text for the selector. The only public constructor passes null here,
        /// so the dialog opens with no search text.
        /// </summary>
        private readonly string _interviewName;
        private Credentials _credentials;
        private readonly string _servername;
        /// <summary>
        /// Replaced by a new environment every time the selector enumerates a result list, so it
        /// always belongs to the most recent query.
        /// </summary>
        private IContentEnvironment<IRootnode> _contentEnvironment;
        private ContentId _contentId;
        /// <summary>
        /// Fixed to questionnaires, so GetList never returns content of any other type.
        /// </summary>
        private readonly ContentTypeId _contentTypeId = ContentTypeIds.Questionnaire;

        private AttachInterviewCommand(string interviewName, string servername, Credentials credentials, IConfigurationSection configurationSection, Form parentForm)
        {
            _interviewName = interviewName;
            _configurationSection = configurationSection;
            _parentForm = parentForm;
            _servername = servername;
            _credentials = credentials;
        }

        public AttachInterviewCommand(string servername, Credentials credentials, IConfigurationSection configurationSection, Form parentForm)
            : this(null, servername, credentials, configurationSection, parentForm)
        {
        }

        public ContentId ID
        {
            get { return _contentId; }
        }

        public void Execute()
        {
            // The selector is disposed as soon as the dialog closes, whether or not the user
            // confirmed a choice.
            using (InterviewSelector selector = new InterviewSelector(GetInterviewsFromServer, _configurationSection))
            {
                selector.MultiSelect = false;
                selector.Server = _servername;
                selector.Credentials = _credentials;
                selector.SearchText = _interviewName;
                if (selector.ShowDialog(_parentForm) == DialogResult.OK)
                {
                    // Because MultiSelect is off, the first selected resource is the whole
                    // selection. The cast expects the selector to return the ContentId values
                    // stored in each row's Tag.
                    _contentId = (ContentId) selector.FirstResource;
                }
            }
        }

        public bool ModifiesState
        {
            get { return false; }
        }

        private ResourceData GetInterviewsFromServer(string server, Credentials credentials, string searchText)
        {
            return new ResourceData(GetListFromServer(searchText, server, credentials), credentials, server);
        }

        /// <summary>
        /// Runs as an iterator, so the content environment is created and queried only when the
        /// returned sequence is first enumerated, not when ResourceData is constructed.
        /// </summary>
        private IEnumerable<ListViewItem> GetListFromServer(string searchText, string server, Credentials credentials)
        {
            _contentEnvironment = ContentEnvironmentFactory.Instance.Create(server, credentials);
            foreach (ContentId instrument in _contentEnvironment.GetList(_contentTypeId, searchText))
            {
                string[] lvi = new string[3];
                lvi[0] = instrument.Name;
                lvi[1] = instrument.FriendlyName;
                lvi[2] = instrument.Description;
                ListViewItem result = new ListViewItem(lvi);
                // Keeps the ContentId on the row so the selected item can be turned back into an
                // id once the dialog closes.
                result.Tag = instrument;
                yield return result;
            }
        }
    }
}
