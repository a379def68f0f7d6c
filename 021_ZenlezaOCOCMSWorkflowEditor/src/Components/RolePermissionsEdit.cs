/*
 * Shows and edits the six allow and deny flags (read, write and modify) of a RolePermissions
 * object through check boxes on a WinForms user control. Data moves both ways. Ticking a box
 * writes the matching flag to the bound set through this control's properties, and the set's
 * Changed event calls displayData to redraw every box. While displayData writes to the boxes it
 * raises _disableEvents, so the CheckedChanged events it causes are not written back. Whenever
 * either modify flag is set, the two write boxes are disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Zenleza.OC.OCMS.WorkflowEditor;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	/// <summary>
	/// Summary description for RolePermissionsEdit.
	/// </summary>
	public class RolePermissionsEdit : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label permissionsLabel;
		private System.Windows.Forms.CheckBox allowReadCheck;
		private System.Windows.Forms.CheckBox denyReadCheck;
		private System.Windows.Forms.CheckBox allowWriteCheck;
		private System.Windows.Forms.CheckBox denyWriteCheck;
		private System.Windows.Forms.CheckBox allowModifyCheck;
		private System.Windows.Forms.CheckBox denyModifyCheck;
		private System.Windows.Forms.Label allowLabel;
		private System.Windows.Forms.Label denyLabel;
		private System.Windows.Forms.Panel permissionsPanel;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The bound permission set. When it is null, every flag property reads false and ignores
		/// writes, and displayData shows a cleared, disabled panel.
		/// </summary>
		private RolePermissions _permissions;
		/// <summary>
		/// This is true only while displayData is setting Checked on the boxes. Every handler
		/// returns at once while it is set, so those changes made in code are not written back into
		/// the set.
		/// </summary>
		private bool _disableEvents = false;
		/// <summary>
		/// Built in the constructor. The Permissions setter adds and removes this handler on the
		/// permission set's Changed event.
		/// </summary>
		private System.EventHandler _permissionsChangedHandler;
		private CommandStack _cmdStack;

		public RolePermissionsEdit()
		{
			InitializeComponent();
			// The delegate is kept in a field so the Permissions setter can remove the same
			// handler it added to the old set's Changed event.
			this._permissionsChangedHandler = new System.EventHandler(Permissions_Changed);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					// components owns toolTip1, because the tooltip was created with this
					// container, so disposing it also releases the tooltip.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RolePermissionsEdit));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.permissionsPanel = new System.Windows.Forms.Panel();
			this.denyModifyCheck = new System.Windows.Forms.CheckBox();
			this.allowModifyCheck = new System.Windows.Forms.CheckBox();
			this.denyWriteCheck = new System.Windows.Forms.CheckBox();
			this.allowWriteCheck = new System.Windows.Forms.CheckBox();
			this.denyReadCheck = new System.Windows.Forms.CheckBox();
			this.allowReadCheck = new System.Windows.Forms.CheckBox();
			this.permissionsLabel = new System.Windows.Forms.Label();
			this.allowLabel = new System.Windows.Forms.Label();
			this.denyLabel = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.permissionsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// label2
			// 
			this.label2.AccessibleDescription = resources.GetString("label2.AccessibleDescription");
			this.label2.AccessibleName = resources.GetString("label2.AccessibleName");
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
			this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
			this.label2.Name = "label2";
			this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
			this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
			this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
			this.label2.Text = resources.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
			this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
			this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
			// 
			// label3
			// 
			this.label3.AccessibleDescription = resources.GetString("label3.AccessibleDescription");
			this.label3.AccessibleName = resources.GetString("label3.AccessibleName");
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label3.Anchor")));
			this.label3.AutoSize = ((bool)(resources.GetObject("label3.AutoSize")));
			this.label3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label3.Dock")));
			this.label3.Enabled = ((bool)(resources.GetObject("label3.Enabled")));
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Font = ((System.Drawing.Font)(resources.GetObject("label3.Font")));
			this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
			this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.ImageAlign")));
			this.label3.ImageIndex = ((int)(resources.GetObject("label3.ImageIndex")));
			this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label3.ImeMode")));
			this.label3.Location = ((System.Drawing.Point)(resources.GetObject("label3.Location")));
			this.label3.Name = "label3";
			this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label3.RightToLeft")));
			this.label3.Size = ((System.Drawing.Size)(resources.GetObject("label3.Size")));
			this.label3.TabIndex = ((int)(resources.GetObject("label3.TabIndex")));
			this.label3.Text = resources.GetString("label3.Text");
			this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.TextAlign")));
			this.toolTip1.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
			this.label3.Visible = ((bool)(resources.GetObject("label3.Visible")));
			// 
			// permissionsPanel
			// 
			this.permissionsPanel.AccessibleDescription = resources.GetString("permissionsPanel.AccessibleDescription");
			this.permissionsPanel.AccessibleName = resources.GetString("permissionsPanel.AccessibleName");
			this.permissionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("permissionsPanel.Anchor")));
			this.permissionsPanel.AutoScroll = ((bool)(resources.GetObject("permissionsPanel.AutoScroll")));
			this.permissionsPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("permissionsPanel.AutoScrollMargin")));
			this.permissionsPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("permissionsPanel.AutoScrollMinSize")));
			this.permissionsPanel.BackColor = System.Drawing.SystemColors.Window;
			this.permissionsPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("permissionsPanel.BackgroundImage")));
			this.permissionsPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.permissionsPanel.Controls.Add(this.denyModifyCheck);
			this.permissionsPanel.Controls.Add(this.allowModifyCheck);
			this.permissionsPanel.Controls.Add(this.denyWriteCheck);
			this.permissionsPanel.Controls.Add(this.allowWriteCheck);
			this.permissionsPanel.Controls.Add(this.denyReadCheck);
			this.permissionsPanel.Controls.Add(this.allowReadCheck);
			this.permissionsPanel.Controls.Add(this.label2);
			this.permissionsPanel.Controls.Add(this.label1);
			this.permissionsPanel.Controls.Add(this.label3);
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
			// denyModifyCheck
			// 
			this.denyModifyCheck.AccessibleDescription = resources.GetString("denyModifyCheck.AccessibleDescription");
			this.denyModifyCheck.AccessibleName = resources.GetString("denyModifyCheck.AccessibleName");
			this.denyModifyCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("denyModifyCheck.Anchor")));
			this.denyModifyCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("denyModifyCheck.Appearance")));
			this.denyModifyCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("denyModifyCheck.BackgroundImage")));
			this.denyModifyCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("denyModifyCheck.CheckAlign")));
			this.denyModifyCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("denyModifyCheck.Dock")));
			this.denyModifyCheck.Enabled = ((bool)(resources.GetObject("denyModifyCheck.Enabled")));
			this.denyModifyCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("denyModifyCheck.FlatStyle")));
			this.denyModifyCheck.Font = ((System.Drawing.Font)(resources.GetObject("denyModifyCheck.Font")));
			this.denyModifyCheck.Image = ((System.Drawing.Image)(resources.GetObject("denyModifyCheck.Image")));
			this.denyModifyCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("denyModifyCheck.ImageAlign")));
			this.denyModifyCheck.ImageIndex = ((int)(resources.GetObject("denyModifyCheck.ImageIndex")));
			this.denyModifyCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("denyModifyCheck.ImeMode")));
			this.denyModifyCheck.Location = ((System.Drawing.Point)(resources.GetObject("denyModifyCheck.Location")));
			this.denyModifyCheck.Name = "denyModifyCheck";
			this.denyModifyCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("denyModifyCheck.RightToLeft")));
			this.denyModifyCheck.Size = ((System.Drawing.Size)(resources.GetObject("denyModifyCheck.Size")));
			this.denyModifyCheck.TabIndex = ((int)(resources.GetObject("denyModifyCheck.TabIndex")));
			this.denyModifyCheck.Text = resources.GetString("denyModifyCheck.Text");
			this.denyModifyCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("denyModifyCheck.TextAlign")));
			this.toolTip1.SetToolTip(this.denyModifyCheck, resources.GetString("denyModifyCheck.ToolTip"));
			this.denyModifyCheck.Visible = ((bool)(resources.GetObject("denyModifyCheck.Visible")));
			this.denyModifyCheck.CheckedChanged += new System.EventHandler(this.denyModifyCheck_CheckedChanged);
			// 
			// allowModifyCheck
			// 
			this.allowModifyCheck.AccessibleDescription = resources.GetString("allowModifyCheck.AccessibleDescription");
			this.allowModifyCheck.AccessibleName = resources.GetString("allowModifyCheck.AccessibleName");
			this.allowModifyCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("allowModifyCheck.Anchor")));
			this.allowModifyCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("allowModifyCheck.Appearance")));
			this.allowModifyCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("allowModifyCheck.BackgroundImage")));
			this.allowModifyCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("allowModifyCheck.CheckAlign")));
			this.allowModifyCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("allowModifyCheck.Dock")));
			this.allowModifyCheck.Enabled = ((bool)(resources.GetObject("allowModifyCheck.Enabled")));
			this.allowModifyCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("allowModifyCheck.FlatStyle")));
			this.allowModifyCheck.Font = ((System.Drawing.Font)(resources.GetObject("allowModifyCheck.Font")));
			this.allowModifyCheck.Image = ((System.Drawing.Image)(resources.GetObject("allowModifyCheck.Image")));
			this.allowModifyCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("allowModifyCheck.ImageAlign")));
			this.allowModifyCheck.ImageIndex = ((int)(resources.GetObject("allowModifyCheck.ImageIndex")));
			this.allowModifyCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("allowModifyCheck.ImeMode")));
			this.allowModifyCheck.Location = ((System.Drawing.Point)(resources.GetObject("allowModifyCheck.Location")));
			this.allowModifyCheck.Name = "allowModifyCheck";
			this.allowModifyCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("allowModifyCheck.RightToLeft")));
			this.allowModifyCheck.Size = ((System.Drawing.Size)(resources.GetObject("allowModifyCheck.Size")));
			this.allowModifyCheck.TabIndex = ((int)(resources.GetObject("allowModifyCheck.TabIndex")));
			this.allowModifyCheck.Text = resources.GetString("allowModifyCheck.Text");
			this.allowModifyCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("allowModifyCheck.TextAlign")));
			this.toolTip1.SetToolTip(this.allowModifyCheck, resources.GetString("allowModifyCheck.ToolTip"));
			this.allowModifyCheck.Visible = ((bool)(resources.GetObject("allowModifyCheck.Visible")));
			this.allowModifyCheck.CheckedChanged += new System.EventHandler(this.allowModifyCheck_CheckedChanged);
			// 
			// denyWriteCheck
			// 
			this.denyWriteCheck.AccessibleDescription = resources.GetString("denyWriteCheck.AccessibleDescription");
			this.denyWriteCheck.AccessibleName = resources.GetString("denyWriteCheck.AccessibleName");
			this.denyWriteCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("denyWriteCheck.Anchor")));
			this.denyWriteCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("denyWriteCheck.Appearance")));
			this.denyWriteCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("denyWriteCheck.BackgroundImage")));
			this.denyWriteCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("denyWriteCheck.CheckAlign")));
			this.denyWriteCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("denyWriteCheck.Dock")));
			this.denyWriteCheck.Enabled = ((bool)(resources.GetObject("denyWriteCheck.Enabled")));
			this.denyWriteCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("denyWriteCheck.FlatStyle")));
			this.denyWriteCheck.Font = ((System.Drawing.Font)(resources.GetObject("denyWriteCheck.Font")));
			this.denyWriteCheck.Image = ((System.Drawing.Image)(resources.GetObject("denyWriteCheck.Image")));
			this.denyWriteCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("denyWriteCheck.ImageAlign")));
			this.denyWriteCheck.ImageIndex = ((int)(resources.GetObject("denyWriteCheck.ImageIndex")));
			this.denyWriteCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("denyWriteCheck.ImeMode")));
			this.denyWriteCheck.Location = ((System.Drawing.Point)(resources.GetObject("denyWriteCheck.Location")));
			this.denyWriteCheck.Name = "denyWriteCheck";
			this.denyWriteCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("denyWriteCheck.RightToLeft")));
			this.denyWriteCheck.Size = ((System.Drawing.Size)(resources.GetObject("denyWriteCheck.Size")));
			this.denyWriteCheck.TabIndex = ((int)(resources.GetObject("denyWriteCheck.TabIndex")));
			this.denyWriteCheck.Text = resources.GetString("denyWriteCheck.Text");
			this.denyWriteCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("denyWriteCheck.TextAlign")));
			this.toolTip1.SetToolTip(this.denyWriteCheck, resources.GetString("denyWriteCheck.ToolTip"));
			this.denyWriteCheck.Visible = ((bool)(resources.GetObject("denyWriteCheck.Visible")));
			this.denyWriteCheck.CheckedChanged += new System.EventHandler(this.denyWriteCheck_CheckedChanged);
			// 
			// allowWriteCheck
			// 
			this.allowWriteCheck.AccessibleDescription = resources.GetString("allowWriteCheck.AccessibleDescription");
			this.allowWriteCheck.AccessibleName = resources.GetString("allowWriteCheck.AccessibleName");
			this.allowWriteCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("allowWriteCheck.Anchor")));
			this.allowWriteCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("allowWriteCheck.Appearance")));
			this.allowWriteCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("allowWriteCheck.BackgroundImage")));
			this.allowWriteCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("allowWriteCheck.CheckAlign")));
			this.allowWriteCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("allowWriteCheck.Dock")));
			this.allowWriteCheck.Enabled = ((bool)(resources.GetObject("allowWriteCheck.Enabled")));
			this.allowWriteCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("allowWriteCheck.FlatStyle")));
			this.allowWriteCheck.Font = ((System.Drawing.Font)(resources.GetObject("allowWriteCheck.Font")));
			this.allowWriteCheck.Image = ((System.Drawing.Image)(resources.GetObject("allowWriteCheck.Image")));
			this.allowWriteCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("allowWriteCheck.ImageAlign")));
			this.allowWriteCheck.ImageIndex = ((int)(resources.GetObject("allowWriteCheck.ImageIndex")));
			this.allowWriteCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("allowWriteCheck.ImeMode")));
			this.allowWriteCheck.Location = ((System.Drawing.Point)(resources.GetObject("allowWriteCheck.Location")));
			this.allowWriteCheck.Name = "allowWriteCheck";
			this.allowWriteCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("allowWriteCheck.RightToLeft")));
			this.allowWriteCheck.Size = ((System.Drawing.Size)(resources.GetObject("allowWriteCheck.Size")));
			this.allowWriteCheck.TabIndex = ((int)(resources.GetObject("allowWriteCheck.TabIndex")));
			this.allowWriteCheck.Text = resources.GetString("allowWriteCheck.Text");
			this.allowWriteCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("allowWriteCheck.TextAlign")));
			this.toolTip1.SetToolTip(this.allowWriteCheck, resources.GetString("allowWriteCheck.ToolTip"));
			this.allowWriteCheck.Visible = ((bool)(resources.GetObject("allowWriteCheck.Visible")));
			this.allowWriteCheck.CheckedChanged += new System.EventHandler(this.allowWriteCheck_CheckedChanged);
			// 
			// denyReadCheck
			// 
			this.denyReadCheck.AccessibleDescription = resources.GetString("denyReadCheck.AccessibleDescription");
			this.denyReadCheck.AccessibleName = resources.GetString("denyReadCheck.AccessibleName");
			this.denyReadCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("denyReadCheck.Anchor")));
			this.denyReadCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("denyReadCheck.Appearance")));
			this.denyReadCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("denyReadCheck.BackgroundImage")));
			this.denyReadCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("denyReadCheck.CheckAlign")));
			this.denyReadCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("denyReadCheck.Dock")));
			this.denyReadCheck.Enabled = ((bool)(resources.GetObject("denyReadCheck.Enabled")));
			this.denyReadCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("denyReadCheck.FlatStyle")));
			this.denyReadCheck.Font = ((System.Drawing.Font)(resources.GetObject("denyReadCheck.Font")));
			this.denyReadCheck.Image = ((System.Drawing.Image)(resources.GetObject("denyReadCheck.Image")));
			this.denyReadCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("denyReadCheck.ImageAlign")));
			this.denyReadCheck.ImageIndex = ((int)(resources.GetObject("denyReadCheck.ImageIndex")));
			this.denyReadCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("denyReadCheck.ImeMode")));
			this.denyReadCheck.Location = ((System.Drawing.Point)(resources.GetObject("denyReadCheck.Location")));
			this.denyReadCheck.Name = "denyReadCheck";
			this.denyReadCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("denyReadCheck.RightToLeft")));
			this.denyReadCheck.Size = ((System.Drawing.Size)(resources.GetObject("denyReadCheck.Size")));
			this.denyReadCheck.TabIndex = ((int)(resources.GetObject("denyReadCheck.TabIndex")));
			this.denyReadCheck.Text = resources.GetString("denyReadCheck.Text");
			this.denyReadCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("denyReadCheck.TextAlign")));
			this.toolTip1.SetToolTip(this.denyReadCheck, resources.GetString("denyReadCheck.ToolTip"));
			this.denyReadCheck.Visible = ((bool)(resources.GetObject("denyReadCheck.Visible")));
			this.denyReadCheck.CheckedChanged += new System.EventHandler(this.denyReadCheck_CheckedChanged);
			// 
			// allowReadCheck
			// 
			this.allowReadCheck.AccessibleDescription = resources.GetString("allowReadCheck.AccessibleDescription");
			this.allowReadCheck.AccessibleName = resources.GetString("allowReadCheck.AccessibleName");
			this.allowReadCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("allowReadCheck.Anchor")));
			this.allowReadCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("allowReadCheck.Appearance")));
			this.allowReadCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("allowReadCheck.BackgroundImage")));
			this.allowReadCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("allowReadCheck.CheckAlign")));
			this.allowReadCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("allowReadCheck.Dock")));
			this.allowReadCheck.Enabled = ((bool)(resources.GetObject("allowReadCheck.Enabled")));
			this.allowReadCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("allowReadCheck.FlatStyle")));
			this.allowReadCheck.Font = ((System.Drawing.Font)(resources.GetObject("allowReadCheck.Font")));
			this.allowReadCheck.Image = ((System.Drawing.Image)(resources.GetObject("allowReadCheck.Image")));
			this.allowReadCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("allowReadCheck.ImageAlign")));
			this.allowReadCheck.ImageIndex = ((int)(resources.GetObject("allowReadCheck.ImageIndex")));
			this.allowReadCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("allowReadCheck.ImeMode")));
			this.allowReadCheck.Location = ((System.Drawing.Point)(resources.GetObject("allowReadCheck.Location")));
			this.allowReadCheck.Name = "allowReadCheck";
			this.allowReadCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("allowReadCheck.RightToLeft")));
			this.allowReadCheck.Size = ((System.Drawing.Size)(resources.GetObject("allowReadCheck.Size")));
			this.allowReadCheck.TabIndex = ((int)(resources.GetObject("allowReadCheck.TabIndex")));
			this.allowReadCheck.Text = resources.GetString("allowReadCheck.Text");
			this.allowReadCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("allowReadCheck.TextAlign")));
			this.toolTip1.SetToolTip(this.allowReadCheck, resources.GetString("allowReadCheck.ToolTip"));
			this.allowReadCheck.Visible = ((bool)(resources.GetObject("allowReadCheck.Visible")));
			this.allowReadCheck.CheckedChanged += new System.EventHandler(this.allowReadCheck_CheckedChanged);
			// 
			// permissionsLabel
			// 
			this.permissionsLabel.AccessibleDescription = resources.GetString("permissionsLabel.AccessibleDescription");
			this.permissionsLabel.AccessibleName = resources.GetString("permissionsLabel.AccessibleName");
			this.permissionsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("permissionsLabel.Anchor")));
			this.permissionsLabel.AutoSize = ((bool)(resources.GetObject("permissionsLabel.AutoSize")));
			this.permissionsLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("permissionsLabel.Dock")));
			this.permissionsLabel.Enabled = ((bool)(resources.GetObject("permissionsLabel.Enabled")));
			this.permissionsLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.permissionsLabel.Font = ((System.Drawing.Font)(resources.GetObject("permissionsLabel.Font")));
			this.permissionsLabel.Image = ((System.Drawing.Image)(resources.GetObject("permissionsLabel.Image")));
			this.permissionsLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("permissionsLabel.ImageAlign")));
			this.permissionsLabel.ImageIndex = ((int)(resources.GetObject("permissionsLabel.ImageIndex")));
			this.permissionsLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("permissionsLabel.ImeMode")));
			this.permissionsLabel.Location = ((System.Drawing.Point)(resources.GetObject("permissionsLabel.Location")));
			this.permissionsLabel.Name = "permissionsLabel";
			this.permissionsLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("permissionsLabel.RightToLeft")));
			this.permissionsLabel.Size = ((System.Drawing.Size)(resources.GetObject("permissionsLabel.Size")));
			this.permissionsLabel.TabIndex = ((int)(resources.GetObject("permissionsLabel.TabIndex")));
			this.permissionsLabel.Text = resources.GetString("permissionsLabel.Text");
			this.permissionsLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("permissionsLabel.TextAlign")));
			this.toolTip1.SetToolTip(this.permissionsLabel, resources.GetString("permissionsLabel.ToolTip"));
			this.permissionsLabel.Visible = ((bool)(resources.GetObject("permissionsLabel.Visible")));
			// 
			// allowLabel
			// 
			this.allowLabel.AccessibleDescription = resources.GetString("allowLabel.AccessibleDescription");
			this.allowLabel.AccessibleName = resources.GetString("allowLabel.AccessibleName");
			this.allowLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("allowLabel.Anchor")));
			this.allowLabel.AutoSize = ((bool)(resources.GetObject("allowLabel.AutoSize")));
			this.allowLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("allowLabel.Dock")));
			this.allowLabel.Enabled = ((bool)(resources.GetObject("allowLabel.Enabled")));
			this.allowLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.allowLabel.Font = ((System.Drawing.Font)(resources.GetObject("allowLabel.Font")));
			this.allowLabel.Image = ((System.Drawing.Image)(resources.GetObject("allowLabel.Image")));
			this.allowLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("allowLabel.ImageAlign")));
			this.allowLabel.ImageIndex = ((int)(resources.GetObject("allowLabel.ImageIndex")));
			this.allowLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("allowLabel.ImeMode")));
			this.allowLabel.Location = ((System.Drawing.Point)(resources.GetObject("allowLabel.Location")));
			this.allowLabel.Name = "allowLabel";
			this.allowLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("allowLabel.RightToLeft")));
			this.allowLabel.Size = ((System.Drawing.Size)(resources.GetObject("allowLabel.Size")));
			this.allowLabel.TabIndex = ((int)(resources.GetObject("allowLabel.TabIndex")));
			this.allowLabel.Text = resources.GetString("allowLabel.Text");
			this.allowLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("allowLabel.TextAlign")));
			this.toolTip1.SetToolTip(this.allowLabel, resources.GetString("allowLabel.ToolTip"));
			this.allowLabel.Visible = ((bool)(resources.GetObject("allowLabel.Visible")));
			// 
			// denyLabel
			// 
			this.denyLabel.AccessibleDescription = resources.GetString("denyLabel.AccessibleDescription");
			this.denyLabel.AccessibleName = resources.GetString("denyLabel.AccessibleName");
			this.denyLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("denyLabel.Anchor")));
			this.denyLabel.AutoSize = ((bool)(resources.GetObject("denyLabel.AutoSize")));
			this.denyLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("denyLabel.Dock")));
			this.denyLabel.Enabled = ((bool)(resources.GetObject("denyLabel.Enabled")));
			this.denyLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.denyLabel.Font = ((System.Drawing.Font)(resources.GetObject("denyLabel.Font")));
			this.denyLabel.Image = ((System.Drawing.Image)(resources.GetObject("denyLabel.Image")));
			this.denyLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("denyLabel.ImageAlign")));
			this.denyLabel.ImageIndex = ((int)(resources.GetObject("denyLabel.ImageIndex")));
			this.denyLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("denyLabel.ImeMode")));
			this.denyLabel.Location = ((System.Drawing.Point)(resources.GetObject("denyLabel.Location")));
			this.denyLabel.Name = "denyLabel";
			this.denyLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("denyLabel.RightToLeft")));
			this.denyLabel.Size = ((System.Drawing.Size)(resources.GetObject("denyLabel.Size")));
			this.denyLabel.TabIndex = ((int)(resources.GetObject("denyLabel.TabIndex")));
			this.denyLabel.Text = resources.GetString("denyLabel.Text");
			this.denyLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("denyLabel.TextAlign")));
			this.toolTip1.SetToolTip(this.denyLabel, resources.GetString("denyLabel.ToolTip"));
			this.denyLabel.Visible = ((bool)(resources.GetObject("denyLabel.Visible")));
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 100;
			this.toolTip1.AutoPopDelay = 10000;
			this.toolTip1.InitialDelay = 100;
			this.toolTip1.ReshowDelay = 20;
			this.toolTip1.ShowAlways = true;
			// 
			// RolePermissionsEdit
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.permissionsPanel);
			this.Controls.Add(this.denyLabel);
			this.Controls.Add(this.permissionsLabel);
			this.Controls.Add(this.allowLabel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "RolePermissionsEdit";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.RolePermissionsEdit_Load);
			this.permissionsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies the bound set into the check boxes and works out which boxes can be used. The
		/// Load handler, the Permissions setter and the set's Changed event all call it.
		/// </summary>
		private void displayData() 
		{
			// Setting Checked below raises CheckedChanged. This flag makes those handlers skip
			// writing, so loading values never changes the set.
			this._disableEvents = true;

			if (this._permissions == null) 
			{
				this.allowReadCheck.Checked = false;
				this.denyReadCheck.Checked = false;
				this.allowWriteCheck.Checked = false;
				this.denyWriteCheck.Checked = false;
				this.allowModifyCheck.Checked = false;
				this.denyModifyCheck.Checked = false;
				// Disabling the panel also disables every check box inside it, so with no set
				// nothing can be ticked.
				this.permissionsPanel.Enabled = false;
			} 
			else 
			{
				this.allowReadCheck.Checked = this._permissions.AllowRead;
				this.denyReadCheck.Checked = this._permissions.DenyRead;
				this.allowWriteCheck.Checked = this._permissions.AllowWrite;
				this.denyWriteCheck.Checked = this._permissions.DenyWrite;
				this.allowModifyCheck.Checked = this._permissions.AllowModify;
				this.denyModifyCheck.Checked = this._permissions.DenyModify;
				// Write is locked while either modify flag is on. For example, AllowModify true
				// and DenyModify false gives !(true||false), so both write boxes are disabled.
				// With both flags false the result is true and the boxes are enabled again.
				this.allowWriteCheck.Enabled = !(this._permissions.AllowModify || this._permissions.DenyModify);
				this.denyWriteCheck.Enabled = !(this._permissions.AllowModify || this._permissions.DenyModify);
				this.permissionsPanel.Enabled = true;
			}

			// This is cleared only after all six boxes are set, so that a user change is the only
			// thing that writes back.
			this._disableEvents = false;
		}

		/// <summary>
		/// Shows the set already assigned, or the empty, disabled state when there is none.
		/// </summary>
		private void RolePermissionsEdit_Load(object sender, System.EventArgs e)
		{
			this.displayData();
		}

		#region Properties
		////////////////////////////////////////////////////////////////////////////////
		// PROPERTIES
		//

		[Category("Appearance")]
		[Description("Gets or sets the text displayed above permission type names")]
		public string PermissionLabelText 
		{
			// The text lives in the label control itself, so there is no field to keep in step.
			get { return permissionsLabel.Text; }
			set { permissionsLabel.Text = value; }
		}

		[Category("Appearance")]
		[Description("Gets or sets the text displayed above allow check boxes")]
		public string AllowLabelText 
		{
			get { return allowLabel.Text; }
			set { allowLabel.Text = value; }
		}

		[Category("Appearance")]
		[Description("Gets or sets the text displayed above deny check boxes")]
		public string DenyLabelText 
		{
			get { return denyLabel.Text; }
			set { denyLabel.Text = value; }
		}

		[Category("Data")]
		[Description("Gets or sets the role permissions being edited")]
		public RolePermissions Permissions 
		{
			get { return this._permissions; }
			set 
			{
				// Assigning the same set again returns early. Without this check the handler would
				// be added a second time and displayData would run for nothing.
				if (object.ReferenceEquals(this._permissions, value))
					return;

				// Detaching from the old set first stops its later changes from redrawing this
				// control.
				if (this._permissions != null)
					this._permissions.Changed -= this._permissionsChangedHandler;

				this._permissions = value;

				if (this._permissions != null)
					this._permissions.Changed += this._permissionsChangedHandler;

				// Runs for every real change, including a change to null, so the boxes always
				// match the new set.
				displayData();
			}
		}

		[Category("Data")]
		[Description("Gets or sets the whether read is allowed")]
		public bool AllowRead 
		{
			get	
			{ 
				// With no set bound, every flag reads false, the same value displayData shows on
				// the cleared boxes.
				return (this._permissions != null) ? this._permissions.AllowRead : false; 
			}
			set	
			{ 
				// A write with no set bound is dropped without an error.
				if (this._permissions != null)
					this._permissions.AllowRead = value; 			
			}
		}

		[Category("Data")]
		[Description("Gets or sets the whether read is denied")]
		public bool DenyRead 
		{
			get	
			{ 
				return (this._permissions != null) ? this._permissions.DenyRead : false; 
			}
			set	
			{ 
				if (this._permissions != null)
					this._permissions.DenyRead = value; 			
			}
		}

		[Category("Data")]
		[Description("Gets or sets the whether write is allowed")]
		public bool AllowWrite 
		{
			get	
			{ 
				return (this._permissions != null) ? this._permissions.AllowWrite : false; 
			}
			set	
			{ 
				if (this._permissions != null)
					this._permissions.AllowWrite = value; 			
			}
		}

		[Category("Data")]
		[Description("Gets or sets the whether write is denied")]
		public bool DenyWrite 
		{
			get	
			{ 
				return (this._permissions != null) ? this._permissions.DenyWrite : false; 
			}
			set	
			{ 
				if (this._permissions != null)
					this._permissions.DenyWrite = value; 			
			}
		}

		[Category("Data")]
		[Description("Gets or sets the whether modify is allowed")]
		public bool AllowModify 
		{
			get	
			{ 
				return (this._permissions != null) ? this._permissions.AllowModify : false; 
			}
			set	
			{ 
				if (this._permissions != null)
					this._permissions.AllowModify = value; 			
			}
		}

		[Category("Data")]
		[Description("Gets or sets the whether modify is denied")]
		public bool DenyModify 
		{
			get	
			{ 
				return (this._permissions != null) ? this._permissions.DenyModify : false; 
			}
			set	
			{ 
				if (this._permissions != null)
					this._permissions.DenyModify = value; 			
			}
		}

		[Category("Data")]
		[Browsable(false)]
		[Description("The commandstack to use for Undo/Redo operations")]
		public CommandStack CommandStack
		{
			get {return this._cmdStack;}
			set {this._cmdStack = value;}
		}
		#endregion
		#region events
		////////////////////////////////////////////////////////////////////////////////
		// EVENT HANDLERS
		//

		private void Permissions_Changed(object sender, System.EventArgs e)
		{
			// Changes that happen while displayData is running are ignored here. This keeps a
			// refresh from starting again inside itself.
			if (this._disableEvents)
				return;

			displayData();
		}

		private void allowReadCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._disableEvents)
				return;
			// This writes through the AllowRead property, so a missing set is handled there. If
			// the set then raises Changed, displayData redraws every box.
			this.AllowRead = this.allowReadCheck.Checked;
		}

		private void denyReadCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._disableEvents)
				return;
			this.DenyRead = this.denyReadCheck.Checked;
		}

		private void allowWriteCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._disableEvents)
				return;
			this.AllowWrite = this.allowWriteCheck.Checked;
		}

		private void denyWriteCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._disableEvents)
				return;
			this.DenyWrite = this.denyWriteCheck.Checked;
		}

		private void allowModifyCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._disableEvents)
				return;
			this.AllowModify = this.allowModifyCheck.Checked;
			// Only this box's new state decides whether the write boxes are enabled. displayData,
			// which looks at both modify flags, works it out again on the next refresh.
			this.allowWriteCheck.Enabled = !this.allowModifyCheck.Checked;
			this.denyWriteCheck.Enabled = !this.allowModifyCheck.Checked;
		}

		private void denyModifyCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._disableEvents)
				return;
			this.DenyModify = this.denyModifyCheck.Checked;
			// This mirrors the allow-modify handler, using only the deny-modify box's state to
			// enable or disable both write boxes.
			this.allowWriteCheck.Enabled = !this.denyModifyCheck.Checked;
			this.denyWriteCheck.Enabled = !this.denyModifyCheck.Checked;
		}
		#endregion
	}

}
