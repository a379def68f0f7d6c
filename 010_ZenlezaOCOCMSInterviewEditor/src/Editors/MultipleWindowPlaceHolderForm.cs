/*
 * Shows several hosted controls as pages of one tab control that fills the form, one hosted
 * control per page. AddControl wraps each control in a new page titled with the control's text and
 * keeps the title in step through TextChanged. RemoveControl, Select and Focus find a control's
 * page by scanning every page. Double-clicking a tab header brings the control's source form to
 * the front. Context menu pop-ups go to the control on the selected tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using System.Windows.Forms;

namespace Zenleza.OC.OCMS.InterviewEditor.Editors
{
	public class MultipleWindowPlaceHolderForm : PlaceHolderForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Each hosted control is the first control on its own page, and the double-click and
		/// pop-up code relies on that.
		/// </summary>
		private System.Windows.Forms.TabControl _tabs;

		public MultipleWindowPlaceHolderForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_tabs.MouseDoubleClick += new MouseEventHandler( _tabs_MouseDoubleClick );
		}

		private void _tabs_MouseDoubleClick( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			// The first header whose rectangle contains the click point is the tab that was hit; a
			// click outside every header does nothing.
			for( int idx = 0; idx < _tabs.TabCount; idx++ )
			{
				if( _tabs.GetTabRect( idx ).Contains( e.Location ) )
				{
					TabPage TabPg = _tabs.TabPages[idx];
					// Only a page control that exposes a non-null source form gets that form
					// raised and focused.
					IHasSourceForm pg = TabPg.Controls[0] as IHasSourceForm;
					if( !( pg == null || pg.SourceForm == null ) )
					{
						pg.SourceForm.BringToFront();
						pg.SourceForm.Focus();
					}
					break;
				}
			}
		}

		/// <summary>
		/// The base method is not called here; the control is added to HostedControls directly, and
		/// ControlAdded is raised after the page is in place.
		/// </summary>
		public override void AddControl( Control control )
		{
			TabPage page = new TabPage( control.Text );
			control.TextChanged += new EventHandler( ControlTextChanged );
			page.Controls.Add( control );
			_tabs.TabPages.Add( page );
			HostedControls.Add( control );
			OnControlAdded( new ControlEventArgs( control ) );
		}

		public override void RemoveControl( Control control )
		{
			// The base call runs first so the control is unregistered before its page is torn
			// down.
			base.RemoveControl( control );
			TabPage page = FindPage( control );
			if( page != null )
			{
				_tabs.TabPages.Remove( page );
				// The control is detached before the page is disposed, because disposing a page
				// also disposes its child controls.
				page.Controls.Remove( control );
				page.Dispose();
			}
		}

		///<summary>
		/// Checks if the control is a part fo the multiple window
		/// placeholder.
		///</summary>
		public bool ContainsControl( Control control )
		{
			return ( FindPage( control ) != null );
		}

		public void RemoveAllControls()
		{
			// Controls are first copied to a separate list, because RemoveControl removes pages
			// from the collection that the loop would otherwise still be enumerating.
			List<Control> controls = new List<Control>();
			foreach( TabPage page in _tabs.TabPages )
			{
				foreach( Control control in page.Controls )
				{
					controls.Add( control );
				}
			}
			foreach( Control control in controls )
			{
				RemoveControl( control );
			}
		}

		public void Select( Control control )
		{
			// Controls not in HostedControls are ignored; a registered control with no page fails
			// the trace assertion and leaves the selection unchanged.
			if( HostedControls.Contains( control ) )
			{
				TabPage page = FindPage( control );
				Trace.Assert( page != null );
				if( page != null )
				{
					_tabs.SelectedIndex = _tabs.TabPages.IndexOf( page );
				}
			}
		}

		/// <summary>
		/// Called when a context menu is being displayed.
		/// </summary>
		protected override void OnMenuPopUp( MenuPopUpEventArgs e )
		{
			// A tab with no controls, or whose first control does not implement IMenuControl, gets
			// no pop-up handling.
			if( ( _tabs.SelectedTab != null ) &&
                ( _tabs.SelectedTab.Controls.Count > 0 ) )
			{
				IMenuControl imc = _tabs.SelectedTab.Controls[0] as IMenuControl;
				if( imc != null )
				{
					imc.OnPopUp( this, e );
				}
			}
		}

		private void ControlTextChanged( object sender, EventArgs e )
		{
			Control control = (Control)sender;
			TabPage page = FindPage( control );
			if( page != null )
			{
				page.Text = control.Text;
			}
		}

		public void Focus( Control control )
		{
			// The control's page is made the selected tab before the control gets focus, so focus
			// lands on a visible control.
			if( HostedControls.Contains( control ) )
			{
				_tabs.SelectedTab = FindPage( control );
				control.Focus();
			}
		}

		/// <summary>
		/// Returns null when the control is on no page.
		/// </summary>
		private TabPage FindPage( Control control )
		{
			foreach( TabPage page in _tabs.TabPages )
			{
				foreach( Control pc in page.Controls )
				{
					if( pc == control )
					{
						return page;
					}
				}
			}
			return null;
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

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
			this._tabs.Location = new System.Drawing.Point( 0, 0 );
			this._tabs.Name = "_tabs";
			this._tabs.SelectedIndex = 0;
			this._tabs.Size = new System.Drawing.Size( 400, 414 );
			this._tabs.TabIndex = 0;
			// 
			// MultipleWindowPlaceHolderForm
			// 
			this.ClientSize = new System.Drawing.Size( 400, 414 );
			this.Controls.Add( this._tabs );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MinimizeBox = false;
			this.Name = "MultipleWindowPlaceHolderForm";
			this.ShowIcon = false;
			this.ResumeLayout( false );
		}
		#endregion
	}
}
