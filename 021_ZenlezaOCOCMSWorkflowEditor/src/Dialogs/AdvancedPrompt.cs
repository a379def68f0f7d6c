/*
 * A fixed dialog showing a title and a message; after it closes, the caller reads NeverShowAgain.
 */
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.WorkflowEditor.Dialogs
{
	/// <summary>
	/// A message box with a "Do not show this message again" check box.
	/// </summary>
	public class AdvancedPrompt : Form
	{
		private Label _messageLabel;
		private CheckBox _neverShowAgainCheck;
		private Button _okButton;

		public AdvancedPrompt(string title, string message)
		{
			InitializeComponent();
			Text = title;
			_messageLabel.Text = message;
		}

		/// <summary>
		/// True when the user ticked the check box.
		/// </summary>
		public bool NeverShowAgain
		{
			get { return _neverShowAgainCheck.Checked; }
		}

		private void InitializeComponent()
		{
			this._messageLabel = new System.Windows.Forms.Label();
			this._neverShowAgainCheck = new System.Windows.Forms.CheckBox();
			this._okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _messageLabel
			// 
			this._messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this._messageLabel.Location = new System.Drawing.Point(12, 12);
			this._messageLabel.Name = "_messageLabel";
			this._messageLabel.Size = new System.Drawing.Size(336, 88);
			// 
			// _neverShowAgainCheck
			// 
			this._neverShowAgainCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._neverShowAgainCheck.Location = new System.Drawing.Point(12, 110);
			this._neverShowAgainCheck.Name = "_neverShowAgainCheck";
			this._neverShowAgainCheck.Size = new System.Drawing.Size(250, 20);
			this._neverShowAgainCheck.TabIndex = 1;
			this._neverShowAgainCheck.Text = "Do not show this message again";
			// 
			// _okButton
			// 
			this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._okButton.Location = new System.Drawing.Point(273, 108);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(75, 23);
			this._okButton.TabIndex = 0;
			this._okButton.Text = "OK";
			// 
			// AdvancedPrompt
			// 
			this.AcceptButton = this._okButton;
			this.CancelButton = this._okButton;
			this.ClientSize = new System.Drawing.Size(360, 140);
			this.Controls.Add(this._messageLabel);
			this.Controls.Add(this._neverShowAgainCheck);
			this.Controls.Add(this._okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdvancedPrompt";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
