using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common
{
	/// <summary>
	/// Puts each hosted control on its own tab page instead of directly on the form.
	/// </summary>
	public class MultipleWindowPlaceHolderForm : PlaceHolderForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl _tabs;

		public MultipleWindowPlaceHolderForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// additional initializations
			_tabs.MouseDoubleClick += new MouseEventHandler(_tabs_MouseDoubleClick);

		}

		/// <summary>
		/// Double-clicking a tab header brings forward the source form of that page's first
		/// control. If that control has no source form, nothing happens.
		/// </summary>
		private void _tabs_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			for (int i = 0; i < _tabs.TabCount; i++)
				if (_tabs.GetTabRect(i).Contains(e.Location))
				{
					IHasSourceForm hostedControl = _tabs.TabPages[i].Controls[0] as IHasSourceForm;
					if (hostedControl != null && hostedControl.SourceForm != null)
					{
						hostedControl.SourceForm.BringToFront();
						hostedControl.SourceForm.Focus();
						return;
					}
				}
		}

		/// <summary>
		/// Does not call the base method, so the control goes onto a tab page rather than the
		/// form's Controls. OnControlAdded is raised by hand so the control still gets Dock Fill
		/// and TabIndex 0.
		/// </summary>
		public override void AddControl(Control control)
		{
			TabPage tabPage = new TabPage(control.Text);
			control.TextChanged += new EventHandler(ControlTextChanged);
			tabPage.Controls.Add(control);
			_tabs.TabPages.Add(tabPage);
			HostedControls.Add(control);
			OnControlAdded(new ControlEventArgs(control));
		}

		public override void RemoveControl(Control control)
		{
			// The base call drops the control from HostedControls. Removing it from the form's
			// Controls has no effect here, since the control lives on a page.
			base.RemoveControl(control);
			TabPage page = FindPage(control);
			if (page != null)
			{
				// The control is taken off the page first, so that disposing the page does not
				// dispose it too, and so that the focus leaves it while its page is still a tab
				// (Mono cannot move the focus off a last tab that is already removed).
				page.Controls.Remove(control);
				_tabs.TabPages.Remove(page);
				page.Dispose();
			}
		}

		public bool ContainsControl(Control control)
		{
			return (FindPage(control) != null);
		}

		public void RemoveAllControls()
		{
			// The controls are collected first because RemoveControl changes the TabPages
			// collection being enumerated.
			List<Control> list = new List<Control>();
			foreach (TabPage page in _tabs.TabPages)
				foreach (Control ctrl in page.Controls)
					list.Add(ctrl);

			foreach (Control ctrl in list)
				RemoveControl(ctrl);
		}

		public void Select(Control control)
		{
			if (HostedControls.Contains(control))
			{
				TabPage page = FindPage(control);
				// Every hosted control is expected to sit on a page.
				Trace.Assert(page != null);
				if (page != null)
					_tabs.SelectedIndex = _tabs.TabPages.IndexOf(page);
			}
		}

		/// <summary>
		/// Only the control on the selected tab receives the popup.
		/// </summary>
		protected override void OnMenuPopUp(MenuPopUpEventArgs e)
		{
			if (_tabs.SelectedTab != null && _tabs.SelectedTab.Controls.Count > 0)
			{
				IMenuControl menu = _tabs.SelectedTab.Controls[0] as IMenuControl;
				if (menu != null)
					menu.OnPopUp(this, e);
			}
		}

		/// <summary>
		/// Keeps the tab caption equal to the hosted control's Text.
		/// </summary>
		private void ControlTextChanged(object sender, EventArgs e)
		{
			Control n = (Control)sender;
			TabPage page = FindPage(n);
			if (page != null)
				page.Text = n.Text;
		}

		public void Focus(Control control)
		{
			if (HostedControls.Contains(control))
			{
				_tabs.SelectedTab = FindPage(control);
				control.Focus();
			}
		}

		private TabPage FindPage(Control control)
		{
			foreach (TabPage page in _tabs.TabPages)
				foreach (Control c in page.Controls)
					if (c == control) return page;
			return null;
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
			this._tabs = new System.Windows.Forms.TabControl();
			this.SuspendLayout();
			// 
			// _tabs
			// 
			this._tabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tabs.Location = new System.Drawing.Point(0, 0);
			this._tabs.Name = "_tabs";
			this._tabs.SelectedIndex = 0;
			this._tabs.Size = new System.Drawing.Size(400, 414);
			this._tabs.TabIndex = 0;
			// 
			// MultipleWindowPlaceHolderForm
			// 
			this.ClientSize = new System.Drawing.Size(400, 414);
			this.Controls.Add(this._tabs);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MinimizeBox = false;
			this.Name = "MultipleWindowPlaceHolderForm";
			this.ShowIcon = false;
			this.ResumeLayout(false);


		}
		#endregion
	}
}
