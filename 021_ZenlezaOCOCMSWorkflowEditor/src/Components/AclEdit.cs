/*
 * User control that lists the distinct roles holding entries in an ItemBase's ACL and shows a
 * RolePermissionsEdit for the selected role. Assigning AclTargetItem moves the event subscriptions
 * to the new item and its ACL, then redraws the list. Roles are added from a dialog or by dropping
 * a ProjectRole, and removed with a button. Each change is a command, run through the CommandStack
 * when one is set. ACL entry events and the target's OnChange keep the list current, and
 * _disableEvents mutes them while this control refreshes the list itself.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Zenleza.OC.Core;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.OCMS.WorkflowEditor.Dialogs;
using Zenleza.OC.OCMS.WorkflowEditor.Util;
using Zenleza.OC.Shared;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	/// <summary>
	/// This user control shows the roles and the respective access right 
	/// settings for an ItemBase
	/// </summary>
	public class AclEdit : System.Windows.Forms.UserControl
	{
		#region WinForm Controls
		private System.Windows.Forms.Label roleLabel;
		private System.Windows.Forms.ListView rolesList;
		private System.Windows.Forms.ImageList roleImages;
		private System.Windows.Forms.ColumnHeader roleNameColumn;
		private System.Windows.Forms.Button addRoleButton;
		private System.Windows.Forms.Button removeRoleCommand;
		/// <summary>
		/// InitializeComponent does not create this editor; the constructor builds it and docks it
		/// into permissionsPanel.
		/// </summary>
		private Zenleza.OC.OCMS.WorkflowEditor.Components.RolePermissionsEdit rolePermissionsEdit1;
		private System.Windows.Forms.Panel permissionsPanel;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Variables
		private Zenleza.OC.Core.Acl				_acl;
		private ItemBase		_target;

		/// <summary>
		/// One delegate, bound to Entries_OnItemAdded, is attached to both the added and the
		/// removed events of the ACL entries.
		/// </summary>
		private Zenleza.OC.Shared.EntityCollectionEventHandler	_entriesChange;
		private System.EventHandler									_targetChange;

		/// <summary>
		/// This is optional; when it is null, commands are executed directly and are not recorded
		/// for undo.
		/// </summary>
		private CommandStack	_cmdStack;

		/// <summary>
		/// This is set while removeSelectedRole runs, so the entry and target events it causes do
		/// not redraw the list partway through.
		/// </summary>
		private bool			_disableEvents;
		#endregion
		
		#region Constructor & Destructor

		public AclEdit() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			rolePermissionsEdit1 = new RolePermissionsEdit();
			rolePermissionsEdit1.Dock = DockStyle.Fill;
			permissionsPanel.Controls.Add( rolePermissionsEdit1 );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// This runs whether or not disposing is true, so the target and ACL drop their
			// delegates to this control.
			unsubscribeEvents();
			_acl = null;
			_target = null;
			_entriesChange = null;
			_targetChange = null;
			base.Dispose( disposing );
		}

		#endregion
		
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AclEdit));
			this.components = new System.ComponentModel.Container();
			this.roleLabel = new System.Windows.Forms.Label();
			this.rolesList = new System.Windows.Forms.ListView();
			this.roleNameColumn = new System.Windows.Forms.ColumnHeader();
			this.roleImages = new System.Windows.Forms.ImageList(this.components);
			this.addRoleButton = new System.Windows.Forms.Button();
			this.removeRoleCommand = new System.Windows.Forms.Button();
			this.permissionsPanel = new System.Windows.Forms.Panel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// roleLabel
			// 
			this.roleLabel.AccessibleDescription = resources.GetString("roleLabel.AccessibleDescription");
			this.roleLabel.AccessibleName = resources.GetString("roleLabel.AccessibleName");
			this.roleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("roleLabel.Anchor")));
			this.roleLabel.AutoSize = ((bool)(resources.GetObject("roleLabel.AutoSize")));
			this.roleLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("roleLabel.Dock")));
			this.roleLabel.Enabled = ((bool)(resources.GetObject("roleLabel.Enabled")));
			this.roleLabel.Font = ((System.Drawing.Font)(resources.GetObject("roleLabel.Font")));
			this.roleLabel.Image = ((System.Drawing.Image)(resources.GetObject("roleLabel.Image")));
			this.roleLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roleLabel.ImageAlign")));
			this.roleLabel.ImageIndex = ((int)(resources.GetObject("roleLabel.ImageIndex")));
			this.roleLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("roleLabel.ImeMode")));
			this.roleLabel.Location = ((System.Drawing.Point)(resources.GetObject("roleLabel.Location")));
			this.roleLabel.Name = "roleLabel";
			this.roleLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("roleLabel.RightToLeft")));
			this.roleLabel.Size = ((System.Drawing.Size)(resources.GetObject("roleLabel.Size")));
			this.roleLabel.TabIndex = ((int)(resources.GetObject("roleLabel.TabIndex")));
			this.roleLabel.Text = resources.GetString("roleLabel.Text");
			this.roleLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roleLabel.TextAlign")));
			this.toolTip1.SetToolTip(this.roleLabel, resources.GetString("roleLabel.ToolTip"));
			this.roleLabel.Visible = ((bool)(resources.GetObject("roleLabel.Visible")));
			// 
			// rolesList
			// 
			this.rolesList.AccessibleDescription = resources.GetString("rolesList.AccessibleDescription");
			this.rolesList.AccessibleName = resources.GetString("rolesList.AccessibleName");
			this.rolesList.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("rolesList.Alignment")));
			this.rolesList.AllowDrop = true;
			this.rolesList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rolesList.Anchor")));
			this.rolesList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rolesList.BackgroundImage")));
			this.rolesList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.roleNameColumn});
			this.rolesList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rolesList.Dock")));
			this.rolesList.Enabled = ((bool)(resources.GetObject("rolesList.Enabled")));
			this.rolesList.Font = ((System.Drawing.Font)(resources.GetObject("rolesList.Font")));
			this.rolesList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.rolesList.HideSelection = false;
			this.rolesList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rolesList.ImeMode")));
			this.rolesList.LabelWrap = ((bool)(resources.GetObject("rolesList.LabelWrap")));
			this.rolesList.Location = ((System.Drawing.Point)(resources.GetObject("rolesList.Location")));
			this.rolesList.Name = "rolesList";
			this.rolesList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rolesList.RightToLeft")));
			this.rolesList.Size = ((System.Drawing.Size)(resources.GetObject("rolesList.Size")));
			this.rolesList.SmallImageList = this.roleImages;
			this.rolesList.TabIndex = ((int)(resources.GetObject("rolesList.TabIndex")));
			this.rolesList.Text = resources.GetString("rolesList.Text");
			this.toolTip1.SetToolTip(this.rolesList, resources.GetString("rolesList.ToolTip"));
			this.rolesList.View = System.Windows.Forms.View.Details;
			this.rolesList.Visible = ((bool)(resources.GetObject("rolesList.Visible")));
			this.rolesList.DragDrop += new System.Windows.Forms.DragEventHandler(this.rolesList_DragDrop);
			this.rolesList.DragEnter += new System.Windows.Forms.DragEventHandler(this.rolesList_DragEnter);
			this.rolesList.SelectedIndexChanged += new System.EventHandler(this.rolesList_SelectedIndexChanged);
			// 
			// roleNameColumn
			// 
			this.roleNameColumn.Text = resources.GetString("roleNameColumn.Text");
			this.roleNameColumn.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("roleNameColumn.TextAlign")));
			this.roleNameColumn.Width = ((int)(resources.GetObject("roleNameColumn.Width")));
			// 
			// roleImages
			// 
			this.roleImages.ImageSize = ((System.Drawing.Size)(resources.GetObject("roleImages.ImageSize")));
			this.roleImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("roleImages.ImageStream")));
			this.roleImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// addRoleButton
			// 
			this.addRoleButton.AccessibleDescription = resources.GetString("addRoleButton.AccessibleDescription");
			this.addRoleButton.AccessibleName = resources.GetString("addRoleButton.AccessibleName");
			this.addRoleButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("addRoleButton.Anchor")));
			this.addRoleButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("addRoleButton.BackgroundImage")));
			this.addRoleButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("addRoleButton.Dock")));
			this.addRoleButton.Enabled = ((bool)(resources.GetObject("addRoleButton.Enabled")));
			this.addRoleButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("addRoleButton.FlatStyle")));
			this.addRoleButton.Font = ((System.Drawing.Font)(resources.GetObject("addRoleButton.Font")));
			this.addRoleButton.Image = ((System.Drawing.Image)(resources.GetObject("addRoleButton.Image")));
			this.addRoleButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("addRoleButton.ImageAlign")));
			this.addRoleButton.ImageIndex = ((int)(resources.GetObject("addRoleButton.ImageIndex")));
			this.addRoleButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("addRoleButton.ImeMode")));
			this.addRoleButton.Location = ((System.Drawing.Point)(resources.GetObject("addRoleButton.Location")));
			this.addRoleButton.Name = "addRoleButton";
			this.addRoleButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("addRoleButton.RightToLeft")));
			this.addRoleButton.Size = ((System.Drawing.Size)(resources.GetObject("addRoleButton.Size")));
			this.addRoleButton.TabIndex = ((int)(resources.GetObject("addRoleButton.TabIndex")));
			this.addRoleButton.Text = resources.GetString("addRoleButton.Text");
			this.addRoleButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("addRoleButton.TextAlign")));
			this.toolTip1.SetToolTip(this.addRoleButton, resources.GetString("addRoleButton.ToolTip"));
			this.addRoleButton.Visible = ((bool)(resources.GetObject("addRoleButton.Visible")));
			this.addRoleButton.Click += new System.EventHandler(this.addRoleButton_Click);
			// 
			// removeRoleCommand
			// 
			this.removeRoleCommand.AccessibleDescription = resources.GetString("removeRoleCommand.AccessibleDescription");
			this.removeRoleCommand.AccessibleName = resources.GetString("removeRoleCommand.AccessibleName");
			this.removeRoleCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("removeRoleCommand.Anchor")));
			this.removeRoleCommand.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("removeRoleCommand.BackgroundImage")));
			this.removeRoleCommand.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("removeRoleCommand.Dock")));
			this.removeRoleCommand.Enabled = ((bool)(resources.GetObject("removeRoleCommand.Enabled")));
			this.removeRoleCommand.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("removeRoleCommand.FlatStyle")));
			this.removeRoleCommand.Font = ((System.Drawing.Font)(resources.GetObject("removeRoleCommand.Font")));
			this.removeRoleCommand.Image = ((System.Drawing.Image)(resources.GetObject("removeRoleCommand.Image")));
			this.removeRoleCommand.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("removeRoleCommand.ImageAlign")));
			this.removeRoleCommand.ImageIndex = ((int)(resources.GetObject("removeRoleCommand.ImageIndex")));
			this.removeRoleCommand.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("removeRoleCommand.ImeMode")));
			this.removeRoleCommand.Location = ((System.Drawing.Point)(resources.GetObject("removeRoleCommand.Location")));
			this.removeRoleCommand.Name = "removeRoleCommand";
			this.removeRoleCommand.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("removeRoleCommand.RightToLeft")));
			this.removeRoleCommand.Size = ((System.Drawing.Size)(resources.GetObject("removeRoleCommand.Size")));
			this.removeRoleCommand.TabIndex = ((int)(resources.GetObject("removeRoleCommand.TabIndex")));
			this.removeRoleCommand.Text = resources.GetString("removeRoleCommand.Text");
			this.removeRoleCommand.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("removeRoleCommand.TextAlign")));
			this.toolTip1.SetToolTip(this.removeRoleCommand, resources.GetString("removeRoleCommand.ToolTip"));
			this.removeRoleCommand.Visible = ((bool)(resources.GetObject("removeRoleCommand.Visible")));
			this.removeRoleCommand.Click += new System.EventHandler(this.removeRoleCommand_Click);
			// 
			// permissionsPanel
			// 
			this.permissionsPanel.AccessibleDescription = resources.GetString("permissionsPanel.AccessibleDescription");
			this.permissionsPanel.AccessibleName = resources.GetString("permissionsPanel.AccessibleName");
			this.permissionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("permissionsPanel.Anchor")));
			this.permissionsPanel.AutoScroll = ((bool)(resources.GetObject("permissionsPanel.AutoScroll")));
			this.permissionsPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("permissionsPanel.AutoScrollMargin")));
			this.permissionsPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("permissionsPanel.AutoScrollMinSize")));
			this.permissionsPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("permissionsPanel.BackgroundImage")));
			this.permissionsPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("permissionsPanel.Dock")));
			this.permissionsPanel.Enabled = ((bool)(resources.GetObject("permissionsPanel.Enabled")));
			this.permissionsPanel.Font = ((System.Drawing.Font)(resources.GetObject("permissionsPanel.Font")));
			this.permissionsPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("permissionsPanel.ImeMode")));
			this.permissionsPanel.Location = ((System.Drawing.Point)(resources.GetObject("permissionsPanel.Location")));
			this.permissionsPanel.Name = "permissionsPanel";
			this.permissionsPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("permissionsPanel.RightToLeft")));
			this.permissionsPanel.Size = ((System.Drawing.Size)(resources.GetObject("permissionsPanel.Size")));
			this.permissionsPanel.TabIndex = ((int)(resources.GetObject("permissionsPanel.TabIndex")));
			this.permissionsPanel.Text = resources.GetString("permissionsPanel.Text");
			this.toolTip1.SetToolTip(this.permissionsPanel, resources.GetString("permissionsPanel.ToolTip"));
			this.permissionsPanel.Visible = ((bool)(resources.GetObject("permissionsPanel.Visible")));
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 100;
			this.toolTip1.AutoPopDelay = 10000;
			this.toolTip1.InitialDelay = 100;
			this.toolTip1.ReshowDelay = 20;
			this.toolTip1.ShowAlways = true;
			// 
			// AclEdit
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.permissionsPanel);
			this.Controls.Add(this.removeRoleCommand);
			this.Controls.Add(this.addRoleButton);
			this.Controls.Add(this.rolesList);
			this.Controls.Add(this.roleLabel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "AclEdit";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.AclEdit_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Prerequirement method calls

		/// <summary>
		/// Rebuilds the role list from _acl, with one row per distinct role, tagged with its
		/// ProjectRole. Example: entries (R1, read), (R1, write) and (R2, read) give two rows, R1
		/// and R2. Row order follows the Hashtable's key order, not the ACL's.
		/// </summary>
		private void displayData()
		{
			try
			{
				Util.Cursors.SetCursor(System.Windows.Forms.Cursors.WaitCursor);
				this.rolesList.BeginUpdate();
				this.rolesList.Items.Clear();
				// With no ACL or no entries, the permissions editor is cleared; the finally block
				// still ends the update and restores the cursor.
				if ( _acl == null || this._acl.Entries.Count < 1 )
				{
					rolePermissionsEdit1.Permissions = null;
					return;
				}

				Hashtable roleTable = new Hashtable();
				// find all roles from acl entries
				foreach (AclEntry ent in _acl.Entries)
				{
					if (!roleTable.ContainsKey(ent.Role))
					{
						roleTable.Add(ent.Role, null);
					}
				}

				// display all roles from acl entries
				foreach (ProjectRole role in roleTable.Keys)
				{
					ListViewItem item = this.rolesList.Items.Add(role.Name, 0);
					item.Tag = role;
				}
			}
			finally
			{
				this.rolesList.EndUpdate();
				Util.Cursors.SetCursor(System.Windows.Forms.Cursors.Default);
			}
		}

		/// <summary>
		/// Load calls this. Until then both delegates are null, and attaching a null delegate with
		/// += has no effect, so Load subscribes again.
		/// </summary>
		private void createEventHandlers()
		{
			_entriesChange = new Zenleza.OC.Shared.EntityCollectionEventHandler(Entries_OnItemAdded);
			_targetChange = new System.EventHandler(Target_OnChange);
		}

		private void subscribeToEvents()
		{
			subscribeToAclEvents();
			subscribeToTargetEvents();
		}

		private void subscribeToAclEvents()
		{
			if (_acl != null && _acl.Entries != null)
			{
				_acl.Entries.OnItemAdded += _entriesChange;
				_acl.Entries.OnItemRemoved += _entriesChange;
			}
		}

		private void subscribeToTargetEvents()
		{
			if (_target != null)
			{
				_target.OnChange += _targetChange;
			}
		}

		private void unsubscribeEvents()
		{
			unsubscribeAclEvents();
			unsubscribeTargetEvents();
		}

		private void unsubscribeAclEvents()
		{
			if (_acl != null && _acl.Entries != null)
			{
				_acl.Entries.OnItemAdded -= _entriesChange;
				_acl.Entries.OnItemRemoved -= _entriesChange;
			}
		}

		private void unsubscribeTargetEvents()
		{
			if (_target != null)
			{
				_target.OnChange -= _targetChange;
			}
		}

		/// <summary>
		/// Does nothing without a target, or when the role already has an entry in the target's
		/// ACL.
		/// </summary>
		private void addRole(ProjectRole role)
		{
			if (_target == null || hasRoleAlready(role))
				return;

			AddRoleToItemBaseCmd cmd = new AddRoleToItemBaseCmd( _target, role ); 
			
			if (_cmdStack != null)
			{
				_cmdStack.Execute( cmd );
			}
			else
			{
				cmd.Execute();
			}
		}

		private void removeSelectedRole()
		{
			// A selected row and a non-empty ACL are required, and only the first selected role is
			// removed.
			if ( this.rolesList.SelectedItems.Count < 1 || _acl == null || _acl.Entries.Count < 1 )
				return;

			try
			{
				_disableEvents = true;

				ProjectRole role = (ProjectRole)this.rolesList.SelectedItems[0].Tag;
				
				RemoveRoleFromItemBaseCmd cmd = new RemoveRoleFromItemBaseCmd( _target, role );

				if ( _cmdStack != null )
				{
					_cmdStack.Execute( cmd );
				}
				else
				{
					cmd.Execute();
				}

				// One explicit redraw replaces the per-entry redraws muted by _disableEvents. The
				// permissions editor is cleared because its role is gone.
				displayData();
				rolePermissionsEdit1.Permissions = null;
			}
			finally
			{
				_disableEvents = false;
			}
		}

		private void addRolesFromDialog()
		{
			if (_target == null)
				return;
			// The target's Owner is cast to Project for the dialog, so an owner of another type
			// throws InvalidCastException.
			using (SelectRoleDialog diag = new SelectRoleDialog( (Project)_target.Owner) )
			{
				System.Windows.Forms.Form frm = this.FindForm();
				if (frm != null && frm.MdiParent != null)
					frm = frm.MdiParent;
				if ( diag.ShowDialog( frm ) == System.Windows.Forms.DialogResult.OK )
				{
					try 
					{
						Util.Cursors.SetCursor(System.Windows.Forms.Cursors.WaitCursor);
						this.rolesList.BeginUpdate();
						foreach ( ProjectRole role in diag.SelectedRoles )
						{
							this.addRole( role );
						}
					}
					finally
					{
						this.rolesList.EndUpdate();
						Util.Cursors.SetCursor(System.Windows.Forms.Cursors.Default);
					}
				}
			}
		}
		
		/// <summary>
		/// Scans the target's current ACL, comparing roles with ==, instead of the cached _acl.
		/// </summary>
		private bool hasRoleAlready(ProjectRole role)
		{
			if (_target == null || _target.Acl == null)
				return false;

			foreach ( AclEntry entry in _target.Acl.Entries)
			{
				if (entry.Role == role)
					return true;
			}
				
			return false;
		}
		#endregion
		
		#region Public Properties
		[Browsable(false)]
		[Description("The ItemBase for which to edit an ACL")]
		[Category("Data")]
		public ItemBase AclTargetItem 
		{
			get { return this._target; }
			set 
			{ 
				if (value != this._target)
				{
					this.unsubscribeEvents();
					_target = value;
					// The ACL is cached so its handlers can be detached later, even after the
					// target's Acl property changes.
					_acl = _target != null ? (Zenleza.OC.Core.Acl)_target.Acl : null;
					this.subscribeToEvents();
					this.displayData();
				}
			}
		}

		[Category("Data")]
		[Description("The CommandStack to use for undo/redo")]
		[Browsable(false)]
		public CommandStack CommandStack
		{
			get
			{
				return this._cmdStack;
			}
			set
			{
				this._cmdStack = value;
				// The permissions editor gets the same stack, so role and permission changes share
				// one undo history.
				rolePermissionsEdit1.CommandStack = value;
			}
		}
		#endregion

		#region Event Handlers

		private void AclEdit_Load(object sender, System.EventArgs e)
		{
			createEventHandlers();
			this.subscribeToEvents();
			this.displayData();
		}

		private void rolesList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int nrOfItemsInListView = this.rolesList.SelectedItems.Count;
			this.removeRoleCommand.Enabled = (nrOfItemsInListView > 0);
			this.rolePermissionsEdit1.Enabled = (nrOfItemsInListView > 0);

			if (nrOfItemsInListView < 1)
				return;

			// A new RolePermissions is built for the first selected role over the cached ACL each
			// time the selection changes.
			ProjectRole role = (ProjectRole)this.rolesList.SelectedItems[0].Tag;
			this.rolePermissionsEdit1.Permissions = new RolePermissions( role, _acl );
		}

		/// <summary>
		/// This handles both the added and the removed entry events through _entriesChange, and it
		/// is skipped while _disableEvents is set.
		/// </summary>
		private void Entries_OnItemAdded(Zenleza.OC.Shared.EntityCollection sender, Zenleza.OC.Shared.EntityCollectionEventArgs e)
		{
			if ( !this._disableEvents )
			{
				this.displayData();
			}
		}

		private void Entries_OnItemRemoved(Zenleza.OC.Shared.EntityCollection sender, Zenleza.OC.Shared.EntityCollectionEventArgs e)
		{
			if ( !this._disableEvents )
			{
				this.displayData();
			}
		}


		private void rolesList_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if ( ! e.Data.GetDataPresent( typeof(ProjectRole) ) )
				return;

			ProjectRole role = (ProjectRole)e.Data.GetData( typeof(ProjectRole) );

			this.addRole( role );
		}

		private void rolesList_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The drag effect is Copy only for a ProjectRole with no entry in the cached ACL. The
			// drop still goes through addRole, which checks again.
			if ( ! e.Data.GetDataPresent( typeof(ProjectRole) ) )
			{
				// this is no role
				e.Effect = DragDropEffects.None;
				return;
			}
			ProjectRole role = (ProjectRole)e.Data.GetData( typeof(ProjectRole) );

			if ( this._acl != null )
			{
				foreach (AclEntry entry in _acl.Entries)
				{
					if (entry.Role == role)
					{
						e.Effect = DragDropEffects.None;
						return;
					}
				}
			}

			e.Effect = DragDropEffects.Copy;
		}


		private void removeRoleCommand_Click(object sender, System.EventArgs e)
		{
			this.removeSelectedRole();
		}


		/// <summary>
		/// Reacts only when the target now returns a different Acl object. The handlers move from
		/// the old ACL to the new one before the list is redrawn.
		/// </summary>
		private void Target_OnChange(object sender, System.EventArgs e)
		{
			// check if the acl has been changed
			if (!this._disableEvents && this._target.Acl != this._acl )
			{
				// remove event handler for the old acl
				unsubscribeAclEvents();

				// update the reference
				this._acl = (Zenleza.OC.Core.Acl)this._target.Acl;

				// add event handler for the new acl
				subscribeToAclEvents();

				// refresh display
				displayData();
			}
		}
		
		private void addRoleButton_Click(object sender, System.EventArgs e)
		{
			this.addRolesFromDialog();
		}

		#endregion
	}
}
