using System.Windows.Forms;
using System;
using System.Collections;
using Zenleza.OC.OCMS.WorkflowEditor.Editors;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	/// <summary>
	/// Control used to edit purpose rules.
	/// The control consists of a text box and a button.
	/// When the button is pressed, a rule editor dialogue is shown.
	/// </summary>
	public class PurposeRuleBox : System.Windows.Forms.UserControl
	{
		// Text box with rule text inside
		private System.Windows.Forms.TextBox _ruleBox;

		// Button to trigger rule editor dialogue
		private System.Windows.Forms.Button _editButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Fields

		// Keeps track of all these purposes are available
		IEnumerable _purposes;

		#endregion

		#region Constructor, Destructor and Initialization

		public PurposeRuleBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._ruleBox = new System.Windows.Forms.TextBox();
			this._editButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _ruleBox
			// 
			this._ruleBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._ruleBox.AutoSize = false;
			this._ruleBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._ruleBox.Location = new System.Drawing.Point(0, 0);
			this._ruleBox.Name = "_ruleBox";
			this._ruleBox.Size = new System.Drawing.Size(320, 20);
			this._ruleBox.TabIndex = 0;
			this._ruleBox.Text = "";
			// 
			// _editButton
			// 
			this._editButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._editButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._editButton.Location = new System.Drawing.Point(320, 0);
			this._editButton.Name = "_editButton";
			this._editButton.Size = new System.Drawing.Size(20, 20);
			this._editButton.TabIndex = 1;
			this._editButton.Text = "...";
			this._editButton.Click += new System.EventHandler(this._editButton_Click);
			// 
			// PurposeRuleBox
			// 
			this.Controls.Add(this._editButton);
			this.Controls.Add(this._ruleBox);
			this.Name = "PurposeRuleBox";
			this.Size = new System.Drawing.Size(340, 24);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
		#region Properties
		/// <summary>
		/// The text of the purpose rule. The text displayed in the rule box.
		/// </summary>
		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("The rule text")]
		public override string Text
		{
			get { return _ruleBox.Text; }
			set { _ruleBox.Text = value; }
		}
		
		/// <summary>
		/// TextBox control containing the text of the purpose rule
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TextBox RuleTextBox { get { return _ruleBox; } }

		/// <summary>
		/// Button control which triggers the rule editor dialogue to open
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public Button EditButton { get { return _editButton; } }
		
		/// <summary>
		/// The purposes we check are in use
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public IEnumerable Purposes
		{
			get { return _purposes; }
			// Setting the same reference again has no effect. The purposes are used only when the
			// editor dialogue opens.
			set
			{
				if (value == _purposes)
					return;

				_purposes = value;
			}
		}
		#endregion


		#region Private event handling methods

		/// <summary>
		/// Called when the edit button is clicked.
		/// </summary>
		private void _editButton_Click(object sender, System.EventArgs e)
		{
			// The dialogue starts from the current text and the known purposes. Its result
			// replaces the text only when OK is pressed; cancelling keeps the previous rule text.
			using (PurposeRuleEditor dialog = new PurposeRuleEditor(this._ruleBox.Text, this._purposes))
			{
				// The dialogue is owned by the parent control, which throws if this box has no
				// parent.
				if (dialog.ShowDialog(this.Parent) == DialogResult.OK)
				{
					this._ruleBox.Text = dialog.GetRuleText();
				}
			}
		}
		#endregion
	}
}
