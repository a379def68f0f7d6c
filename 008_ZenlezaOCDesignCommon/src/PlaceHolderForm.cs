/*
 * A form that hosts controls, listing them in HostedControls and docking each to fill. Opening its
 * File or Edit menu calls OnMenuPopUp, which subclasses override to reach the hosted content.
 * MergeMenu copies a control's legacy menu into one of those items. On closing, persistable
 * controls that answer false from CloseOnFormClose are taken off the form first.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Linq;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common
{
	public class PlaceHolderForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components;

		public IList HostedControls
		{
			get { return _hostedControls; }
		}

		private IList _hostedControls = new ArrayList();
		protected System.Windows.Forms.ToolStripMenuItem mnuEdit;
		protected System.Windows.Forms.ToolStripMenuItem mnuFile;
		protected System.Windows.Forms.MenuStrip mnuMain;

		public PlaceHolderForm()
		{
			InitializeComponent();
		}

		public PlaceHolderForm(Control control) : this()
		{
			AddControl(control);
		}

		public virtual void AddControl(Control control)
		{
			HostedControls.Add(control);
			Controls.Add(control);
		}

		public virtual void RemoveControl(Control control)
		{
			HostedControls.Remove(control);
			Controls.Remove(control);
		}

		/// <summary>
		/// Runs for every control added to Controls, so each one fills the client area and gets the
		/// first tab stop.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);
			e.Control.Dock = DockStyle.Fill;
			e.Control.TabIndex = 0;
		}

		protected void MergeMenues(IMenuControl control)
		{
			MergeMenu(mnuFile, control.GetMenu(MenuChoice.File));
			MergeMenu(mnuEdit, control.GetMenu(MenuChoice.Edit));
		}

		/// <summary>
		/// Rebuilds one top-level menu and shows it only when it has items; a menu removed while
		/// empty is added back at the end of the strip, after the other one.
		/// </summary>
		protected void MergeMenu(ToolStripMenuItem menu, Menu newMenu)
		{
			menu.DropDownItems.Clear();
			if (newMenu != null)
				foreach (MenuItem item in newMenu.MenuItems)
					menu.DropDownItems.Add(ToToolStripItem(item));
			if (menu.DropDownItems.Count == 0 && mnuMain.Items.Contains(menu))
				mnuMain.Items.Remove(menu);
			else if (menu.DropDownItems.Count > 0 && !mnuMain.Items.Contains(menu))
					mnuMain.Items.Add(menu);
		}

		/// <summary>
		/// Converts recursively; "-" becomes a separator, the item's state is copied once, and
		/// clicks are forwarded through PerformClick.
		/// </summary>
		private static ToolStripItem ToToolStripItem(MenuItem item)
		{
			if (item.Text == "-")
				return new ToolStripSeparator();
			ToolStripMenuItem result = new ToolStripMenuItem(item.Text);
			result.Enabled = item.Enabled;
			result.Checked = item.Checked;
			result.Visible = item.Visible;
			result.Click += delegate { item.PerformClick(); };
			foreach (MenuItem child in item.MenuItems)
				result.DropDownItems.Add(ToToolStripItem(child));
			return result;
		}
		
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);
			if (e.Cancel)
				return;

			// A copy is walked because RemoveControl changes HostedControls during the loop.
			foreach (Control control in new ArrayList(HostedControls))
			{
				IPersistableControl persist = control as IPersistableControl;
				// Controls answering false are detached before the form goes away, so they are not
				// disposed with it; the others stay on the form.
				if (persist != null && !persist.CloseOnFormClose())
					RemoveControl(control);
			}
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
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mnuMain = new System.Windows.Forms.MenuStrip();
			this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuEdit});
			// 
			// mnuFile
			// 
			this.mnuFile.MergeIndex = 0;
			this.mnuFile.MergeAction = System.Windows.Forms.MergeAction.Append;
			this.mnuFile.Text = "&File";
			this.mnuFile.DropDownOpening += new System.EventHandler(this.mnuFile_Popup);
			// 
			// mnuEdit
			// 
			this.mnuEdit.MergeIndex = 1;
			this.mnuEdit.MergeAction = System.Windows.Forms.MergeAction.Replace;
			this.mnuEdit.Text = "&Edit";
			this.mnuEdit.DropDownOpening += new System.EventHandler(this.mnuEdit_Popup);
			// 
			// PlaceHolderForm
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(400, 414);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MainMenuStrip = this.mnuMain;
			this.Name = "PlaceHolderForm";
			this.Text = "PlaceHolderForm";
		}
		#endregion

		private void mnuFile_Popup(object sender, EventArgs e)
		{
			OnMenuPopUp(new MenuPopUpEventArgs(MenuChoice.File));
		}

		private void mnuEdit_Popup(object sender, EventArgs e)
		{
			OnMenuPopUp(new MenuPopUpEventArgs(MenuChoice.Edit));
		}

		protected virtual void OnMenuPopUp(MenuPopUpEventArgs e)
		{
		}

		/// <summary>
		/// Maps a choice to its top-level item; a value outside the two enum members gives null.
		/// </summary>
		protected ToolStripMenuItem GetMenu(MenuChoice menu)
		{
			switch (menu)
			{
				case MenuChoice.File:
					return mnuFile;
				case MenuChoice.Edit:
					return mnuEdit;
				default:
					return null;
			}
		}
	}
}
