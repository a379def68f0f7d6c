/*
 * Shows one control at a time and follows it: AddControl replaces the previous control, the form
 * title tracks the control's Text, and a control implementing IMenuControl supplies the File and
 * Edit menus and receives their pop-up notifications.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.OCMS.InterviewEditor.Editors
{
	/// <summary>
	/// Summary description for SingleWindowPlaceHolderForm.
	/// </summary>
	public class SingleWindowPlaceHolderForm : PlaceHolderForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Control _currentControl;

		public SingleWindowPlaceHolderForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected virtual void DoChangeTitle()
		{
			Text = CurrentControl.Text;
		}

		public Control CurrentControl
		{
			get
			{
				return _currentControl;
			}
			set
			{
				_currentControl = value;
			}
		}
		/// <summary>
		/// Clears both collections first, so the new control is the only one left on the form.
		/// </summary>
		public override void AddControl(Control control)
		{
			Controls.Clear();
			HostedControls.Clear();
			base.AddControl (control);
		}
		protected override void OnMenuPopUp(MenuPopUpEventArgs e)
		{
			if (CurrentControl is IMenuControl)
				((IMenuControl)CurrentControl).OnPopUp(this, e);
		}
		/// <summary>
		/// CurrentControl is set before DoChangeTitle runs, because DoChangeTitle reads
		/// CurrentControl.Text.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);
			e.Control.TextChanged += new System.EventHandler(control_TextChanged);
			CurrentControl = e.Control;
			IMenuControl _menuControl = e.Control as IMenuControl;
			if (_menuControl != null)
			{
				_menuControl.MenuChanged += new MenuPopUpEventHandler(_menuControl_MenuChanged);
				MergeMenues(_menuControl);
			}

			DoChangeTitle();
		}

		private void control_TextChanged(object sender, System.EventArgs e)
		{
			DoChangeTitle();
		}

		/// <summary>
		/// Merges again only the menu named in the event, and reads its items from CurrentControl
		/// rather than from sender.
		/// </summary>
		private void _menuControl_MenuChanged(object sender, MenuPopUpEventArgs e)
		{
			IMenuControl _menuControl = CurrentControl as IMenuControl;
			if (_menuControl != null)
				MergeMenu(GetMenu(e.Menu), _menuControl.GetMenu(e.Menu));
		}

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
			this.components = new System.ComponentModel.Container();
		}
	}
}
