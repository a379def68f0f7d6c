/*
 * Fills a details list with one row per descriptor and keeps the descriptor itself in the row's
 * Tag, so SelectedItem can hand it back without matching text. The OK button starts disabled, and
 * the selection handler enables it only while a row is selected. A double click on a selected row
 * sets the OK result and closes, which ends the same way as pressing OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.Plugins.Dialogs
{
  /// <summary>
  /// Lets the user pick one resource from a list of descriptors (name, text, description). OK is
  /// possible only while an item is selected; a double click picks the item at once.
  /// </summary>
  public class ResourceDescriptorPickerDialog : Form
  {
    private ListView _descriptorsList;
    private Panel _buttonsPanel;
    private Button _okButton;
    private Button _cancelButton;

    public ResourceDescriptorPickerDialog(ResourceDescriptorCollection descriptors)
    {
      InitializeComponent();

      foreach (ResourceDescriptor descriptor in descriptors)
      {
        ListViewItem item = new ListViewItem(new[] { descriptor.Name, descriptor.Text, descriptor.Description });
        // SelectedItem casts this Tag back, so every row must carry its descriptor here.
        item.Tag = descriptor;
        _descriptorsList.Items.Add(item);
      }

      // No row is selected at first; DescriptorsListSelectedIndexChanged switches it on once one
      // is.
      _okButton.Enabled = false;
    }

    public string Title
    {
      get { return Text; }
      set { Text = value; }
    }

    /// <summary>
    /// The chosen descriptor, or null when none is selected.
    /// </summary>
    public ResourceDescriptor SelectedItem
    {
      get
      {
        if (_descriptorsList.SelectedItems.Count == 0)
        {
          return null;
        }

        // MultiSelect is off, so at most one row is selected and index 0 is that row.
        return (ResourceDescriptor) _descriptorsList.SelectedItems[0].Tag;
      }
    }

    private void DescriptorsListSelectedIndexChanged(object sender, System.EventArgs e)
    {
      _okButton.Enabled = _descriptorsList.SelectedItems.Count > 0;
    }

    private void DescriptorsListDoubleClick(object sender, System.EventArgs e)
    {
      // Closes only while a row is selected, so this path never returns OK with SelectedItem null.
      if (SelectedItem != null)
      {
        DialogResult = DialogResult.OK;
        Close();
      }
    }

    private void InitializeComponent()
    {
      _descriptorsList = new ListView();
      _buttonsPanel = new Panel();
      _okButton = new Button();
      _cancelButton = new Button();
      _buttonsPanel.SuspendLayout();
      SuspendLayout();
      // 
      // _descriptorsList
      // 
      _descriptorsList.Columns.Add("Name", 150);
      _descriptorsList.Columns.Add("Text", 150);
      _descriptorsList.Columns.Add("Description", 200);
      _descriptorsList.Dock = DockStyle.Fill;
      _descriptorsList.FullRowSelect = true;
      _descriptorsList.HideSelection = false;
      _descriptorsList.MultiSelect = false;
      _descriptorsList.Name = "_descriptorsList";
      _descriptorsList.TabIndex = 0;
      _descriptorsList.View = View.Details;
      _descriptorsList.SelectedIndexChanged += DescriptorsListSelectedIndexChanged;
      _descriptorsList.DoubleClick += DescriptorsListDoubleClick;
      // 
      // _okButton
      // 
      _okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _okButton.DialogResult = DialogResult.OK;
      _okButton.Location = new Point(352, 8);
      _okButton.Name = "_okButton";
      _okButton.Size = new Size(75, 23);
      _okButton.TabIndex = 0;
      _okButton.Text = "OK";
      // 
      // _cancelButton
      // 
      _cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _cancelButton.DialogResult = DialogResult.Cancel;
      _cancelButton.Location = new Point(433, 8);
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
      _buttonsPanel.Size = new Size(520, 40);
      _buttonsPanel.TabIndex = 1;
      // 
      // ResourceDescriptorPickerDialog
      // 
      AcceptButton = _okButton;
      CancelButton = _cancelButton;
      ClientSize = new Size(520, 320);
      Controls.Add(_descriptorsList);
      Controls.Add(_buttonsPanel);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "ResourceDescriptorPickerDialog";
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      _buttonsPanel.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
