/*
 * A modal dialog records which of four answers was chosen in three flags and sets DialogResult,
 * which closes the window. The caller sets the message with SetStringLabel before showing it and
 * reads Overwrite, OverWriteAll and Cancel afterwards. Every button goes through SetAnswer, so the
 * flags and DialogResult never disagree.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.ProjectBuilder
{
    /// <summary>
    /// Asks whether an item that already exists on the server is to be overwritten. Yes
    /// overwrites this item, Yes to all every item of the save, No skips this item and Cancel
    /// stops the save. Closing the window counts as Cancel.
    /// </summary>
    public class OverwriteFileDialog : Form
    {
        private readonly Label _lblMessage = new Label();
        private readonly Button _btnYes = new Button();
        private readonly Button _btnYesToAll = new Button();
        private readonly Button _btnNo = new Button();
        private readonly Button _btnCancel = new Button();
        private bool _overwrite;
        private bool? _overWriteAll;
        /// <summary>
        /// Starts true so that closing the window without pressing a button leaves Cancel set and
        /// Overwrite false.
        /// </summary>
        private bool _cancel = true;

        public OverwriteFileDialog()
        {
            InitializeComponent();
        }

        public bool Overwrite
        {
            get { return _overwrite; }
        }

        /// <summary>
        /// True after Yes to all; null when the answer holds for this item only.
        /// </summary>
        public bool? OverWriteAll
        {
            get { return _overWriteAll; }
        }

        public bool Cancel
        {
            get { return _cancel; }
        }

        /// <summary>
        /// Call this before showing the dialog. The \n in the format puts the question on a second
        /// line of the label.
        /// </summary>
        public void SetStringLabel(string typeName, string name, string serverName)
        {
            _lblMessage.Text = string.Format("The {0} '{1}' already exists on the server '{2}'.\nDo you want to overwrite it?",
                                             typeName, name, serverName);
        }

        private void SetAnswer(bool overwrite, bool? overWriteAll, bool cancel)
        {
            _overwrite = overwrite;
            _overWriteAll = overWriteAll;
            _cancel = cancel;
            // Assigning DialogResult on a modal form closes it. Yes, Yes to all and No all return
            // OK, so callers must read Overwrite and OverWriteAll to tell the answers apart.
            DialogResult = cancel ? DialogResult.Cancel : DialogResult.OK;
        }

        private void BtnYesClick(object sender, EventArgs e)
        {
            SetAnswer(true, null, false);
        }

        private void BtnYesToAllClick(object sender, EventArgs e)
        {
            SetAnswer(true, true, false);
        }

        private void BtnNoClick(object sender, EventArgs e)
        {
            SetAnswer(false, null, false);
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            SetAnswer(false, null, true);
        }

        /// <summary>
        /// AcceptButton makes Enter act as Yes and CancelButton makes Escape act as Cancel. The
        /// buttons keep their default size and are placed 79 pixels apart.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            _lblMessage.Location = new Point(12, 12);
            _lblMessage.Size = new Size(376, 48);
            _lblMessage.Name = "_lblMessage";
            _btnYes.Text = "&Yes";
            _btnYes.Name = "_btnYes";
            _btnYes.Location = new Point(73, 72);
            _btnYes.Click += BtnYesClick;
            _btnYesToAll.Text = "Yes to &all";
            _btnYesToAll.Name = "_btnYesToAll";
            _btnYesToAll.Location = new Point(152, 72);
            _btnYesToAll.Click += BtnYesToAllClick;
            _btnNo.Text = "&No";
            _btnNo.Name = "_btnNo";
            _btnNo.Location = new Point(231, 72);
            _btnNo.Click += BtnNoClick;
            _btnCancel.Text = "Cancel";
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Location = new Point(310, 72);
            _btnCancel.Click += BtnCancelClick;
            AcceptButton = _btnYes;
            CancelButton = _btnCancel;
            ClientSize = new Size(400, 108);
            Controls.Add(_lblMessage);
            Controls.Add(_btnYes);
            Controls.Add(_btnYesToAll);
            Controls.Add(_btnNo);
            Controls.Add(_btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "OverwriteFileDialog";
            Text = "Overwrite";
            ResumeLayout(false);
        }
    }
}
