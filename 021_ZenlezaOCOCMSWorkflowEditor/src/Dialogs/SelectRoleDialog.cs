/*
 * Lists a project's roles by Name in a multi-select list and returns the chosen ProjectRole
 * objects once the dialog closes.
 */
using System.Collections;
using System.Windows.Forms;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Dialogs
{
	/// <summary>
	/// Lets the user pick one or more roles of a project.
	/// </summary>
	public class SelectRoleDialog : Form
	{
		private ListBox _rolesList;
		private Button _okButton;
		private Button _cancelButton;
		private Label _promptLabel;

		public SelectRoleDialog(Project project)
		{
			InitializeComponent();
			foreach (ProjectRole role in project.Roles)
			{
				_rolesList.Items.Add(role);
			}
			_rolesList.DisplayMember = "Name";
		}

		/// <summary>
		/// The roles selected in the list, in list order.
		/// </summary>
		public ProjectRole[] SelectedRoles
		{
			get
			{
				// Only ProjectRole items are ever added, so the typed ToArray can't fail; with no
				// selection it returns an empty array.
				ArrayList roles = new ArrayList(_rolesList.SelectedItems);
				return (ProjectRole[])roles.ToArray(typeof(ProjectRole));
			}
		}

		private void InitializeComponent()
		{
			this._promptLabel = new System.Windows.Forms.Label();
			this._rolesList = new System.Windows.Forms.ListBox();
			this._okButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _promptLabel
			// 
			this._promptLabel.Location = new System.Drawing.Point(8, 8);
			this._promptLabel.Name = "_promptLabel";
			this._promptLabel.Size = new System.Drawing.Size(264, 16);
			this._promptLabel.Text = "Select the roles to add:";
			// 
			// _rolesList
			// 
			this._rolesList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this._rolesList.IntegralHeight = false;
			this._rolesList.Location = new System.Drawing.Point(8, 28);
			this._rolesList.Name = "_rolesList";
			this._rolesList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._rolesList.Size = new System.Drawing.Size(264, 188);
			this._rolesList.TabIndex = 0;
			this._rolesList.DoubleClick += new System.EventHandler(this._rolesList_DoubleClick);
			// 
			// _okButton
			// 
			this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._okButton.Location = new System.Drawing.Point(116, 226);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(75, 23);
			this._okButton.TabIndex = 1;
			this._okButton.Text = "OK";
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(197, 226);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(75, 23);
			this._cancelButton.TabIndex = 2;
			this._cancelButton.Text = "Cancel";
			// 
			// SelectRoleDialog
			// 
			this.AcceptButton = this._okButton;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(280, 257);
			this.Controls.Add(this._promptLabel);
			this.Controls.Add(this._rolesList);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._cancelButton);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectRoleDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select roles";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// A double-click accepts and closes the dialog only when something is selected.
		/// </summary>
		private void _rolesList_DoubleClick(object sender, System.EventArgs e)
		{
			if (_rolesList.SelectedItems.Count > 0)
			{
				DialogResult = DialogResult.OK;
			}
		}
	}
}
