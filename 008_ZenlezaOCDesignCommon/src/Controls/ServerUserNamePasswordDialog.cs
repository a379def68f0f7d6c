/*
 * Builds a modal sign-in dialog from a two-column table of labelled fields and two check boxes,
 * with OK and Cancel along the bottom. The check boxes drive UpdateEnabled, which switches the
 * name, password and domain fields on and off. Built with a configuration section, the fields
 * start from the stored values and closing with OK writes them back. Without one, callers read the
 * results through the properties and nothing is stored.
 */
using System;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.Controls
{
    /// <summary>
    /// Asks for a server and the credentials to sign in to it. With a configuration section the
    /// dialog starts with the last used server and credentials and, on OK, stores the new ones
    /// and adds the server to the recent list.
    /// </summary>
    public class ServerUserNamePasswordDialog : Form
    {
        /// <summary>
        /// Null when the dialog was built without a configuration section; OnClosed then stores
        /// nothing.
        /// </summary>
        private readonly RecentUsedResourceConfigurationSection _recentUsed;
        private readonly ComboBox _serverBox = new ComboBox();
        private readonly TextBox _userNameBox = new TextBox();
        private readonly TextBox _passwordBox = new TextBox();
        private readonly TextBox _domainBox = new TextBox();
        private readonly CheckBox _useWindowsAuthenticationBox = new CheckBox();
        private readonly CheckBox _useCurrentWindowsUserBox = new CheckBox();

        public ServerUserNamePasswordDialog()
        {
            Text = "Server";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 230);

            TableLayoutPanel layout = new TableLayoutPanel();
            layout.Dock = DockStyle.Fill;
            layout.Padding = new Padding(8);
            layout.ColumnCount = 2;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(layout, "Server:", _serverBox);
            AddRow(layout, "User name:", _userNameBox);
            _passwordBox.UseSystemPasswordChar = true;
            AddRow(layout, "Password:", _passwordBox);
            AddRow(layout, "Domain:", _domainBox);
            _useWindowsAuthenticationBox.Text = "Use Windows authentication";
            _useWindowsAuthenticationBox.AutoSize = true;
            // Each check box change re-runs UpdateEnabled, so the field states follow the boxes
            // however they are set, including from the configuration or the Credentials setter.
            _useWindowsAuthenticationBox.CheckedChanged += delegate { UpdateEnabled(); };
            AddRow(layout, string.Empty, _useWindowsAuthenticationBox);
            _useCurrentWindowsUserBox.Text = "Use current Windows user";
            _useCurrentWindowsUserBox.AutoSize = true;
            _useCurrentWindowsUserBox.CheckedChanged += delegate { UpdateEnabled(); };
            AddRow(layout, string.Empty, _useCurrentWindowsUserBox);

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
            // OK and Cancel set DialogResult, which closes the modal dialog; the accept and cancel
            // buttons map Enter and Escape to them.
            AcceptButton = ok;
            CancelButton = cancel;

            // The filling table is added before the bottom-docked buttons so that WinForms docks
            // the buttons first and the table fills only the space above them.
            Controls.Add(layout);
            Controls.Add(buttons);
            // Sets the initial enabled states, since no CheckedChanged event has fired yet.
            UpdateEnabled();
        }

        public ServerUserNamePasswordDialog(IConfigurationSection configuration)
            : this()
        {
            // The plain constructor has already built the controls; a null configuration leaves
            // the fields empty and _recentUsed null.
            if (configuration == null)
            {
                return;
            }
            _recentUsed = new RecentUsedResourceConfigurationSection(configuration);
            _serverBox.Items.AddRange(_recentUsed.RecentServers);
            _serverBox.Text = _recentUsed.LastServer;
            _userNameBox.Text = _recentUsed.LastUsername;
            _passwordBox.Text = _recentUsed.LastPassword;
            _domainBox.Text = _recentUsed.LastDomain;
            // Setting the check boxes here fires CheckedChanged when the value changes, which
            // updates the enabled states.
            _useWindowsAuthenticationBox.Checked = _recentUsed.UseWindowsAuthentication;
            _useCurrentWindowsUserBox.Checked = _recentUsed.UseCurrentWindowsUser;
        }

        public string ServerName
        {
            get { return _serverBox.Text; }
            set { _serverBox.Text = value; }
        }

        public string UserName
        {
            get { return _userNameBox.Text; }
        }

        public string Password
        {
            get { return _passwordBox.Text; }
        }

        public string Domain
        {
            get { return _domainBox.Text; }
        }

        public bool UseWindowsAuthentication
        {
            get { return _useWindowsAuthenticationBox.Checked; }
        }

        public bool UseCurrentWindowsUser
        {
            get { return _useCurrentWindowsUserBox.Checked; }
        }

        /// <summary>
        /// The credentials entered; setting fills the fields (null clears them).
        /// </summary>
        public Credentials Credentials
        {
            get { return new Credentials(UserName, Password, Domain, UseWindowsAuthentication, UseCurrentWindowsUser); }
            set
            {
                _userNameBox.Text = value == null ? string.Empty : value.UserName;
                _passwordBox.Text = value == null ? string.Empty : value.Password;
                _domainBox.Text = value == null ? string.Empty : value.Domain;
                // With null both boxes end unchecked, so UpdateEnabled leaves name and password
                // editable and domain disabled.
                _useWindowsAuthenticationBox.Checked = value != null && value.UseWindowsAuthentication;
                _useCurrentWindowsUserBox.Checked = value != null && value.UseCurrentWindowsUser;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Stores only on OK with a configuration section: the server becomes the last one and
            // joins the recent list, then the credentials are stored, all before the base method
            // raises Closed.
            if (DialogResult == DialogResult.OK && _recentUsed != null)
            {
                _recentUsed.LastServer = ServerName;
                _recentUsed.AddServer(ServerName);
                _recentUsed.Credentials = Credentials;
            }
            base.OnClosed(e);
        }

        private void UpdateEnabled()
        {
            // The current Windows user counts only while Windows authentication is also checked.
            // With Windows authentication off, the current-user box is disabled, name and password
            // are enabled and domain is disabled. With it on and the current user checked, name,
            // password and domain are all disabled. With it on and the current user unchecked, all
            // three are enabled.
            bool currentUser = _useWindowsAuthenticationBox.Checked && _useCurrentWindowsUserBox.Checked;
            _useCurrentWindowsUserBox.Enabled = _useWindowsAuthenticationBox.Checked;
            _userNameBox.Enabled = !currentUser;
            _passwordBox.Enabled = !currentUser;
            _domainBox.Enabled = _useWindowsAuthenticationBox.Checked && !currentUser;
        }

        internal static void AddRow(TableLayoutPanel layout, string label, Control control)
        {
            Label text = new Label();
            text.Text = label;
            text.AutoSize = true;
            text.Anchor = AnchorStyles.Left;
            control.Dock = DockStyle.Fill;
            // Each call appends an auto-sized row and puts the label in column 0 and the control,
            // stretched to fill its cell, in column 1 of that new last row.
            layout.RowCount++;
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.Controls.Add(text, 0, layout.RowCount - 1);
            layout.Controls.Add(control, 1, layout.RowCount - 1);
        }
    }
}
