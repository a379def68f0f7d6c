/*
 * Lets the user view and edit the name and description of a NamedEntity in a designer-built user
 * control. Assigning DataSource, directly or through UpdateUI, subscribes to the entity's OnChange
 * event and copies its values into the two boxes. Later OnChange events refresh the boxes unless
 * _disableEvents is raised. Edits flow back as commands: leaving the description box runs
 * setDescription, and a name that passes _nameBox_Validating reaches setName through Validated.
 * Each command goes through the CommandStack when one is set, and otherwise runs directly.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Zenleza.OC.Core;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.OCMS.WorkflowEditor.Editors;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.WorkflowEditor;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	/// <summary>
	/// This component provides the user with a way to view and edit the name and description 
	/// of a named entity (as expressed by the NamedEntity class)
	/// </summary>
	public class NamedEntityEditor : System.Windows.Forms.UserControl, IWorkflowItemEditor
	{
		private System.Windows.Forms.TextBox _descriptionBox;
		/// <summary>
		/// Label text as loaded from resources, kept so DataSource can put the entity kind in front
		/// of it without prefixes piling up on repeated assignments.
		/// </summary>
		private readonly string _nameLabelDefaulText;
		private System.Windows.Forms.Label _descriptionLabel;
		private Zenleza.OC.Design.Common.LegacyFramework.RegExTextBox _nameBox;
		private System.Windows.Forms.Label _nameLabel;

		private CommandStack _cmdStack;

		/// <summary>
		/// Raised while the control itself writes to the boxes or the entity, so Entity_OnChange,
		/// _descriptionBox_Leave and _nameBox_KeyUp ignore events during that time.
		/// </summary>
		private bool _disableEvents = false;
		private NamedEntity _entity;
		/// <summary>
		/// Both messages are looked up once, when the class is first used, and _nameBox_Validating
		/// shows them through errorProvider1.
		/// </summary>
		private static readonly string duplicateNameMsg = ResourceFacade.Instance.GetMessage("msg_duplicate_entity_name");
		private static readonly string invalidNameMsg = ResourceFacade.Instance.GetMessage("msg_invalid_entity_name");

		/// <summary>
		/// Required designer variable.
/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.ToolTip toolTip1;

		public NamedEntityEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Save the current nameLabel text (we use it when we display the NamedEntity)
			_nameLabelDefaulText = _nameLabel.Text;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NamedEntityEditor));
			this._nameLabel = new System.Windows.Forms.Label();
			this._descriptionLabel = new System.Windows.Forms.Label();
			this._descriptionBox = new System.Windows.Forms.TextBox();
			this._nameBox = new Zenleza.OC.Design.Common.LegacyFramework.RegExTextBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
			this.SuspendLayout();
			// 
			// _nameLabel
			// 
			this._nameLabel.AccessibleDescription = resources.GetString("_nameLabel.AccessibleDescription");
			this._nameLabel.AccessibleName = resources.GetString("_nameLabel.AccessibleName");
			this._nameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_nameLabel.Anchor")));
			this._nameLabel.AutoSize = ((bool)(resources.GetObject("_nameLabel.AutoSize")));
			this._nameLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_nameLabel.Dock")));
			this._nameLabel.Enabled = ((bool)(resources.GetObject("_nameLabel.Enabled")));
			this.errorProvider1.SetError(this._nameLabel, resources.GetString("_nameLabel.Error"));
			this._nameLabel.Font = ((System.Drawing.Font)(resources.GetObject("_nameLabel.Font")));
			this.errorProvider1.SetIconAlignment(this._nameLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_nameLabel.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this._nameLabel, ((int)(resources.GetObject("_nameLabel.IconPadding"))));
			this._nameLabel.Image = ((System.Drawing.Image)(resources.GetObject("_nameLabel.Image")));
			this._nameLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_nameLabel.ImageAlign")));
			this._nameLabel.ImageIndex = ((int)(resources.GetObject("_nameLabel.ImageIndex")));
			this._nameLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_nameLabel.ImeMode")));
			this._nameLabel.Location = ((System.Drawing.Point)(resources.GetObject("_nameLabel.Location")));
			this._nameLabel.Name = "_nameLabel";
			this._nameLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_nameLabel.RightToLeft")));
			this._nameLabel.Size = ((System.Drawing.Size)(resources.GetObject("_nameLabel.Size")));
			this._nameLabel.TabIndex = ((int)(resources.GetObject("_nameLabel.TabIndex")));
			this._nameLabel.Text = resources.GetString("_nameLabel.Text");
			this._nameLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_nameLabel.TextAlign")));
			this.toolTip1.SetToolTip(this._nameLabel, resources.GetString("_nameLabel.ToolTip"));
			this._nameLabel.Visible = ((bool)(resources.GetObject("_nameLabel.Visible")));
			// 
			// _descriptionLabel
			// 
			this._descriptionLabel.AccessibleDescription = resources.GetString("_descriptionLabel.AccessibleDescription");
			this._descriptionLabel.AccessibleName = resources.GetString("_descriptionLabel.AccessibleName");
			this._descriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_descriptionLabel.Anchor")));
			this._descriptionLabel.AutoSize = ((bool)(resources.GetObject("_descriptionLabel.AutoSize")));
			this._descriptionLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_descriptionLabel.Dock")));
			this._descriptionLabel.Enabled = ((bool)(resources.GetObject("_descriptionLabel.Enabled")));
			this.errorProvider1.SetError(this._descriptionLabel, resources.GetString("_descriptionLabel.Error"));
			this._descriptionLabel.Font = ((System.Drawing.Font)(resources.GetObject("_descriptionLabel.Font")));
			this.errorProvider1.SetIconAlignment(this._descriptionLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_descriptionLabel.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this._descriptionLabel, ((int)(resources.GetObject("_descriptionLabel.IconPadding"))));
			this._descriptionLabel.Image = ((System.Drawing.Image)(resources.GetObject("_descriptionLabel.Image")));
			this._descriptionLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_descriptionLabel.ImageAlign")));
			this._descriptionLabel.ImageIndex = ((int)(resources.GetObject("_descriptionLabel.ImageIndex")));
			this._descriptionLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_descriptionLabel.ImeMode")));
			this._descriptionLabel.Location = ((System.Drawing.Point)(resources.GetObject("_descriptionLabel.Location")));
			this._descriptionLabel.Name = "_descriptionLabel";
			this._descriptionLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_descriptionLabel.RightToLeft")));
			this._descriptionLabel.Size = ((System.Drawing.Size)(resources.GetObject("_descriptionLabel.Size")));
			this._descriptionLabel.TabIndex = ((int)(resources.GetObject("_descriptionLabel.TabIndex")));
			this._descriptionLabel.Text = resources.GetString("_descriptionLabel.Text");
			this._descriptionLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_descriptionLabel.TextAlign")));
			this.toolTip1.SetToolTip(this._descriptionLabel, resources.GetString("_descriptionLabel.ToolTip"));
			this._descriptionLabel.Visible = ((bool)(resources.GetObject("_descriptionLabel.Visible")));
			// 
			// _descriptionBox
			// 
			this._descriptionBox.AccessibleDescription = resources.GetString("_descriptionBox.AccessibleDescription");
			this._descriptionBox.AccessibleName = resources.GetString("_descriptionBox.AccessibleName");
			this._descriptionBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_descriptionBox.Anchor")));
			this._descriptionBox.AutoSize = ((bool)(resources.GetObject("_descriptionBox.AutoSize")));
			this._descriptionBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_descriptionBox.BackgroundImage")));
			this._descriptionBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_descriptionBox.Dock")));
			this._descriptionBox.Enabled = ((bool)(resources.GetObject("_descriptionBox.Enabled")));
			this.errorProvider1.SetError(this._descriptionBox, resources.GetString("_descriptionBox.Error"));
			this._descriptionBox.Font = ((System.Drawing.Font)(resources.GetObject("_descriptionBox.Font")));
			this.errorProvider1.SetIconAlignment(this._descriptionBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_descriptionBox.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this._descriptionBox, ((int)(resources.GetObject("_descriptionBox.IconPadding"))));
			this._descriptionBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_descriptionBox.ImeMode")));
			this._descriptionBox.Location = ((System.Drawing.Point)(resources.GetObject("_descriptionBox.Location")));
			this._descriptionBox.MaxLength = ((int)(resources.GetObject("_descriptionBox.MaxLength")));
			this._descriptionBox.Multiline = ((bool)(resources.GetObject("_descriptionBox.Multiline")));
			this._descriptionBox.Name = "_descriptionBox";
			this._descriptionBox.PasswordChar = ((char)(resources.GetObject("_descriptionBox.PasswordChar")));
			this._descriptionBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_descriptionBox.RightToLeft")));
			this._descriptionBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("_descriptionBox.ScrollBars")));
			this._descriptionBox.Size = ((System.Drawing.Size)(resources.GetObject("_descriptionBox.Size")));
			this._descriptionBox.TabIndex = ((int)(resources.GetObject("_descriptionBox.TabIndex")));
			this._descriptionBox.Text = resources.GetString("_descriptionBox.Text");
			this._descriptionBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("_descriptionBox.TextAlign")));
			this.toolTip1.SetToolTip(this._descriptionBox, resources.GetString("_descriptionBox.ToolTip"));
			this._descriptionBox.Visible = ((bool)(resources.GetObject("_descriptionBox.Visible")));
			this._descriptionBox.WordWrap = ((bool)(resources.GetObject("_descriptionBox.WordWrap")));
			this._descriptionBox.Leave += new System.EventHandler(this._descriptionBox_Leave);
			// 
			// _nameBox
			// 
			this._nameBox.AccessibleDescription = resources.GetString("_nameBox.AccessibleDescription");
			this._nameBox.AccessibleName = resources.GetString("_nameBox.AccessibleName");
			this._nameBox.AlertText = null;
			this._nameBox.AllowInvalidText = true;
			this._nameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_nameBox.Anchor")));
			this._nameBox.AutoSize = ((bool)(resources.GetObject("_nameBox.AutoSize")));
			this._nameBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_nameBox.BackgroundImage")));
			this._nameBox.DisplayAlert = false;
			this._nameBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_nameBox.Dock")));
			this._nameBox.Enabled = ((bool)(resources.GetObject("_nameBox.Enabled")));
			this.errorProvider1.SetError(this._nameBox, resources.GetString("_nameBox.Error"));
			this._nameBox.Font = ((System.Drawing.Font)(resources.GetObject("_nameBox.Font")));
			this.errorProvider1.SetIconAlignment(this._nameBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_nameBox.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this._nameBox, ((int)(resources.GetObject("_nameBox.IconPadding"))));
			this._nameBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_nameBox.ImeMode")));
			this._nameBox.Location = ((System.Drawing.Point)(resources.GetObject("_nameBox.Location")));
			this._nameBox.MaxLength = ((int)(resources.GetObject("_nameBox.MaxLength")));
			this._nameBox.Multiline = ((bool)(resources.GetObject("_nameBox.Multiline")));
			this._nameBox.Name = "_nameBox";
			this._nameBox.PasswordChar = ((char)(resources.GetObject("_nameBox.PasswordChar")));
			this._nameBox.RegularExpression = null;
			this._nameBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_nameBox.RightToLeft")));
			this._nameBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("_nameBox.ScrollBars")));
			this._nameBox.Size = ((System.Drawing.Size)(resources.GetObject("_nameBox.Size")));
			this._nameBox.TabIndex = ((int)(resources.GetObject("_nameBox.TabIndex")));
			this._nameBox.Text = resources.GetString("_nameBox.Text");
			this._nameBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("_nameBox.TextAlign")));
			this.toolTip1.SetToolTip(this._nameBox, resources.GetString("_nameBox.ToolTip"));
			this._nameBox.Visible = ((bool)(resources.GetObject("_nameBox.Visible")));
			this._nameBox.WordWrap = ((bool)(resources.GetObject("_nameBox.WordWrap")));
			this._nameBox.Validating += new System.ComponentModel.CancelEventHandler(this._nameBox_Validating);
			this._nameBox.Validated += new System.EventHandler(this._nameBox_Validated);
			this._nameBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this._nameBox_KeyUp);
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 100;
			this.toolTip1.AutoPopDelay = 10000;
			this.toolTip1.InitialDelay = 100;
			this.toolTip1.ReshowDelay = 20;
			this.toolTip1.ShowAlways = true;
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			this.errorProvider1.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProvider1.Icon")));
			// 
			// NamedEntityEditor
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this._nameBox);
			this.Controls.Add(this._descriptionBox);
			this.Controls.Add(this._descriptionLabel);
			this.Controls.Add(this._nameLabel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.errorProvider1.SetError(this, resources.GetString("$this.Error"));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.errorProvider1.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "NamedEntityEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.NamedEntityEditor_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region IWorkflowItemEditor Members
		public void UpdateUI(object businessObject)
		{
			// Any business object that is not a NamedEntity makes this cast throw
			// InvalidCastException.
			this.DataSource = (NamedEntity)businessObject;
		}

		#endregion

		#region private methods

		void addEventHandlers()
		{
			_entity.OnChange += new EventHandler(Entity_OnChange);
		}

		void removeEventHandlers()
		{
			if (_entity != null)
			{
				// A fresh delegate still unsubscribes the handler, because delegates compare equal
				// when they wrap the same method on the same instance.
				_entity.OnChange -= new EventHandler(Entity_OnChange);
			}
		}

		/// <summary>
		/// Copies the current data of the entity into the textboxes of the component
		/// </summary>
		void displayData()
		{
			// Filling the boxes under the flag keeps handlers that check it from treating this
			// refresh as a user edit.
			_disableEvents = true;
			_nameBox.Text = _entity.Name;
			_descriptionBox.Text = _entity.Description;

			_disableEvents = false;
		}

		/// <summary>
		/// Method for setting the description of the NamedEntity
		/// </summary>
		void setDescription()
		{
			// Skipping unchanged text means no command is created each time focus leaves the box
			// without an edit.
			if (_descriptionBox.Text == _entity.Description)
				return;

			// The flag is held while the command runs, so an OnChange raised by it does not
			// redisplay the boxes; finally lowers the flag even when the command throws.
			_disableEvents = true;
			try
			{
				ChangeItemDescriptionCommand command = new ChangeItemDescriptionCommand(_entity, _descriptionBox.Text, null);

				if (_cmdStack != null)
					_cmdStack.Execute(command);
				else
					command.Execute();
			}
			finally
			{
				_disableEvents = false;
			}
		}

		/// <summary>
		/// Method for setting the name of the NamedEntity
		/// </summary>
		void setName()
		{
			// Only a name that differs from the entity's, compared exactly and with case, produces
			// a command.
			if (_nameBox.Text == _entity.Name)
				return;

			ChangeItemNameCommand command = new ChangeItemNameCommand(_entity, _nameBox.Text);

			if (_cmdStack != null)
				_cmdStack.Execute(command);
			else
				command.Execute();
		}
		#endregion

		/// <summary>
		/// Initializes the validation expression of the name box
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void NamedEntityEditor_Load(object sender, System.EventArgs e)
		{
			// The valid-name pattern comes from the project repository and is applied when the
			// control loads, replacing the null set in InitializeComponent.
			_nameBox.RegularExpression = ProjectRepository.Instance.GetNamedEntityValidNameExpression(); 
		}

		/// <summary>
		/// Validates the name typed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _nameBox_Validating(object sender, CancelEventArgs e)
		{
			Zenleza.OC.Design.Common.LegacyFramework.RegExTextBox box = sender as Zenleza.OC.Design.Common.LegacyFramework.RegExTextBox;
			if (box != null)
			{
				// The duplicate check applies only when the entity is a ProjectRole whose Owner is
				// a Project; other entities go straight to the pattern check. Names are compared
				// lower-cased, so renaming a role to Editor clashes with an existing role named
				// editor, while the role itself is skipped by reference.
				ProjectRole role = this._entity as ProjectRole;
				Project owner = role != null ? (Project)role.Owner : null;
				if (owner != null)
				{
					foreach (ProjectRole r in owner.Roles)
					{
						if (r != role && r.Name.ToLower() == box.Text.ToLower())
						{
							e.Cancel = true;
							errorProvider1.SetError(box, duplicateNameMsg);
							box.SelectAll();
							return;
						}
					}
				}
				// Cancelling keeps focus in the box and stops Validated from firing, so setName
				// never sees a rejected name; the text is selected for retyping.
				e.Cancel = !box.IsValid;
				if (e.Cancel)
				{
					errorProvider1.SetError(box, invalidNameMsg);
					box.SelectAll();
					return;
				}
				// An empty string clears any error icon left by an earlier failed attempt.
				errorProvider1.SetError(box, "");
			}
		}

		/// <summary>
		/// Adds the changes to the command stack
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _nameBox_Validated(object sender, System.EventArgs e)
		{
			// Runs only when Validating did not cancel, so the name here has passed the duplicate
			// and pattern checks.
			setName();
		}

		/// <summary>
		/// Gets or sets the text of the nameLabel
		/// </summary>
		[Category("Appearance"), Description("Label for the box displaying the Name of the named entity")]
		public string NameLabel
		{
			get
			{
				return _nameLabel.Text;
			}
			set
			{
				_nameLabel.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the text of the descriptionLabel
		/// </summary>
		[Category("Appearance"), Description("Label for the box displaying the Description of the named entity")]
		public string DescriptionLabel
		{
			get
			{
				return _descriptionLabel.Text;
			}
			set
			{
				_descriptionLabel.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the CommandStack for handling undo/redo
		/// </summary>
		[Category("Configuration"), Browsable(false), Description("The commandstack to use for Undo/Redo operations")]
		public CommandStack CommandStack
		{
			get
			{
				return _cmdStack;
			}
			set
			{
				_cmdStack = value;
			}
		}

		/// <summary>
		/// NamedEntity that is displayed/edited by the component
		/// </summary>
		[Category("Data"), Browsable(false), Description("The NamedEntity to edit")]
		public NamedEntity DataSource
		{
			get
			{
				return _entity;
			}
			set
			{
				// Unsubscribing from the previous entity keeps its later changes from redrawing
				// this editor.
				if (_entity != null)
					removeEventHandlers();

				_entity = value;

				addEventHandlers();
				displayData();


                // Project and ProjectRole get a localized prefix in front of the saved default
                // label; for any other type the label keeps whatever text it already had.
                if (_entity is Project)
                {
                    _nameLabel.Text = ResourceFacade.Instance.GetString("name_project") + " " + _nameLabelDefaulText;
                }
                else if (_entity is ProjectRole)
                {
                    _nameLabel.Text = ResourceFacade.Instance.GetString("name_project_role") + " " + _nameLabelDefaulText;
                }
			}
		}

		/// <summary>
		/// Eventhandler for updating the name/description when the business object is refreshed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Entity_OnChange(object sender, EventArgs e)
		{
			// Refreshes the boxes when the entity changes from elsewhere, but not while this
			// control has the flag raised.
			if (!_disableEvents)
			{
				displayData();
			}
		}

		/// <summary>
		/// Changes the description of the entity when focus is lost
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _descriptionBox_Leave(object sender, System.EventArgs e)
		{
			if (!_disableEvents)
			{
				setDescription();
			}
		}

		/// <summary>
		/// Handles 'Enter' key pressed event of the name box. Moves to the next
		/// control
		/// </summary>
		private void _nameBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (!_disableEvents)
			{
				if (e.KeyCode == Keys.Return)
				{
					// Moving focus forward through tab stops, wrapping at the end, takes focus off
					// the name box. WinForms then raises Validating and, if that passes,
					// Validated, which calls setName.
					this.SelectNextControl(this._nameBox, true, true, true, true);
				}
			}
		}
	}
}
