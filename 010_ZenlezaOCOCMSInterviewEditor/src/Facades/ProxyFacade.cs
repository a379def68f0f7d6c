using System;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.InterviewEditor.Commands;
using Zenleza.OC.OCMS.Plugins;

namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
    /// <summary>
    /// Links the workflow editor's interview proxies to questionnaires: registering lets the user
    /// pick a questionnaire on the proxy's server and fills the proxy from it; opening shows the
    /// proxy's questionnaire in an editor. Server and login travel in the proxy's properties.
    /// </summary>
    public sealed class ProxyFacade
    {
        public static readonly ProxyFacade Instance = new ProxyFacade();

        private ProxyFacade()
        {
        }

        /// <summary>
        /// Asks for a questionnaire and names the proxy after it, with the purposes it uses.
        /// False when the user picks none or the proxy cannot take a name.
        /// </summary>
        public bool RegisterProxy(IInterviewProxy proxy)
        {
            if (proxy == null)
            {
                throw new ArgumentNullException("proxy");
            }
            InterviewProxyWrapper wrapper = proxy as InterviewProxyWrapper;
            AbstractSimpleInterviewProxy target = (wrapper != null ? wrapper.InnerProxy : proxy) as AbstractSimpleInterviewProxy;
            if (target == null)
            {
                return false;
            }

            IConfigurationService configService = (IConfigurationService)OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService));
            // The selector takes no null login: a proxy without one starts from an empty login.
            AttachInterviewCommand command = new AttachInterviewCommand(proxy.Properties["servername"],
                GetCredentials(proxy) ?? new Credentials(string.Empty, string.Empty, null, false, false),
                configService.GetConfigurationSection(InterviewEditorPlugin.ResourceDialogConfigSectionName, false), OcmsFrameworkFacade.Instance.MainForm);
            command.Execute();
            if (command.ID == null)
            {
                return false;
            }

            IQuestionnaire questionnaire = ResourceStore.GetQuestionnaire(command.ID);
            target.DisplayName = command.ID.Name;
            foreach (string purposeName in questionnaire.GetAllUsedPurposesInQuestionnaire())
            {
                if (!proxy.PurposeNames.Contains(purposeName))
                {
                    proxy.PurposeNames.Add(purposeName);
                }
            }
            return true;
        }

        /// <summary>
        /// Opens the proxy's questionnaire from its server in a new editor.
        /// </summary>
        public void OpenProxy(IInterviewProxy proxy)
        {
            if (proxy == null)
            {
                throw new ArgumentNullException("proxy");
            }
            string server = proxy.Properties["servername"];
            Credentials credentials = GetCredentials(proxy);
            IContentEnvironment<Design.Interview.Interface.Nodes.IRootnode> environment = ContentEnvironmentFactory.Instance.Create(server, credentials);
            foreach (ContentId id in environment.GetList(ContentTypeIds.Questionnaire, proxy.DisplayName))
            {
                if (string.Compare(id.Name, proxy.DisplayName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    IQuestionnaire questionnaire = ResourceStore.GetQuestionnaire(id);
                    questionnaire.LastUsedServer = server;
                    questionnaire.LastCredentials = credentials;
                    using (ShowInterviewEditorCommand command = new ShowInterviewEditorCommand(questionnaire))
                    {
                        command.Execute();
                    }
                    return;
                }
            }
            throw new QuestionnaireNotFoundException(proxy.DisplayName);
        }

        /// <summary>
        /// The login stored in the proxy by InterviewProxyFactory, or null when it holds none.
        /// </summary>
        private static Credentials GetCredentials(IInterviewProxy proxy)
        {
            if (proxy.Properties["username"] == null && proxy.Properties["useWindowsAuthentication"] == null)
            {
                return null;
            }
            return new Credentials(proxy.Properties["username"], proxy.Properties["password"], proxy.Properties["domain"],
                                   string.Equals(proxy.Properties["useWindowsAuthentication"], bool.TrueString, StringComparison.OrdinalIgnoreCase),
                                   string.Equals(proxy.Properties["useCurrentWindowsUser"], bool.TrueString, StringComparison.OrdinalIgnoreCase));
        }
    }
}
