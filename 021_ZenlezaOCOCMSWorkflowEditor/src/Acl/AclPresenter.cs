/*
 * Shows an AclView as a grid with one row per role: a read-only role name column, then allow and
 * deny columns for read, write and modify. Assigning the AclView property subscribes to the view's
 * entry collection, and every change rebinds the grid to a fresh array of the entries. Roles are
 * added either from a selection dialog or by dragging a ProjectRole onto the grid, and both paths
 * go through AddRole. Removal gathers the selected rows, drops those carrying inherited
 * permissions, and passes the remaining role names to AclView.RemoveRoles in one call.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.WorkflowEditor.Acl;
using Zenleza.OC.OCMS.WorkflowEditor.Dialogs;
using Zenleza.OC.OCMS.WorkflowEditor.Util;

namespace Zenleza.OC.OCMS.WorkflowEditor.Acl
{
	public class AclPresenter : UserControl
	{
		#region Controls

		private DataGrid aclDataGrid;
		private Panel bottomPanel;
		private Button addRoleButton;
		private Button removeRoleButton;

		private System.ComponentModel.Container components = null;

		#endregion
		#region Fields

		/// <summary>
		/// The view currently displayed; null leaves the grid unbound.
		/// </summary>
		private AclView aclView;
		/// <summary>
		/// Stays null until a non-null view is displayed; DisplayView tests it so only one table
		/// style is ever added to the grid.
		/// </summary>
		private DataGridTableStyle gridStyle;

		#endregion

		public AclPresenter() : this(null)
		{
		}

		/// <summary>
		/// With a null view the property setter is skipped, so nothing is subscribed and the grid
		/// starts empty.
		/// </summary>
		public AclPresenter(AclView aclView)
		{
			InitializeComponent();
			if (aclView == null)
				return;
			AclView = aclView;
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			this.aclDataGrid = new System.Windows.Forms.DataGrid();
			this.bottomPanel = new System.Windows.Forms.Panel();
			this.removeRoleButton = new System.Windows.Forms.Button();
			this.addRoleButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.aclDataGrid)).BeginInit();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// aclDataGrid
			// 
			this.aclDataGrid.AllowDrop = true;
			this.aclDataGrid.CaptionVisible = false;
			this.aclDataGrid.DataMember = "";
			this.aclDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.aclDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.aclDataGrid.Location = new System.Drawing.Point(0, 0);
			this.aclDataGrid.Name = "aclDataGrid";
			this.aclDataGrid.Size = new System.Drawing.Size(384, 304);
			this.aclDataGrid.TabIndex = 0;
			this.aclDataGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.aclDataGrid_MouseUp);
			this.aclDataGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.aclDataGrid_DragDrop);
			this.aclDataGrid.DragEnter += new System.Windows.Forms.DragEventHandler(this.aclDataGrid_DragEnter);
			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.removeRoleButton);
			this.bottomPanel.Controls.Add(this.addRoleButton);
			this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bottomPanel.Location = new System.Drawing.Point(0, 304);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new System.Drawing.Size(384, 40);
			this.bottomPanel.TabIndex = 1;
			// 
			// removeRoleButton
			// 
			this.removeRoleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.removeRoleButton.Enabled = false;
			this.removeRoleButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.removeRoleButton.Location = new System.Drawing.Point(296, 8);
			this.removeRoleButton.Name = "removeRoleButton";
			this.removeRoleButton.TabIndex = 1;
			this.removeRoleButton.Text = "&Remove";
			this.removeRoleButton.Click += new System.EventHandler(this.removeRoleButton_Click);
			// 
			// addRoleButton
			// 
			this.addRoleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.addRoleButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addRoleButton.Location = new System.Drawing.Point(208, 8);
			this.addRoleButton.Name = "addRoleButton";
			this.addRoleButton.TabIndex = 0;
			this.addRoleButton.Text = "&Add";
			this.addRoleButton.Click += new System.EventHandler(this.addRoleButton_Click);
			// 
			// AclPresenter
			// 
			this.Controls.Add(this.aclDataGrid);
			this.Controls.Add(this.bottomPanel);
			this.Name = "AclPresenter";
			this.Size = new System.Drawing.Size(384, 344);
			((System.ComponentModel.ISupportInitialize)(this.aclDataGrid)).EndInit();
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties

		public AclView AclView
		{
			get
			{
				return aclView;
			}
			set
			{
				// Assigning the same instance again returns early, so the handler is not
				// subscribed twice.
				if (aclView == value)
					return;
				// Detach from the old view first so its entry changes no longer rebind this grid.
				if (aclView != null)
					aclView.Entries.CollectionChanged -= AclViewEntries_CollectionChanged;
				aclView = value;
				if (aclView != null)
					aclView.Entries.CollectionChanged += AclViewEntries_CollectionChanged;
				// Runs for null as well, which clears the grid.
				DisplayView(aclView);
			}
		}

		#endregion

		#region Methods

		private void DisplayView(AclView view)
		{
			// The permission columns are built with the first non-null view shown and are kept
			// when a different view is assigned later.
			if (gridStyle == null)
			{
				// Style the grid once
				StyleGrid(view);
			}
			if (view == null)
				EmptyView();
			else
				aclDataGrid.SetDataBinding(view.Entries.ToArray(), "");
		}

		private void EmptyView()
		{
			aclDataGrid.DataSource = null;
		}

		private void StyleGrid(AclView view)
		{
			if (view == null)
				return;
			gridStyle = ControlDefaults.GetDefaultDataGridTableStyle();
			gridStyle.AllowSorting = false;
			// A DataGrid bound to a typed array matches table styles by the name "TypeName[]",
			// which is why DisplayView binds Entries.ToArray().
			gridStyle.MappingName = "AclViewEntry[]";
			DataGridTextBoxColumn autoRoleCol = new DataGridTextBoxColumn();
			autoRoleCol.HeaderText = ResourceFacade.Instance.GetString("WorkflowEditor.AclPresenter.RoleName");
			autoRoleCol.MappingName = "RoleName";
			autoRoleCol.ReadOnly = true;
			gridStyle.GridColumnStyles.Add(autoRoleCol);
			// The permission columns are DataGridAclEntryColumn instances given the view; only the
			// role name column is a plain text column.
			DataGridAclEntryColumn allowReadCol = new DataGridAclEntryColumn(view);
			allowReadCol.HeaderText = ResourceFacade.Instance.GetString("WorkflowEditor.AclPresenter.AllowRead");
			allowReadCol.MappingName = "AllowRead";
			gridStyle.GridColumnStyles.Add(allowReadCol);
			DataGridAclEntryColumn denyReadCol = new DataGridAclEntryColumn(view);
			denyReadCol.HeaderText = ResourceFacade.Instance.GetString("WorkflowEditor.AclPresenter.DenyRead");
			denyReadCol.MappingName = "DenyRead";
			gridStyle.GridColumnStyles.Add(denyReadCol);
			DataGridAclEntryColumn allowWriteCol = new DataGridAclEntryColumn(view);
			allowWriteCol.HeaderText = ResourceFacade.Instance.GetString("WorkflowEditor.AclPresenter.AllowWrite");
			allowWriteCol.MappingName = "AllowWrite";
			gridStyle.GridColumnStyles.Add(allowWriteCol);
			DataGridAclEntryColumn denyWriteCol = new DataGridAclEntryColumn(view);
			denyWriteCol.HeaderText = ResourceFacade.Instance.GetString("WorkflowEditor.AclPresenter.DenyWrite");
			denyWriteCol.MappingName = "DenyWrite";
			gridStyle.GridColumnStyles.Add(denyWriteCol);
			DataGridAclEntryColumn allowModifyCol = new DataGridAclEntryColumn(view);
			allowModifyCol.HeaderText = ResourceFacade.Instance.GetString("WorkflowEditor.AclPresenter.AllowModify");
			allowModifyCol.MappingName = "AllowModify";
			gridStyle.GridColumnStyles.Add(allowModifyCol);
			DataGridAclEntryColumn denyModifyCol = new DataGridAclEntryColumn(view);
			denyModifyCol.HeaderText = ResourceFacade.Instance.GetString("WorkflowEditor.AclPresenter.DenyModify");
			denyModifyCol.MappingName = "DenyModify";
			gridStyle.GridColumnStyles.Add(denyModifyCol);

			// Calculate columns widths from their column header texts
			foreach (DataGridColumnStyle colStyle in gridStyle.GridColumnStyles)
			{
				// Widths are measured after every column has been added to the style. Example: a
				// header measuring 63.2 px becomes 64 + 10 = 74; one measuring 30 px gives 40,
				// which is raised to the 50 minimum.
				int width = GetHeaderTextWidth(colStyle) + 10;
				colStyle.Width = width >= 50 ? width : 50;
			}
			aclDataGrid.TableStyles.Add(gridStyle);
		}

		private int GetHeaderTextWidth(DataGridColumnStyle style)
		{
			Graphics graphics = CreateGraphics();
			// Falls back to the grid's header font when the table style sets none.
			Font font = style.DataGridTableStyle.HeaderFont;
			if (font == null)
			{
				font = style.DataGridTableStyle.DataGrid.HeaderFont;
			}
			SizeF sizeF = graphics.MeasureString(style.HeaderText, font);
			return (int) Math.Ceiling(sizeF.Width);
		}

		/// <summary>
		/// Null views and role names already present are skipped silently, whereas AclView.AddRole
		/// throws on duplicates. This lets the dialog and drag-and-drop paths offer roles that are
		/// already listed.
		/// </summary>
		private void AddRole(ProjectRole r)
		{
			if (aclView == null)
			{
				return;
			}
			if (aclView.CanAddRole(r.Name))
			{
				aclView.AddRole(r.Name);
			}
		}

		private void AddRoleFromDialog()
		{
			// The dialog lists roles of the Project reached through the owner's owner of the
			// viewed item.
			using (SelectRoleDialog selectRoleDialog = new SelectRoleDialog((Project)aclView.Owner.Owner))
			{
				Form form = FindForm();
				// Inside an MDI child, the modal dialog is parented to the MDI frame instead.
				if (form != null && form.MdiParent != null)
				{
					form = form.MdiParent;
				}
				if (selectRoleDialog.ShowDialog(form) == DialogResult.OK)
				{
					try
					{
						// The finally block restores the default cursor even if adding a role
						// throws.
						Util.Cursors.SetCursor(System.Windows.Forms.Cursors.WaitCursor);
						ProjectRole[] selectedRoles = selectRoleDialog.SelectedRoles;
						foreach (ProjectRole r in selectedRoles)
						{
							// Each role goes through a separate AclView.AddRole call, so each
							// addition is its own command.
							AddRole(r);
						}
					}
					finally
					{
						Util.Cursors.SetCursor(System.Windows.Forms.Cursors.Default);
					}
				}
			}
		}

		private void RemoveSelectedRoles()
		{
			int[] dataGridSelectedRows = GetDataGridSelectedRows(aclDataGrid);
			// Selected row indexes are used as positions in a fresh array. This relies on the grid
			// being bound to an array in the same order as Entries.
			AclViewEntry[] array = aclView.Entries.ToArray();
			ArrayList arrayList = new ArrayList();
			foreach (int index in dataGridSelectedRows)
			{
				// Rows that carry inherited permissions are not removed.
				if (array[index].InheritedPermission.IsEmpty)
				{
					arrayList.Add(array[index].RoleName);
				}
			}
			string[] roleNames = (string[])arrayList.ToArray(typeof(string));
			// All names are passed in one call, so AclView groups the removals into a single
			// aggregate command.
			aclView.RemoveRoles(roleNames);
		}

		private int[] GetDataGridSelectedRows(DataGrid grid)
		{
			// Every bound row is scanned, including rows scrolled out of view.
			ICollection boundRows = grid.DataSource as ICollection;
			// Zero when the grid is unbound, which yields an empty result.
			int visibleRowCount = boundRows != null ? boundRows.Count : 0;
			ArrayList arrayList = new ArrayList();
			for (int i = 0; i < visibleRowCount; i++)
			{
				if (grid.IsSelected(i))
				{
					arrayList.Add(i);
				}
			}
			if (arrayList.Count > 0)
			{
				return (int[])arrayList.ToArray(typeof(int));
			}
			// Returns an empty array rather than null, so callers can read Length directly.
			return new int[0];
		}

		private void SetRemoveButtonEnabled()
		{
			if (aclDataGrid == null)
			{
				return;
			}
			// Enabled only when the current row is also selected. This is refreshed on mouse-up,
			// not on keyboard navigation. Mono's grid keeps CurrentRowIndex 0 when the list is empty.
			removeRoleButton.Enabled = (aclDataGrid.CurrentRowIndex >= 0) && aclDataGrid.CurrentRowIndex < aclView.Entries.Count && aclDataGrid.IsSelected(aclDataGrid.CurrentRowIndex);
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Any change to the entries rebuilds the whole binding.
		/// </summary>
		private void AclViewEntries_CollectionChanged(object sender, EventArgs e)
		{
			DisplayView(aclView);
		}

		private void aclDataGrid_DragEnter(object sender, DragEventArgs e)
		{
			// Copy is shown only for a ProjectRole the view can still add; any other data, or a
			// duplicate role, gets None.
			if (!e.Data.GetDataPresent(typeof(ProjectRole)))
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			ProjectRole projectRole = (ProjectRole) e.Data.GetData(typeof(ProjectRole));
			if (!aclView.CanAddRole(projectRole.Name))
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			e.Effect = DragDropEffects.Copy;
		}

		private void aclDataGrid_DragDrop(object sender, DragEventArgs e)
		{
			// The format is checked again on drop; duplicates are filtered inside AddRole.
			if (!e.Data.GetDataPresent(typeof(ProjectRole)))
			{
				return;
			}
			ProjectRole projectRole = (ProjectRole) e.Data.GetData(typeof(ProjectRole));
			AddRole(projectRole);
		}

		private void addRoleButton_Click(object sender, EventArgs e)
		{
			AddRoleFromDialog();
		}

		/// <summary>
		/// Reached from ProcessCmdKey when Delete is pressed with rows selected.
		/// </summary>
		private void aclDataGrid_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				RemoveSelectedRoles();
			}
		}

		/// <summary>
		/// Delete with rows selected is taken before the grid sees it: Mono's DataGrid otherwise
		/// removes the selected rows from the bound array itself, which throws, and hands KeyUp to
		/// its edit box.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Delete is intercepted only while focus is inside the grid and at least one row is
			// selected; every other key follows normal processing.
			if (keyData == Keys.Delete && aclDataGrid.ContainsFocus && GetDataGridSelectedRows(aclDataGrid).Length > 0)
			{
				aclDataGrid_KeyUp(aclDataGrid, new KeyEventArgs(keyData));
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void aclDataGrid_MouseUp(object sender, MouseEventArgs e)
		{
			// Selection changes made with the mouse update the Remove button here.
			SetRemoveButtonEnabled();
		}

		private void removeRoleButton_Click(object sender, EventArgs e)
		{
			RemoveSelectedRoles();
		}
		#endregion
	}
}
