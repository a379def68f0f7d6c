#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Localization;

#endregion Using Directives

namespace Zenleza.OC.Design.Common.Controls.ResourceSelector
{
    /// <summary>
    /// This class is used to provide a simple resource selection UI that
    /// has the ability to open a file from a file system, search a
    /// remote Omnicenter instance using files that contain resource keys.
    /// </summary>
    public partial class ResourceSelector : Form
    {
        /// <summary>
        /// Captures the server, credentials and search text on the UI thread, so the background
        /// worker never reads controls from its own thread.
        /// </summary>
        private class SearchInfo
        {
            #region Local Variables

            private readonly Credentials _credentials;
            private readonly string _searchText;
            private readonly string _server;

            #endregion Local Variables

            #region Constructors

            public SearchInfo(string server, Credentials credentials, string searchText)
            {
                _server = server;
                _credentials = credentials;
                _searchText = searchText;
            }

            #endregion Constructors

            #region Public Properties

            public Credentials Credentials
            {
                get { return _credentials; }
            }

            public string Server
            {
                get { return _server; }
            }

            public string SearchText
            {
                get { return _searchText; }
            }

            #endregion Public Properties
        }

        private class ListViewItemComparer : IComparer
        {
            #region Local Variables

            private readonly bool _ascending;
            private readonly int _column;

            #endregion Local Variables

            #region Constructors

            public ListViewItemComparer(int column, bool ascending)
            {
                _column = column;
                _ascending = ascending;
            }

            #endregion Constructors

            #region Public Properties

            public int Column
            {
                get { return _column; }
            }

            public bool Ascending
            {
                get { return _ascending; }
            }

            #endregion Public Properties

            #region IComparer Members

            public int Compare(object x, object y)
            {
                if (_ascending)
                {
                    // Each item needs a subitem at the sorted column, or the indexer throws.
                    // String.Compare here is culture-sensitive and case-sensitive.
                    return String.Compare(((ListViewItem)x).SubItems[_column].Text, ((ListViewItem)y).SubItems[_column].Text);
                }
                else
                {
                    // Negating flips the order: "a" against "b" gives a negative result ascending
                    // and a positive one descending.
                    return String.Compare(((ListViewItem)x).SubItems[_column].Text, ((ListViewItem)y).SubItems[_column].Text)*-1;
                }
            }

            #endregion IComparer Members
        }

        #region Local Variables

        private readonly IConfigurationSection _configurationSection;
        private readonly GetResourcesFromFilesDelegate _getResourceFromFilesDelegate;
        private readonly GetResourcesFromServerDelegate _getResourceFromServerDelegate;
        private readonly RecentUsedResourceConfigurationSection _recentUsedConfiguration;
        private string _password;
        private ResourceData _resourceData;
        private IEnumerable _resources;
        private string _server;
        private string _domain;
        private string _username;
        private bool _useWindowsAuthentication;
        private bool _useCurrentWindowsUser;

        #endregion Local Variables

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceSelector"/> class.
        /// </summary>
        public ResourceSelector()
        {
            // Only builds the controls; the delegates and configuration stay null.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceSelector"/> class.
        /// </summary>
        /// <param name="getResourceFromServerDelegate">The get resource from server delegate.</param>
        /// <param name="configuration">The configuration.</param>
        public ResourceSelector(GetResourcesFromServerDelegate getResourceFromServerDelegate, IConfigurationSection configuration)
            : this(getResourceFromServerDelegate, null, configuration)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceSelector"/> class.
        /// </summary>
        /// <param name="getResourceFromServerDelegate">The get resource from server delegate.</param>
        /// <param name="getResourceFromFilesDelegate">The get resource from files delegate.</param>
        /// <param name="configuration">The configuration.</param>
        public ResourceSelector(GetResourcesFromServerDelegate getResourceFromServerDelegate, GetResourcesFromFilesDelegate getResourceFromFilesDelegate, IConfigurationSection configuration)
        {
            // The server delegate and configuration are required; the file delegate may be null.
            if (getResourceFromServerDelegate == null)
            {
                throw new ArgumentNullException("getResourceFromServerDelegate");
            }
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }
            _getResourceFromServerDelegate = getResourceFromServerDelegate;
            _getResourceFromFilesDelegate = getResourceFromFilesDelegate;
            // Controls exist only after InitializeComponent, so it must run before the remembered
            // values are loaded into them.
            InitializeComponent();
            _configurationSection = configuration;
            _recentUsedConfiguration = new RecentUsedResourceConfigurationSection(_configurationSection);
            _serverBox.Items.AddRange(_recentUsedConfiguration.RecentServers);
            _serverBox.Text = _recentUsedConfiguration.LastServer;
            _usernameBox.Text = _recentUsedConfiguration.LastUsername;
            _passwordBox.Text = _recentUsedConfiguration.LastPassword;
            _domainBox.Text = _recentUsedConfiguration.LastDomain;
            // These set only the controls, not the backing fields read by Credentials; those stay
            // unset until a caller assigns them or a search completes. Setting Checked fires the
            // handlers wired up in InitializeComponent. If both boxes would end up checked,
            // useCurrentUser wins because it is set later and clears the legacy box.
            use5xSecurity.Checked = !_recentUsedConfiguration.UseWindowsAuthentication;
            useCurrentUser.Checked = _recentUsedConfiguration.UseCurrentWindowsUser;

            // Widths come from keys such as "ResourceSelectorColumn2Width", and the invariant
            // culture keeps the key the same in every locale. A missing or blank entry keeps the
            // designer width; a non-numeric one makes int.Parse throw FormatException.
            for (int i = 0; i < _resourceList.Columns.Count; i++)
            {
                string width = _configurationSection.Settings["ResourceSelectorColumn" + i.ToString(CultureInfo.InvariantCulture) + "Width"];
                if ((width != null) && (width.Trim().Length > 0))
                {
                    _resourceList.Columns[i].Width = int.Parse(width);
                }
            }
            // Hiding the button when no file delegate is given means the open-from-file handler
            // never runs with a null delegate.
            _btnOpenFromFile.Visible = (getResourceFromFilesDelegate != null);
        }

        /// <summary>
        /// Gets the selected resources.
        /// </summary>
        /// <value>The selected resources.</value>
        /// <remarks>
        /// Usually this collection will have only one element; if the MultiSelect
        /// property is set to true however, this property will return a collection
        /// containing each selected file.
        /// </remarks>
        public IEnumerable SelectedResources
        {
            // Null until a selection is made. After Select this is a lazy sequence over the list's
            // selected items, read when it is enumerated rather than copied.
            get { return _resources; }
        }

        /// <summary>
        /// Gets the first selected resource.
        /// </summary>
        /// <value>The first resource.</value>
        /// <remarks>
        /// This is a convenience property which assumes you will only be selecting
        /// one resource at a time.  If you select multiple resources and call this
        /// property you will receive the first one in the collection.  To work
        /// with multiple selected resources use the SelectedResources property
        /// instead.
        /// </remarks>
        /// <returns>The first selected resource cast as an object.</returns>
        public object FirstResource
        {
            get
            {
                // Assumes a selection has been made, since _resources is null before that. An
                // empty selection gives null.
                IEnumerator enumerator = _resources.GetEnumerator();
                if (enumerator.MoveNext())
                {
                    return enumerator.Current;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            get { return _dlgOpenFile.FileName; }
            set { _dlgOpenFile.FileName = value; }
        }

        /// <summary>
        /// Gets or sets the initial directory that is displayed by a file dialog box.
        /// </summary>
        /// <value>The initial directory.</value>
        public string InitialDirectory
        {
            get { return _dlgOpenFile.InitialDirectory; }
            set { _dlgOpenFile.InitialDirectory = value; }
        }

        /// <summary>
        /// Gets or sets the server to search against.
        /// </summary>
        /// <value>The server.</value>
        /// <remarks>
        /// This is useful if you have a configuration file that contains a default
        /// server that you want to search against.  Set this property to have the
        /// selector to show your default server when it UI pops up.
        /// </remarks>
        public string Server
        {
            get { return _server; }
            set
            {
                // A null or blank value leaves the box showing what it already holds, such as the
                // remembered value, while the field still takes the value. Username, Password and
                // Domain follow the same rule.
                if ((value != null) && (value.Trim().Length > 0))
                {
                    _serverBox.Text = value;
                }
                _server = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use windows authentication].
        /// </summary>
        /// <value><c>true</c> if [use windows authentication]; otherwise, <c>false</c>.</value>
        public bool UseWindowsAuthentication
        {
            get { return _useWindowsAuthentication; }
            set
            {
                _useWindowsAuthentication = value;
                // The dialog's checkbox means legacy 5.x security, the inverse of Windows
                // authentication.
                use5xSecurity.Checked = !value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use current windows user].
        /// </summary>
        /// <value><c>true</c> if [use current windows user]; otherwise, <c>false</c>.</value>
        public bool UseCurrentWindowsUser
        {
            get { return _useCurrentWindowsUser; }
            set
            {
                _useCurrentWindowsUser = value;
                useCurrentUser.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets the username to search with.
        /// </summary>
        /// <value>The username.</value>
        /// <remarks>
        /// This is useful if you have a configuration file that contains a default
        /// username that you want to use when searching against a server.  Set this 
        /// property to have the selector to show your default user name when it UI
        /// pops up.
        /// </remarks>
        public string Username
        {
            get { return _username; }
            set
            {
                if ((value != null) && (value.Trim().Length > 0))
                {
                    _usernameBox.Text = value;
                }
                _username = value;
            }
        }

        /// <summary>
        /// Gets or sets the password to search with.
        /// </summary>
        /// <value>The password.</value>
        /// <remarks>
        /// This is useful if you have a configuration file that contains a default
        /// password that you want to use when searching against a server.  Set this 
        /// property to have the selector to show your default password when it UI
        /// pops up.
        /// </remarks>
        public string Password
        {
            get { return _password; }
            set
            {
                if ((value != null) && (value.Trim().Length > 0))
                {
                    _passwordBox.Text = value;
                }
                _password = value;
            }
        }

        /// <summary>
        /// Gets or sets the Windows domain.
        /// </summary>
        /// <value>The Windows domain.</value>
        public string Domain
        {
            get { return _domain; }
            set
            {
                if ((value != null) && (value.Trim().Length > 0))
                {
                    _domainBox.Text = value;
                }
                _domain = value;
            }
        }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        /// <value>The search text.</value>
        public string SearchText
        {
            get { return _searchBox.Text; }
            set { _searchBox.Text = value; }
        }

        /// <summary>
        /// Gets or sets the credentials.
        /// </summary>
        /// <value>The credentials.</value>
        /// <remarks>
        /// The Credentials property is a convenient way to manage all
        /// server access credentials.
        /// </remarks>
        public Credentials Credentials
        {
            // Built from the backing fields, not the boxes, so it reflects the last assigned
            // values or the last completed search; null when neither gave a user name.
            get { return Username == null ? null : new Credentials(Username, Password, Domain,UseWindowsAuthentication, UseCurrentWindowsUser); }
            set
            {
                // The value must not be null. UseCurrentWindowsUser is applied last, so when both
                // it and legacy security would be on, the current-user box wins and legacy is
                // cleared.
                Username = value.UserName;
                Password = value.Password;
                Domain = value.Domain;
                UseWindowsAuthentication = value.UseWindowsAuthentication;
                UseCurrentWindowsUser = value.UseCurrentWindowsUser;
            }
        }

        /// <summary>
        /// Gets or sets the resource information group header.
        /// </summary>
        /// <value>The resource information group header.</value>
        public string ResourceInformationGroupHeader
        {
            get { return _grpResourceInformation.Text; }
            set { _grpResourceInformation.Text = value; }
        }

        /// <summary>
        /// Gets or sets the search box label text.
        /// </summary>
        /// <value>The search box label text.</value>
        public string SearchBoxLabelText
        {
            get { return _lblSearchBox.Text; }
            set { _lblSearchBox.Text = value; }
        }

        /// <summary>
        /// Gets or sets the file filter.
        /// </summary>
        /// <value>The file filter.</value>
        public string FileFilter
        {
            get { return _dlgOpenFile.Filter; }
            set { _dlgOpenFile.Filter = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [multi select].
        /// </summary>
        /// <value><c>true</c> if [multi select]; otherwise, <c>false</c>.</value>
        public virtual bool MultiSelect
        {
            get { return _resourceList.MultiSelect; }
            set
            {
                // Keeps list selection and file dialog selection in step, so both paths can return
                // one or several resources.
                _resourceList.MultiSelect = value;
                _dlgOpenFile.Multiselect = value;
            }
        }

        private void _selectButton_Click(object sender, EventArgs e)
        {
            // With nothing selected this yields an empty sequence and still closes with OK;
            // FirstResource then returns null.
            _resources = GetTag(_resourceList.SelectedItems);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void _findButton_Click(object sender, EventArgs e)
        {
            _workAnimation.Visible = true;
            // Disabling Find keeps a second search from starting while one runs, since
            // RunWorkerAsync throws InvalidOperationException while the worker is busy. It also
            // stops the Enter key, because Find is the default accept button.
            _searchButton.Enabled = false;
            // The legacy 5.x box is the inverse of Windows authentication, so an unchecked box
            // means Windows sign-in.
            _backgroundWorker.RunWorkerAsync(new SearchInfo(_serverBox.Text, new Credentials(_usernameBox.Text, _passwordBox.Text, _domainBox.Text, !use5xSecurity.Checked, useCurrentUser.Checked), _searchBox.Text));
        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var info = (SearchInfo)e.Argument;
            // Runs on a worker thread and uses only the captured SearchInfo. An exception thrown
            // by the delegate arrives in RunWorkerCompleted as e.Error.
            e.Result = _getResourceFromServerDelegate(info.Server, info.Credentials, info.SearchText);
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Controls are restored before the message box, because the return below skips the
            // reset at the end of the method.
            if (e.Error is OcmsFriendlyException)
            {
                _workAnimation.Visible = false;
                _searchButton.Enabled = true;
                ((OcmsFriendlyException)e.Error).Show(this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!e.Cancelled && e.Error == null)
            {
                _resourceData = (ResourceData)e.Result;
                // Server and credentials come from the returned data rather than the boxes. They
                // are saved as the recent values and pushed back into the boxes through the
                // Credentials setter.
                _recentUsedConfiguration.LastServer = _server = _resourceData.Server;
                _recentUsedConfiguration.Credentials = _resourceData.Credentuals;
                Credentials = _resourceData.Credentuals;
                _recentUsedConfiguration.AddServer(_server);
                // Clearing first keeps servers from being listed twice after AddServer.
                _serverBox.Items.Clear();
                _serverBox.Items.AddRange(_recentUsedConfiguration.RecentServers);
                // AddRange takes an array, so the returned items are copied first.
                var list = new List<ListViewItem>(_resourceData.ListItems);
                // New results replace the previous ones. The list sorts them on add, using the
                // current sorter or its Ascending setting.
                _resourceList.Items.Clear();
                _resourceList.Items.AddRange(list.ToArray());
            }
            else if (e.Error != null)
            {
                MessageBox.Show(this, e.Error.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            _workAnimation.Visible = false;
            _searchButton.Enabled = true;
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void _btnOpenFromFile_Click(object sender, EventArgs e)
        {
            if (_dlgOpenFile.ShowDialog(this) == DialogResult.OK)
            {
                // FileNames holds every picked file when Multiselect is on, and a single name
                // otherwise.
                _resources = _getResourceFromFilesDelegate(_dlgOpenFile.FileNames);
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #region Local Methods

        private static IEnumerable GetTag(ListView.SelectedListViewItemCollection items)
        {
            foreach (ListViewItem item in items)
            {
                yield return item.Tag;
            }
        }

        #endregion

        private void _resourceList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Hit test at the pointer. A double-click on empty space finds no item and leaves the
            // dialog open.
            ListViewItem item = _resourceList.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                // Only the clicked item is returned, even when several are selected.
                _resources = new[] { item.Tag };
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void _resourceList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            int column = 0;
            bool ascending = true;
            
            // Is the column I clicked on the same column as the list is currently
            // sorted by?  
            var comparer = _resourceList.ListViewItemSorter as ListViewItemComparer;
            if (comparer != null)
            {
                column = comparer.Column;
                ascending = comparer.Ascending;
            }
            // With no sorter yet, the list counts as sorted ascending by column 0. So the first
            // click on column 0 switches it to descending, while a first click on column 2 clears
            // column 0's arrow and sorts column 2 ascending.
            if (column == e.Column)
            {
                // If so, toggle from ascending to descending (or vice-versa)
                _resourceList.Columns[e.Column].ImageIndex = ascending ? 2 : 1;
                _resourceList.ListViewItemSorter = new ListViewItemComparer(e.Column, !ascending);
            }
            else
            {
                // If not, update the arrow on the old sort column to none, and the
                // new one the appropriate sort direction.
                _resourceList.Columns[column].ImageIndex = 0;
                _resourceList.Columns[e.Column].ImageIndex = 1;
                _resourceList.ListViewItemSorter = new ListViewItemComparer(e.Column, true);
            }
        }

        private void _resourceList_Enter(object sender, EventArgs e)
        {
            // While the list has focus, Enter selects; leaving it restores Find, the designer's
            // accept button.
            AcceptButton = _selectButton;
        }

        private void _resourceList_Leave(object sender, EventArgs e)
        {
            AcceptButton = _searchButton;
        }

        private void use5xSecurity_CheckStateChanged(object sender, EventArgs e)
        {
            var checkBox = (CheckBox)sender;
            // Legacy security and current user are mutually exclusive, but unchecking one never
            // checks the other. Clearing the other box fires its own handler first, then the call
            // below sets the final field state.
            if (checkBox.Checked)
            {
                useCurrentUser.Checked = false;
            }
            SetWindowsAuthState(!checkBox.Checked, useCurrentUser.Checked);
        }

        /// <summary>
        /// Current user disables every credential field. Otherwise username and password are
        /// enabled, and domain only with Windows authentication, so legacy security takes no
        /// domain.
        /// </summary>
        private void SetWindowsAuthState(bool useWindowsAuth, bool useCurrentUser)
        {
            if (useCurrentUser)
            {
                _usernameBox.Enabled = false;
                _passwordBox.Enabled = false;
                usernameLabel.Enabled = false;
                passwordLabel.Enabled = false;
                domainLabel.Enabled = false;
                _domainBox.Enabled = false;
            }
            else
            {
                _usernameBox.Enabled = true;
                _passwordBox.Enabled = true;
                usernameLabel.Enabled = true;
                passwordLabel.Enabled = true;
                if (useWindowsAuth)
                {
                    domainLabel.Enabled = true;
                    _domainBox.Enabled = true;
                }
                else
                {
                    domainLabel.Enabled = false;
                    _domainBox.Enabled = false;
                }
            }
        }

        private void useCurrentUser_CheckStateChanged_1(object sender, EventArgs e)
        {
            // Mirror of the legacy handler, with the same mutual exclusion.
            var checkBox = (CheckBox)sender;
            if (checkBox.Checked)
            {
                use5xSecurity.Checked = false;
            }
            SetWindowsAuthState(!use5xSecurity.Checked, checkBox.Checked);
        }
    }
}
