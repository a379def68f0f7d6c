/*
 * Shows a report dialog with the caller's message in a label above a two-column list of every
 * message in the StatusInfo, each row tagged with its kind. The list fills the space between the
 * label and the OK/Cancel panel, and the caller reads DialogResult to learn which button closed
 * it.
 */
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.Plugins.Dialogs
{
  /// <summary>
  /// Shows a message over the errors, warnings and information messages of a StatusInfo. OK and
  /// Cancel close it with that result; what each means is told by the message.
  /// </summary>
  public class StatusInfoDialog : Form
  {
    private Label _messageLabel;
    private ListView _messagesList;
    private Panel _buttonsPanel;
    private Button _okButton;
    private Button _cancelButton;

    public StatusInfoDialog(StatusInfo status, string message, string title)
    {
      InitializeComponent();
      Text = title;
      _messageLabel.Text = message;

      // Errors are added first, then warnings, then information, so the rows are grouped by kind
      // in that order.
      AddMessages(status.ErrorMessages, "Error");
      AddMessages(status.WarningMessages, "Warning");
      AddMessages(status.InformationMessages, "Information");
    }

    private void AddMessages(System.Collections.Specialized.StringCollection messages, string kind)
    {
      foreach (string text in messages)
      {
        _messagesList.Items.Add(new ListViewItem(new[] { kind, text }));
      }
    }

    private void InitializeComponent()
    {
      _messageLabel = new Label();
      _messagesList = new ListView();
      _buttonsPanel = new Panel();
      _okButton = new Button();
      _cancelButton = new Button();
      _buttonsPanel.SuspendLayout();
      SuspendLayout();
      // 
      // _messageLabel
      // 
      _messageLabel.Dock = DockStyle.Top;
      _messageLabel.Name = "_messageLabel";
      _messageLabel.Padding = new Padding(8);
      _messageLabel.Size = new Size(480, 72);
      _messageLabel.TabIndex = 0;
      // 
      // _messagesList
      // 
      _messagesList.Columns.Add("Kind", 90);
      _messagesList.Columns.Add("Message", 370);
      _messagesList.Dock = DockStyle.Fill;
      _messagesList.FullRowSelect = true;
      _messagesList.Name = "_messagesList";
      _messagesList.TabIndex = 1;
      _messagesList.View = View.Details;
      // 
      // _okButton
      // 
      _okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _okButton.DialogResult = DialogResult.OK;
      _okButton.Location = new Point(312, 8);
      _okButton.Name = "_okButton";
      _okButton.Size = new Size(75, 23);
      _okButton.TabIndex = 0;
      _okButton.Text = "OK";
      // 
      // _cancelButton
      // 
      _cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _cancelButton.DialogResult = DialogResult.Cancel;
      _cancelButton.Location = new Point(393, 8);
      _cancelButton.Name = "_cancelButton";
      _cancelButton.Size = new Size(75, 23);
      _cancelButton.TabIndex = 1;
      _cancelButton.Text = "Cancel";
      // 
      // _buttonsPanel
      // 
      _buttonsPanel.Controls.Add(_okButton);
      _buttonsPanel.Controls.Add(_cancelButton);
      _buttonsPanel.Dock = DockStyle.Bottom;
      _buttonsPanel.Name = "_buttonsPanel";
      _buttonsPanel.Size = new Size(480, 40);
      _buttonsPanel.TabIndex = 2;
      // 
      // StatusInfoDialog
      // 
      AcceptButton = _okButton;
      CancelButton = _cancelButton;
      ClientSize = new Size(480, 300);
      Controls.Add(_messagesList);
      Controls.Add(_messageLabel);
      Controls.Add(_buttonsPanel);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "StatusInfoDialog";
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      _buttonsPanel.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
