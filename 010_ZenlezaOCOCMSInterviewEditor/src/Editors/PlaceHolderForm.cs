/*
 * Hosts other controls in a sizable tool window, fills the client area with each one, and shows
 * the File and Edit menus that a hosted control supplies. Controls added through AddControl are
 * tracked in HostedControls as well as in Controls. Opening either top menu calls the overridable
 * OnMenuPopUp with the matching MenuChoice.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.InterviewEditor.Editors
{
	/// <summary>
	/// Summary description for PlaceHolderForm.
	/// </summary>
	public class PlaceHolderForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds only controls passed through AddControl, while Controls also holds anything added
		/// directly; OnClosing walks this list.
		/// </summary>
		private IList _hostedControls = new ArrayList();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		protected System.Windows.Forms.ToolStripMenuItem mnuEdit;
		protected System.Windows.Forms.ToolStripMenuItem mnuFile;
		protected System.Windows.Forms.MenuStrip mnuMain;

		public System.Collections.IList HostedControls
		{
			get
			{
				return _hostedControls;
			}
		}

		public PlaceHolderForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public PlaceHolderForm(System.Windows.Forms.Control control) : this()
		{
			AddControl(control);
		}
		public virtual void AddControl(System.Windows.Forms.Control control)
		{
			HostedControls.Add(control);
			Controls.Add(control);
		}
		public virtual void RemoveControl(System.Windows.Forms.Control control)
		{
			HostedControls.Remove(control);
			Controls.Remove(control);
		}

		/// <summary>
		/// Runs for every control added to Controls, not only hosted ones, so each one is docked to
		/// fill the form and put first in tab order.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);
			e.Control.Dock = System.Windows.Forms.DockStyle.Fill;
			e.Control.TabIndex = 0;
		}
		protected void MergeMenues(IMenuControl control)
		{

			MergeMenu(mnuFile, control.GetMenu(MenuChoice.File));			
			MergeMenu(mnuEdit, control.GetMenu(MenuChoice.Edit));			
		}

		/// <summary>
		/// Replaces the items under menu with converted copies of newMenu's items, and leaves it
		/// empty when newMenu is null. An empty menu is taken off the main strip and a filled one
		/// is put back; Add appends, so a File menu that is added again lands after Edit.
		/// </summary>
		protected void MergeMenu(System.Windows.Forms.ToolStripMenuItem menu, System.Windows.Forms.Menu newMenu)
		{
			menu.DropDownItems.Clear();
			if (newMenu != null)
			{
				foreach (System.Windows.Forms.MenuItem menuItem in newMenu.MenuItems)
					menu.DropDownItems.Add(ToToolStripItem(menuItem));			
			}
			if (menu.DropDownItems.Count == 0 && mnuMain.Items.Contains(menu))
			{				
				mnuMain.Items.Remove(menu);
			}
			else if (menu.DropDownItems.Count > 0 && !mnuMain.Items.Contains(menu))
			{
				mnuMain.Items.Add(menu);
			}
		}

		/// <summary>
		/// Builds a tool strip copy of a legacy item. Text "-" becomes a separator, Enabled,
		/// Checked and Visible are copied once at conversion, clicks are forwarded to the
		/// original's PerformClick, and sub-items are converted recursively.
		/// </summary>
		private static System.Windows.Forms.ToolStripItem ToToolStripItem(System.Windows.Forms.MenuItem menuItem)
		{
			if (menuItem.Text == "-")
				return new System.Windows.Forms.ToolStripSeparator();
			System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(menuItem.Text);
			item.Enabled = menuItem.Enabled;
			item.Checked = menuItem.Checked;
			item.Visible = menuItem.Visible;
			item.Click += delegate { menuItem.PerformClick(); };
			foreach (System.Windows.Forms.MenuItem subItem in menuItem.MenuItems)
				item.DropDownItems.Add(ToToolStripItem(subItem));
			return item;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Iterates over a copy because RemoveControl changes HostedControls inside the loop.
			// Controls whose CloseOnFormClose returns false are detached before the base close
			// runs.
			foreach (System.Windows.Forms.Control curControl in new ArrayList(HostedControls))
			{
				IPersistableControl control = curControl as IPersistableControl;
				if (control != null && ! control.CloseOnFormClose())
					RemoveControl(curControl);
			}
			base.OnClosing (e);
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

		private void InitializeComponent()
		{
			this.mnuMain = new System.Windows.Forms.MenuStrip();
			this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																				mnuFile,
																				mnuEdit});
			this.mnuFile.MergeIndex = 0;
			this.mnuFile.MergeAction = System.Windows.Forms.MergeAction.Append;
			this.mnuFile.Text = "&File";
			this.mnuFile.DropDownOpening+= new System.EventHandler(mnuFile_Popup);
			this.mnuEdit.MergeIndex = 1;
			this.mnuEdit.MergeAction = System.Windows.Forms.MergeAction.Replace;
			this.mnuEdit.Text = "&Edit";
			this.mnuEdit.DropDownOpening+= new System.EventHandler(mnuEdit_Popup);

			// 
			// PlaceHolderForm
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(400, 414);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MainMenuStrip = mnuMain;
			this.Name = "PlaceHolderForm";
			this.Text = "PlaceHolderForm";
		}

		private void mnuFile_Popup(object sender, System.EventArgs e)
		{
			OnMenuPopUp(new MenuPopUpEventArgs(MenuChoice.File));
		}

		private void mnuEdit_Popup(object sender, System.EventArgs e)
		{
			OnMenuPopUp(new MenuPopUpEventArgs(MenuChoice.Edit));
		}
		protected virtual void OnMenuPopUp(MenuPopUpEventArgs e)
		{
		}

		/// <summary>
		/// Returns null for any MenuChoice other than File or Edit.
		/// </summary>
		protected System.Windows.Forms.ToolStripMenuItem GetMenu(MenuChoice menu)
		{
			switch (menu)
			{
				case MenuChoice.Edit:
					return mnuEdit;
				case MenuChoice.File:
					return mnuFile;
			}
			return null;
		}
	}
}
