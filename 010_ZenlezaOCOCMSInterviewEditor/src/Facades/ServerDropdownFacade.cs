/*
 * Caches, per server, the data sources with their data item names, along with a ListBox of the
 * source names for picking one. Both caches are keyed by the upper-cased server name, so "srv1"
 * and "SRV1" share an entry. A single lazily created instance gets its configuration service from
 * the framework. GetContentEnvironment asks for the server and credentials and records them, and
 * the Get...List methods fetch lists from the server's transfer web service. AddServerWithList
 * then stores a list, and GenerateDataItemCollection turns a chosen source into items for a node.
 * Web and SOAP errors from the service are shown in message boxes and become null results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Zenleza.OC.OCMS.InterviewEditor.OcDataSource;
using Zenleza.OC.Design.Interview.Business.DatasourceObject;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.OCMS.Plugins;

namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
    /// <summary>
    /// Be the only one point of read, refresh and save for data relation with Server dropdown
    /// </summary>
    internal class ServerDropdownFacade
    {
        public static ServerDropdownFacade _instance;
        /// <summary>
        /// Both dictionaries are filled together in AddServerWithList, so they always hold the same
        /// keys.
        /// </summary>
        private Dictionary<string, DataSourceAndDataItemsName[]> _dict;
        private Dictionary<string, ListBox> _dictBox;
        private readonly IConfigurationService _configurationService;

        public ServerDropdownFacade(IConfigurationService configurationService)
        {
            _configurationService = configurationService;
            _dict = new Dictionary<string, DataSourceAndDataItemsName[]>();
            _dictBox = new Dictionary<string, ListBox>();
        }

        public static ServerDropdownFacade Instance
        {
            get
            {
                // The instance is created on first access, using the configuration service taken
                // from the framework at that moment.
                if (_instance == null)
                {
                    var conf = (IConfigurationService)(OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService)));
                    _instance = new ServerDropdownFacade(conf);
                }

                return _instance;
            }
        }
                
        public bool HasServerOnCache(string serverName)
        {
            // Only this lookup tolerates a null or empty name. The other lookups call
            // ToUpperInvariant on the name directly.
            if (string.IsNullOrEmpty(serverName))
            {
                return false;
            }
            string serverNameInUpperInvariant = serverName.ToUpperInvariant();
            return _dict.ContainsKey(serverNameInUpperInvariant);
        }

        public DataSourceAndDataItemsName[] GetCollection(string serverName)
        {
            string serverNameInUpperInvariant = serverName.ToUpperInvariant();
            if (_dict.ContainsKey(serverNameInUpperInvariant))
            {
                return _dict[serverNameInUpperInvariant];
            }
            // A null return means the server has not been cached yet.
            return null;
        }

        public ListBox GetDropDownBox(string serverName)
        {
            string serverNameInUpperInvariant = serverName.ToUpperInvariant();
            if (_dictBox.ContainsKey(serverNameInUpperInvariant))
            {
                return _dictBox[serverNameInUpperInvariant];
            }
            return null;
        }

        internal void AddServerWithList(string serverName, DataSourceAndDataItemsName[] list)
        {
            if (list == null)
            {
                // A null list leaves both caches untouched, so HasServerOnCache stays false for
                // that server.
                return;
            }
            string serverNameInUpperInvariant = serverName.ToUpperInvariant();

            // Dictionary.Add throws an ArgumentException on an existing key, so a server must not
            // already be cached when this is called. If the call throws, neither dictionary gains
            // the entry.
            _dict.Add(serverNameInUpperInvariant, list);
            _dictBox.Add(serverNameInUpperInvariant, CreateDropDown(list));
        }

        private ListBox CreateDropDown(DataSourceAndDataItemsName[] collection)
        {
            var dropDownBox = new ListBox();
            string[] listToAdd = collection.Select(t => t.DataSourceName).ToArray();
            // The placeholder takes index 0, which shifts every data source by one. The first
            // entry of the collection appears at list index 1.
            dropDownBox.Items.Add("-------");
            dropDownBox.Items.AddRange(listToAdd);
            // The box only ever shrinks, down to the height its items need. It is never made
            // taller than its default.
            if (dropDownBox.Height > dropDownBox.PreferredHeight)
            {
                dropDownBox.Height = dropDownBox.PreferredHeight;
            }
            dropDownBox.SelectedIndex = 0;
            return dropDownBox;
        }

        public DataItemCollection GenerateDataItemCollection(string dataSourceName, DataSourceAndDataItemsName[] collection, INode node)
        {
            // Names are matched case-insensitively, and the item names of the first match are
            // used. dataSourceName must appear in the collection.
            string[] dataItemCollection = collection
                .Where(t => string.Compare(t.DataSourceName, dataSourceName, StringComparison.OrdinalIgnoreCase) == 0)
                .Select(t => t.DataItemNameCollection).FirstOrDefault();
            var dItems = new DataItemCollection(node);
            foreach (var dataItemName in dataItemCollection)
            {
                dItems.Add(new DataItemProperty(dataItemName));
            }
            // The stored name is the argument as given, not the casing found in the collection.
            dItems.DataSourceName = dataSourceName;
            return dItems;
        }

        /// <summary>
        /// Returns true when the caller should stop: either the dialog was cancelled or creating
        /// the environment failed, and in both cases contentEnvironment is null. Returns false on
        /// success, with the environment and server set. On cancel, server is left as passed in.
        /// </summary>
        public bool GetContentEnvironment(Design.Interview.Business.Nodes.Interview.Questionnaire questionnaire, out IContentEnvironment<IRootnode> contentEnvironment, ref string server)
        {
            var section = _configurationService.GetConfigurationSection("ResourceDialogs", false);
            using (var dlg = new Design.Common.Controls.ServerUserNamePasswordDialog(section))
            {
                dlg.ServerName = questionnaire.LastUsedServer;
                dlg.Credentials = questionnaire.LastCredentials;

                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    contentEnvironment = null;
                    return true;
                }

                try
                {
                    contentEnvironment = ContentEnvironmentFactory.Instance.Create(dlg.ServerName, dlg.Credentials);
                    // Keeps the environment name after its first seven characters. For example, a
                    // 20-character name yields its last 13 characters.
                    server = contentEnvironment.Name.Substring(7, contentEnvironment.Name.Length - 7);
                    // The server and credentials are written back only after the environment is
                    // created, so the next dialog is pre-filled with values that worked.
                    questionnaire.LastUsedServer = dlg.ServerName;
                    questionnaire.LastCredentials = dlg.Credentials;

                    // Also records the server and credentials in the recent-resources
                    // configuration, and adds the server to its list.
                    var configurationSection = new RecentUsedResourceConfigurationSection(section);
                    configurationSection.LastServer = dlg.ServerName;
                    configurationSection.Credentials = dlg.Credentials;
                    configurationSection.AddServer(dlg.ServerName);
                }
                catch (OcmsFriendlyException ex)
                {
                    contentEnvironment = null;
                    server = string.Empty;

                    ex.Show(null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return true;
                }
            }
            return false;
        }

        public DataSourceAndDataItemsName[] GetCategoryList(IContentEnvironment<IRootnode> contentEnvironment)
        {
            // The Transfer is disposed when the block ends. A using statement accepts a null
            // resource, so a null from GetTransferService falls through to return null.
            using (var transfer = GetTransferService(contentEnvironment))
            {
                if (transfer != null)
                {
                    return CallTransfer(() => transfer.GetListOfDataSource());
                }
            }
            return null;
        }

        public DataSourceAndDataItemsName[] GetInputParametersList(IContentEnvironment<IRootnode> contentEnvironment)
        {
            using (var transfer = GetTransferService(contentEnvironment))
            {
                if (transfer != null)
                {
                    return CallTransfer(() => transfer.GetListOfInputParamsFromDataSources());
                }
            }
            return null;
        }

        public DataSourceAndDataItemsName[] GetListOfDataSourceAndParamWithPrefix(IContentEnvironment<IRootnode> contentEnvironment,
            string attributePrefix, string inputParamPrefix)
        {
            using (var transfer = GetTransferService(contentEnvironment))
            {
                if (transfer != null)
                {
                    return CallTransfer(() => transfer.GetListOfDataSourceAndParamWithPrefix(attributePrefix, inputParamPrefix));
                }
            }
            return null;
        }

        /// <summary>
        /// Each fetch goes through this wrapper. A WebException shows its own message, and a
        /// SoapException is reported as the server lacking datasource support; both lead to a null
        /// result.
        /// </summary>
        private static DataSourceAndDataItemsName[] CallTransfer(Func<DataSourceAndDataItemsName[]> call)
        {
            try
            {
                return call();
            }
            catch (System.Net.WebException ex)
            {
                MessageBox.Show(ex.Message, "Datasource error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            catch (System.Web.Services.Protocols.SoapException)
            {
                MessageBox.Show("This server does not support datasources.", "Datasource error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }

        internal Transfer GetTransferService(IContentEnvironment<IRootnode> contentEnvironment)
        {
            if (contentEnvironment == null)
            {
                throw new ArgumentNullException("contentEnvironment");
            }
            try
            {
                var transfer = new Transfer();
                // Only the default Questionnaire store, when it is a runtime store with a
                // web-service location, supplies the transfer URL. Any other store gives null.
                var qstContentStore = (contentEnvironment as OcRuntimeContentEnvironment).GetDefaultContentStore(Design.Interview.Business.ImportExport.ContentTypeIds.Questionnaire) as
                    RuntimeContentStore<Design.Interview.Business.ImportExport.Locations.OcWsContentLocation>;

                if (qstContentStore != null)
                { 
                    var url = qstContentStore.Location.GetTransferServiceLocation().GetUri();
                    transfer.Url = url;
                    // Windows authentication on the store maps to sending the default credentials.
                    // Otherwise none are set.
                    transfer.UseDefaultCredentials = qstContentStore.Credentials.UseWindowsAuthentication;                   
                    return transfer;
                }                              
                return null;
            }
            catch (System.Net.WebException ex)
            {
                MessageBox.Show(ex.Message, "Datasource error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            catch (System.Web.Services.Protocols.SoapException)
            {
                MessageBox.Show("This server does not support datasources.", "Datasource error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }
    }
}
