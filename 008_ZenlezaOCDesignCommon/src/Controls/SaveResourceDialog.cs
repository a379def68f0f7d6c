/*
 * Builds a fixed-size save dialog in code: an instructions label across both columns, a name box,
 * a file or server choice, server and credential fields, and OK and Cancel buttons at the bottom.
 * When a configuration is given, the fields start from RecentUsedResourceConfigurationSection, and
 * after OK, OnClosed writes the choices back. UpdateEnabled runs whenever the server choice or
 * either Windows checkbox changes, so only the fields that apply to the current choice can be
 * edited. Callers set the properties, call ShowSetDialog, and then read the name, location and
 * credentials.
 */
using System;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.Controls
{
    /// <summary>
    /// Asks where a resource is saved (a file or a server) and under which name. For a server it
    /// also asks for the server and the credentials. The configuration section supplies the last
    /// choices and stores the new ones on OK.
    /// </summary>
    public class SaveResourceDialog : Form
    {
        /// <summary>
        /// Null when the dialog was built without a configuration; then nothing is loaded or
        /// stored.
        /// </summary>
        private readonly RecentUsedResourceConfigurationSection _recentUsed;
        /// <summary>
        /// Used as the owner in ShowSetDialog when given; otherwise ShowDialog is called without an
        /// owner.
        /// </summary>
        private readonly Form _dialogParent;
        private readonly Label _instructionsLabel = new Label();
        private readonly TextBox _nameBox = new TextBox();
        private readonly RadioButton _fileButton = new RadioButton();
        private readonly RadioButton _serverButton = new RadioButton();
        private readonly ComboBox _serverBox = new ComboBox();
        private readonly TextBox _userNameBox = new TextBox();
        private readonly TextBox _passwordBox = new TextBox();
        private readonly TextBox _domainBox = new TextBox();
        private readonly CheckBox _useWindowsAuthenticationBox = new CheckBox();
        private readonly CheckBox _useCurrentWindowsUserBox = new CheckBox();

        public SaveResourceDialog(IConfigurationSection configuration)
            : this(configuration, null)
        {
        }

        public SaveResourceDialog(IConfigurationSection configuration, Form dialogParent)
        {
            _dialogParent = dialogParent;
            Text = "Save";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(400, 330);

            TableLayoutPanel layout = new TableLayoutPanel();
            layout.Dock = DockStyle.Fill;
            layout.Padding = new Padding(8);
            layout.ColumnCount = 2;
            // The caption column is 110 pixels wide, and the field column takes the rest.
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _instructionsLabel.AutoSize = true;
            _instructionsLabel.MaximumSize = new System.Drawing.Size(370, 0);
            layout.RowCount = 1;
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.Controls.Add(_instructionsLabel, 0, 0);
            layout.SetColumnSpan(_instructionsLabel, 2);
            ServerUserNamePasswordDialog.AddRow(layout, "Name:", _nameBox);
            _fileButton.Text = "Save to a file";
            _fileButton.AutoSize = true;
            ServerUserNamePasswordDialog.AddRow(layout, string.Empty, _fileButton);
            _serverButton.Text = "Save to a server";
            _serverButton.AutoSize = true;
            // Only the server button is watched. Checking the file button unchecks it, so this
            // handler fires in that case as well.
            _serverButton.CheckedChanged += delegate { UpdateEnabled(); };
            ServerUserNamePasswordDialog.AddRow(layout, string.Empty, _serverButton);
            ServerUserNamePasswordDialog.AddRow(layout, "Server:", _serverBox);
            ServerUserNamePasswordDialog.AddRow(layout, "User name:", _userNameBox);
            _passwordBox.UseSystemPasswordChar = true;
            ServerUserNamePasswordDialog.AddRow(layout, "Password:", _passwordBox);
            ServerUserNamePasswordDialog.AddRow(layout, "Domain:", _domainBox);
            _useWindowsAuthenticationBox.Text = "Use Windows authentication";
            _useWindowsAuthenticationBox.AutoSize = true;
            _useWindowsAuthenticationBox.CheckedChanged += delegate { UpdateEnabled(); };
            ServerUserNamePasswordDialog.AddRow(layout, string.Empty, _useWindowsAuthenticationBox);
            _useCurrentWindowsUserBox.Text = "Use current Windows user";
            _useCurrentWindowsUserBox.AutoSize = true;
            _useCurrentWindowsUserBox.CheckedChanged += delegate { UpdateEnabled(); };
            ServerUserNamePasswordDialog.AddRow(layout, string.Empty, _useCurrentWindowsUserBox);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(layout);
            Controls.Add(buttons);

            // Server is the default location when no configuration is given.
            ResourceLocationType = ResourceLocationType.Server;
            if (configuration != null)
            {
                _recentUsed = new RecentUsedResourceConfigurationSection(configuration);
                // Recent servers fill the drop-down list, and the last server used goes into the
                // text part.
                _serverBox.Items.AddRange(_recentUsed.RecentServers);
                _serverBox.Text = _recentUsed.LastServer;
                _userNameBox.Text = _recentUsed.LastUsername;
                _passwordBox.Text = _recentUsed.LastPassword;
                _domainBox.Text = _recentUsed.LastDomain;
                _useWindowsAuthenticationBox.Checked = _recentUsed.UseWindowsAuthentication;
                _useCurrentWindowsUserBox.Checked = _recentUsed.UseCurrentWindowsUser;
                ResourceLocationType = _recentUsed.LastResourceLocationType;
            }
            // Runs once more so the enabled state matches the final values whether or not any
            // handler fired, for example when the restored values equal the defaults.
            UpdateEnabled();
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Instructions
        {
            get { return _instructionsLabel.Text; }
            set { _instructionsLabel.Text = value; }
        }

        /// <summary>
        /// The name offered to the user, and after OK the name chosen.
        /// </summary>
        public string SuggestSaveName
        {
            get { return _nameBox.Text; }
            set { _nameBox.Text = value; }
        }

        public ResourceLocationType ResourceLocationType
        {
            // Server whenever the file button is not checked.
            get { return _fileButton.Checked ? ResourceLocationType.File : ResourceLocationType.Server; }
            set
            {
                // Any value other than File selects the server button.
                _fileButton.Checked = value == ResourceLocationType.File;
                _serverButton.Checked = value != ResourceLocationType.File;
            }
        }

        public string[] RecentServersList
        {
            set
            {
                _serverBox.Items.Clear();
                // Replaces the list, and null just empties it.
                if (value != null)
                {
                    _serverBox.Items.AddRange(value);
                }
            }
        }

        public string ServerName
        {
            get { return _serverBox.Text; }
            set { _serverBox.Text = value; }
        }

        public string UserName
        {
            get { return _userNameBox.Text; }
            set { _userNameBox.Text = value; }
        }

        public string Password
        {
            get { return _passwordBox.Text; }
            set { _passwordBox.Text = value; }
        }

        public string Domain
        {
            get { return _domainBox.Text; }
            set { _domainBox.Text = value; }
        }

        public bool UseWindowsAuthentication
        {
            get { return _useWindowsAuthenticationBox.Checked; }
            set { _useWindowsAuthenticationBox.Checked = value; }
        }

        public bool UseCurrentWindowsUser
        {
            get { return _useCurrentWindowsUserBox.Checked; }
            set { _useCurrentWindowsUserBox.Checked = value; }
        }

        /// <summary>
        /// The credentials entered; setting null leaves the fields as they are.
        /// </summary>
        public Credentials Credentials
        {
            // A new Credentials is built from the fields on every read, so later edits in the
            // dialog do not change an earlier result.
            get { return new Credentials(UserName, Password, Domain, UseWindowsAuthentication, UseCurrentWindowsUser); }
            set
            {
                if (value == null)
                {
                    return;
                }
                UserName = value.UserName;
                Password = value.Password;
                Domain = value.Domain;
                UseWindowsAuthentication = value.UseWindowsAuthentication;
                UseCurrentWindowsUser = value.UseCurrentWindowsUser;
            }
        }

        /// <summary>
        /// Shows the dialog and returns the chosen name, or null when the user cancels.
        /// </summary>
        public string ShowSetDialog()
        {
            // After OK this returns the name box text, which may be empty; every other result
            // gives null.
            DialogResult result = _dialogParent != null ? ShowDialog(_dialogParent) : ShowDialog();
            return result == DialogResult.OK ? SuggestSaveName : null;
        }

        protected override void OnClosed(EventArgs e)
        {
            // Runs only after OK and only with a configuration, so Cancel or closing leaves the
            // stored choices as they were.
            if (DialogResult == DialogResult.OK && _recentUsed != null)
            {
                _recentUsed.LastResourceLocationType = ResourceLocationType;
                // For a file save only the location type is stored, so the last server and
                // credentials stay those of the previous server save.
                if (ResourceLocationType == ResourceLocationType.Server)
                {
                    _recentUsed.LastServer = ServerName;
                    // The server goes into LastServer and, through AddServer, into the recent
                    // list.
                    _recentUsed.AddServer(ServerName);
                    _recentUsed.Credentials = Credentials;
                }
            }
            // The choices are stored before the base raises Closed.
            base.OnClosed(e);
        }

        private void UpdateEnabled()
        {
            // With the file choice every server field is disabled.
            bool server = _serverButton.Checked;
            // Current-user mode needs both Windows boxes checked, so a checked current-user box
            // under an unchecked Windows box counts as off.
            bool currentUser = _useWindowsAuthenticationBox.Checked && _useCurrentWindowsUserBox.Checked;
            _serverBox.Enabled = server;
            _useWindowsAuthenticationBox.Enabled = server;
            // A disabled current-user box keeps its check, which is why currentUser above also
            // tests the Windows box.
            _useCurrentWindowsUserBox.Enabled = server && _useWindowsAuthenticationBox.Checked;
            // For a server with Windows authentication and the current user, the user name,
            // password and domain are all disabled. With Windows authentication alone, all three
            // are enabled. With neither, the user name and password are enabled and the domain is
            // disabled.
            _userNameBox.Enabled = server && !currentUser;
            _passwordBox.Enabled = server && !currentUser;
            _domainBox.Enabled = server && _useWindowsAuthenticationBox.Checked && !currentUser;
        }
    }
}
