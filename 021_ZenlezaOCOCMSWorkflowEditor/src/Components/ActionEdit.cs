/*
 * Shows one Action's Url and three flags in a user control and turns each user edit into a
 * command. Assigning DataSource unhooks OnChange from the previous action, hooks the new one and
 * refreshes the controls. Action_Changed then repaints the controls whenever the model changes.
 * _disableEvents is raised while displayData writes into the controls, so those writes are not
 * sent back as commands. The control and model handlers are only wired in the Load handler, so
 * events raised before Load do nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Action = Zenleza.OC.Core.Action;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	/// <summary>
	/// Display an Action
	/// </summary>
	public class ActionEdit : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblUrl;
		private System.Windows.Forms.TextBox txtUrl;
		private System.Windows.Forms.CheckBox chkUserCanClose;
		private System.Windows.Forms.CheckBox chkUrlClosesAction;
		private System.Windows.Forms.CheckBox chkShowActionLink;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Action object to edit
		/// </summary>
		private Action _action;
		/// <summary>
		/// Commandstack used
		/// </summary>
		private CommandStack _cmdStack;
		/// <summary>
		/// Event object for the Action OnChange event
		/// </summary>
		private EventHandler _actionChanged;
		/// <summary>
		/// Prevent data changes from triggering commands
		/// </summary>
		private bool _disableEvents = false;

		/// <summary>
		/// No event wiring here; it waits for ActionEdit_Load, after InitializeComponent has
		/// created every child control.
		/// </summary>
		public ActionEdit()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is disposed here, which holds toolTip1; the child
			// controls are disposed by the base class through Controls.
			if( disposing )
			{
				if(components != null)
				{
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ActionEdit));
			this.lblUrl = new System.Windows.Forms.Label();
			this.txtUrl = new System.Windows.Forms.TextBox();
			this.chkUserCanClose = new System.Windows.Forms.CheckBox();
			this.chkUrlClosesAction = new System.Windows.Forms.CheckBox();
			this.chkShowActionLink = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// lblUrl
			// 
			this.lblUrl.AccessibleDescription = resources.GetString("lblUrl.AccessibleDescription");
			this.lblUrl.AccessibleName = resources.GetString("lblUrl.AccessibleName");
			this.lblUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblUrl.Anchor")));
			this.lblUrl.AutoSize = ((bool)(resources.GetObject("lblUrl.AutoSize")));
			this.lblUrl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblUrl.Dock")));
			this.lblUrl.Enabled = ((bool)(resources.GetObject("lblUrl.Enabled")));
			this.lblUrl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblUrl.Font = ((System.Drawing.Font)(resources.GetObject("lblUrl.Font")));
			this.lblUrl.Image = ((System.Drawing.Image)(resources.GetObject("lblUrl.Image")));
			this.lblUrl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblUrl.ImageAlign")));
			this.lblUrl.ImageIndex = ((int)(resources.GetObject("lblUrl.ImageIndex")));
			this.lblUrl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblUrl.ImeMode")));
			this.lblUrl.Location = ((System.Drawing.Point)(resources.GetObject("lblUrl.Location")));
			this.lblUrl.Name = "lblUrl";
			this.lblUrl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblUrl.RightToLeft")));
			this.lblUrl.Size = ((System.Drawing.Size)(resources.GetObject("lblUrl.Size")));
			this.lblUrl.TabIndex = ((int)(resources.GetObject("lblUrl.TabIndex")));
			this.lblUrl.Text = resources.GetString("lblUrl.Text");
			this.lblUrl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblUrl.TextAlign")));
			this.toolTip1.SetToolTip(this.lblUrl, resources.GetString("lblUrl.ToolTip"));
			this.lblUrl.Visible = ((bool)(resources.GetObject("lblUrl.Visible")));
			// 
			// txtUrl
			// 
			this.txtUrl.AccessibleDescription = resources.GetString("txtUrl.AccessibleDescription");
			this.txtUrl.AccessibleName = resources.GetString("txtUrl.AccessibleName");
			this.txtUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtUrl.Anchor")));
			this.txtUrl.AutoSize = ((bool)(resources.GetObject("txtUrl.AutoSize")));
			this.txtUrl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtUrl.BackgroundImage")));
			this.txtUrl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtUrl.Dock")));
			this.txtUrl.Enabled = ((bool)(resources.GetObject("txtUrl.Enabled")));
			this.txtUrl.Font = ((System.Drawing.Font)(resources.GetObject("txtUrl.Font")));
			this.txtUrl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtUrl.ImeMode")));
			this.txtUrl.Location = ((System.Drawing.Point)(resources.GetObject("txtUrl.Location")));
			this.txtUrl.MaxLength = ((int)(resources.GetObject("txtUrl.MaxLength")));
			this.txtUrl.Multiline = ((bool)(resources.GetObject("txtUrl.Multiline")));
			this.txtUrl.Name = "txtUrl";
			this.txtUrl.PasswordChar = ((char)(resources.GetObject("txtUrl.PasswordChar")));
			this.txtUrl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtUrl.RightToLeft")));
			this.txtUrl.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtUrl.ScrollBars")));
			this.txtUrl.Size = ((System.Drawing.Size)(resources.GetObject("txtUrl.Size")));
			this.txtUrl.TabIndex = ((int)(resources.GetObject("txtUrl.TabIndex")));
			this.txtUrl.Text = resources.GetString("txtUrl.Text");
			this.txtUrl.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtUrl.TextAlign")));
			this.toolTip1.SetToolTip(this.txtUrl, resources.GetString("txtUrl.ToolTip"));
			this.txtUrl.Visible = ((bool)(resources.GetObject("txtUrl.Visible")));
			this.txtUrl.WordWrap = ((bool)(resources.GetObject("txtUrl.WordWrap")));
			// 
			// chkUserCanClose
			// 
			this.chkUserCanClose.AccessibleDescription = resources.GetString("chkUserCanClose.AccessibleDescription");
			this.chkUserCanClose.AccessibleName = resources.GetString("chkUserCanClose.AccessibleName");
			this.chkUserCanClose.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkUserCanClose.Anchor")));
			this.chkUserCanClose.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkUserCanClose.Appearance")));
			this.chkUserCanClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkUserCanClose.BackgroundImage")));
			this.chkUserCanClose.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkUserCanClose.CheckAlign")));
			this.chkUserCanClose.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkUserCanClose.Dock")));
			this.chkUserCanClose.Enabled = ((bool)(resources.GetObject("chkUserCanClose.Enabled")));
			this.chkUserCanClose.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkUserCanClose.FlatStyle")));
			this.chkUserCanClose.Font = ((System.Drawing.Font)(resources.GetObject("chkUserCanClose.Font")));
			this.chkUserCanClose.Image = ((System.Drawing.Image)(resources.GetObject("chkUserCanClose.Image")));
			this.chkUserCanClose.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkUserCanClose.ImageAlign")));
			this.chkUserCanClose.ImageIndex = ((int)(resources.GetObject("chkUserCanClose.ImageIndex")));
			this.chkUserCanClose.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkUserCanClose.ImeMode")));
			this.chkUserCanClose.Location = ((System.Drawing.Point)(resources.GetObject("chkUserCanClose.Location")));
			this.chkUserCanClose.Name = "chkUserCanClose";
			this.chkUserCanClose.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkUserCanClose.RightToLeft")));
			this.chkUserCanClose.Size = ((System.Drawing.Size)(resources.GetObject("chkUserCanClose.Size")));
			this.chkUserCanClose.TabIndex = ((int)(resources.GetObject("chkUserCanClose.TabIndex")));
			this.chkUserCanClose.Text = resources.GetString("chkUserCanClose.Text");
			this.chkUserCanClose.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkUserCanClose.TextAlign")));
			this.toolTip1.SetToolTip(this.chkUserCanClose, resources.GetString("chkUserCanClose.ToolTip"));
			this.chkUserCanClose.Visible = ((bool)(resources.GetObject("chkUserCanClose.Visible")));
			// 
			// chkUrlClosesAction
			// 
			this.chkUrlClosesAction.AccessibleDescription = resources.GetString("chkUrlClosesAction.AccessibleDescription");
			this.chkUrlClosesAction.AccessibleName = resources.GetString("chkUrlClosesAction.AccessibleName");
			this.chkUrlClosesAction.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkUrlClosesAction.Anchor")));
			this.chkUrlClosesAction.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkUrlClosesAction.Appearance")));
			this.chkUrlClosesAction.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkUrlClosesAction.BackgroundImage")));
			this.chkUrlClosesAction.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkUrlClosesAction.CheckAlign")));
			this.chkUrlClosesAction.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkUrlClosesAction.Dock")));
			this.chkUrlClosesAction.Enabled = ((bool)(resources.GetObject("chkUrlClosesAction.Enabled")));
			this.chkUrlClosesAction.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkUrlClosesAction.FlatStyle")));
			this.chkUrlClosesAction.Font = ((System.Drawing.Font)(resources.GetObject("chkUrlClosesAction.Font")));
			this.chkUrlClosesAction.Image = ((System.Drawing.Image)(resources.GetObject("chkUrlClosesAction.Image")));
			this.chkUrlClosesAction.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkUrlClosesAction.ImageAlign")));
			this.chkUrlClosesAction.ImageIndex = ((int)(resources.GetObject("chkUrlClosesAction.ImageIndex")));
			this.chkUrlClosesAction.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkUrlClosesAction.ImeMode")));
			this.chkUrlClosesAction.Location = ((System.Drawing.Point)(resources.GetObject("chkUrlClosesAction.Location")));
			this.chkUrlClosesAction.Name = "chkUrlClosesAction";
			this.chkUrlClosesAction.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkUrlClosesAction.RightToLeft")));
			this.chkUrlClosesAction.Size = ((System.Drawing.Size)(resources.GetObject("chkUrlClosesAction.Size")));
			this.chkUrlClosesAction.TabIndex = ((int)(resources.GetObject("chkUrlClosesAction.TabIndex")));
			this.chkUrlClosesAction.Text = resources.GetString("chkUrlClosesAction.Text");
			this.chkUrlClosesAction.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkUrlClosesAction.TextAlign")));
			this.toolTip1.SetToolTip(this.chkUrlClosesAction, resources.GetString("chkUrlClosesAction.ToolTip"));
			this.chkUrlClosesAction.Visible = ((bool)(resources.GetObject("chkUrlClosesAction.Visible")));
			// 
			// chkShowActionLink
			// 
			this.chkShowActionLink.AccessibleDescription = resources.GetString("chkShowActionLink.AccessibleDescription");
			this.chkShowActionLink.AccessibleName = resources.GetString("chkShowActionLink.AccessibleName");
			this.chkShowActionLink.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkShowActionLink.Anchor")));
			this.chkShowActionLink.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkShowActionLink.Appearance")));
			this.chkShowActionLink.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkShowActionLink.BackgroundImage")));
			this.chkShowActionLink.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkShowActionLink.CheckAlign")));
			this.chkShowActionLink.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkShowActionLink.Dock")));
			this.chkShowActionLink.Enabled = ((bool)(resources.GetObject("chkShowActionLink.Enabled")));
			this.chkShowActionLink.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkShowActionLink.FlatStyle")));
			this.chkShowActionLink.Font = ((System.Drawing.Font)(resources.GetObject("chkShowActionLink.Font")));
			this.chkShowActionLink.Image = ((System.Drawing.Image)(resources.GetObject("chkShowActionLink.Image")));
			this.chkShowActionLink.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkShowActionLink.ImageAlign")));
			this.chkShowActionLink.ImageIndex = ((int)(resources.GetObject("chkShowActionLink.ImageIndex")));
			this.chkShowActionLink.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkShowActionLink.ImeMode")));
			this.chkShowActionLink.Location = ((System.Drawing.Point)(resources.GetObject("chkShowActionLink.Location")));
			this.chkShowActionLink.Name = "chkShowActionLink";
			this.chkShowActionLink.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkShowActionLink.RightToLeft")));
			this.chkShowActionLink.Size = ((System.Drawing.Size)(resources.GetObject("chkShowActionLink.Size")));
			this.chkShowActionLink.TabIndex = ((int)(resources.GetObject("chkShowActionLink.TabIndex")));
			this.chkShowActionLink.Text = resources.GetString("chkShowActionLink.Text");
			this.chkShowActionLink.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkShowActionLink.TextAlign")));
			this.toolTip1.SetToolTip(this.chkShowActionLink, resources.GetString("chkShowActionLink.ToolTip"));
			this.chkShowActionLink.Visible = ((bool)(resources.GetObject("chkShowActionLink.Visible")));
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 100;
			this.toolTip1.AutoPopDelay = 10000;
			this.toolTip1.InitialDelay = 100;
			this.toolTip1.ReshowDelay = 20;
			// 
			// ActionEdit
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.chkShowActionLink);
			this.Controls.Add(this.chkUrlClosesAction);
			this.Controls.Add(this.chkUserCanClose);
			this.Controls.Add(this.txtUrl);
			this.Controls.Add(this.lblUrl);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ActionEdit";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.ActionEdit_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties
		/// <summary>
		/// These label properties pass straight through to the child controls' Text, so setting
		/// them in the designer overrides the resource text loaded by InitializeComponent.
		/// </summary>
		[Category("Appearance"), Description("Label for the box displaying the URL")]
		public string UrlLabelText 
		{
			get
			{
				return lblUrl.Text;
			}
			set
			{
				lblUrl.Text = value;
			}
		}

		[Category("Appearance"), Description("Label for the user can close checkbox")]
		public string UserCanCloseLabelText 
		{
			get
			{
				return chkUserCanClose.Text;
			}
			set
			{
				chkUserCanClose.Text = value;
			}
		}

		[Category("Appearance"), Description("Label for the url closes action checkbox")]
		public string UrlClosesActionLabelText 
		{
			get
			{
				return chkUrlClosesAction.Text;
			}
			set
			{
				chkUrlClosesAction.Text = value;
			}
		}

		[Category("Appearance"), Description("Label for the show action link checkbox")]
		public string ShowActionLinkLabel 
		{
			get
			{
				return chkShowActionLink.Text;
			}
			set
			{
				chkShowActionLink.Text = value;
			}
		}

		[Category("Data"), Description("The Action to edit")]
		public Action DataSource 
		{
			get
			{
				return _action;
			}
			set 
			{
				// The old action must be unhooked before _action is replaced, or it would keep
				// calling Action_Changed and repaint this control with the wrong object's data.
				if(_action != null)
					removeEventHandlers();
				_action = value;
				// When value is null, both calls return early, so the controls keep showing the
				// previous action's values.
				addEventHandlers();
				displayData();
			}
		}

		[Category("Configuration"), Description("The commandstack to use for Undo/Redo operations")]
		public CommandStack CommandStack 
		{
			get 
			{
				return _cmdStack;
			}
			set 
			{
				// With no stack, the set* methods execute commands directly and the edits cannot
				// be undone.
				_cmdStack = value;
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Adds event handlers for the user controls
		/// </summary>
		private void addControlEventHandlers() 
		{
			// The Url is committed on both Leave and Enter, so pressing Enter and then tabbing
			// away executes two SetActionUrlCommand instances with the same text.
			txtUrl.Leave			+= new EventHandler(this.txtUrl_Leave);
			txtUrl.KeyUp			+= new KeyEventHandler(this.txtUrl_KeyUp);
			
			chkUserCanClose.CheckedChanged			+= new EventHandler(this.chkUserCanClose_CheckedChanged);
			chkUrlClosesAction.CheckedChanged		+= new EventHandler(this.chkUrlClosesAction_CheckedChanged);
			chkShowActionLink.CheckedChanged		+= new EventHandler(this.chkShowActionLink_CheckedChanged);

		}
		/// <summary>
		/// Adds event handlers for the Action data source
		/// </summary>
		private void addEventHandlers() 
		{
			if(_action == null)
				return;
			_action.OnChange			+= _actionChanged;
		}
		/// <summary>
		/// Updates the display
		/// </summary>
		private void displayData() 
		{
			if(_action == null) 
				return;
			// Setting Checked raises CheckedChanged, which would otherwise push a command holding
			// the value just read from the model.
			_disableEvents = true;
			
			// A null Url is shown as an empty box, so leaving the box later commits "" rather than
			// null.
			if(_action.Url != null)
				txtUrl.Text =					_action.Url;
			else
				txtUrl.Text =					"";
			chkShowActionLink.Checked =			_action.ShowActionLink;
			chkUrlClosesAction.Checked =		_action.UrlClosesAction;
			chkUserCanClose.Checked =			_action.UserCanClose;

			_disableEvents = false;
		}
		/// <summary>
		/// Removes event handlers for the Action data source
		/// </summary>
		private void removeEventHandlers() 
		{
			_action.OnChange		-= _actionChanged;
		}

		private void setUrl() 
		{
			if(_action == null)
				return;
			// The command reads the text at the moment of the call. setUserCanClose,
			// setUrlClosesAction and setShowActionLink follow the same pattern with their
			// checkbox.
			SetActionUrlCommand cmd = new SetActionUrlCommand(
				_action, txtUrl.Text);
			// Routing through the stack makes the change undoable; either way the action's
			// OnChange ends up calling displayData, which rewrites the controls.
			if(_cmdStack != null)
				_cmdStack.Execute(cmd);
			else
				cmd.Execute();
		}

		private void setUserCanClose() 
		{
			if(_action == null)
				return;
			SetActionUserCanCloseCommand cmd = new SetActionUserCanCloseCommand(
				_action, chkUserCanClose.Checked);
			if(_cmdStack != null)
				_cmdStack.Execute(cmd);
			else
				cmd.Execute();
		}

		private void setUrlClosesAction() 
		{
			if(_action == null)
				return;
			SetActionUrlClosesActionCommand cmd = new SetActionUrlClosesActionCommand(
				_action, chkUrlClosesAction.Checked);
			if(_cmdStack != null)
				_cmdStack.Execute(cmd);
			else
				cmd.Execute();
		}

		private void setShowActionLink() 
		{
			if(_action == null)
				return;
			SetActionShowActionLinkCommand cmd = new SetActionShowActionLinkCommand(
				_action, chkShowActionLink.Checked);
			if(_cmdStack != null)
				_cmdStack.Execute(cmd);
			else
				cmd.Execute();
		}
		#endregion

		#region event handlers
		/// <summary>
		/// _actionChanged is still null before this runs. Any DataSource assigned earlier therefore
		/// had no working handler, so registration and display are repeated here.
		/// </summary>
		private void ActionEdit_Load(object sender, EventArgs e)
		{
			//Init delegate that are as backup when the DataSource is used
			_actionChanged		= new EventHandler(Action_Changed);
			//Allow initialisation after the containing form has been loaded
			addControlEventHandlers();
			//Register event handlers for the current data source
			if(_action != null)
			{
				addEventHandlers();
				displayData();
			}
		}
		/// <summary>
		/// The Action has been modified, update the GUI
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Action_Changed(object sender, EventArgs e)
		{
			// Skips refreshes triggered while the controls are being filled, which would otherwise
			// re-enter displayData.
			if(_disableEvents)
				return;
			displayData();
		}

		private void txtUrl_Leave(object sender, EventArgs e)
		{
			if(_disableEvents)
				return;
			setUrl();
		}

		private void txtUrl_KeyUp(object sender, KeyEventArgs e)
		{
			if(_disableEvents)
				return;
			//Update Url immediately when user press Enter
			if(e.KeyCode == Keys.Return)
			{
				// Only Enter commits; other keys leave the model untouched until the box loses
				// focus.
				setUrl();
			}
		}

		/// <summary>
		/// The checkbox handlers send one command per toggle, because changes made by displayData
		/// are filtered out by _disableEvents.
		/// </summary>
		private void chkUserCanClose_CheckedChanged(object sender, EventArgs e)
		{
			if(_disableEvents)
				return;
			setUserCanClose();
		}

		private void chkUrlClosesAction_CheckedChanged(object sender, EventArgs e)
		{
			if(_disableEvents)
				return;
			setUrlClosesAction();
		}

		private void chkShowActionLink_CheckedChanged(object sender, EventArgs e)
		{
			if(_disableEvents)
				return;
			setShowActionLink();
		}
		#endregion
	}
}
