/*
 * Shows a resizable modal form holding one multi-line text box that fills the space above an OK
 * and Cancel row. Callers set and read the text through EditorText, and the two buttons close the
 * form with their DialogResult.
 */
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Controls
{
    /// <summary>
    /// A resizable dialog for editing a long text.
    /// </summary>
    public class TextEditorForm : Form
    {
        private readonly TextBox _textBox = new TextBox();

        public TextEditorForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(480, 320);
            _textBox.Multiline = true;
            // Return and Tab are typed into the text rather than moving focus or pressing a
            // button, and with wrapping off, long lines scroll sideways.
            _textBox.AcceptsReturn = true;
            _textBox.AcceptsTab = true;
            _textBox.ScrollBars = ScrollBars.Both;
            _textBox.WordWrap = false;
            _textBox.Dock = DockStyle.Fill;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // Only Escape is mapped to a button; no accept button is set, so Enter stays inside
            // the text box.
            CancelButton = cancel;

            Controls.Add(_textBox);
            Controls.Add(buttons);
        }

        public string EditorText
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }
    }
}
