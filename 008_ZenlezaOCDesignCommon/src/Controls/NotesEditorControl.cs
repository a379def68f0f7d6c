/*
 * Shows notes as Markdown rendered in a web browser, with a hidden plain text editor for them.
 * Clicking the edit icon shows the split panel, holding the text box and read-only instructions,
 * over the browser. Clicking the view icon hides the panel and renders the text again. The
 * control's Text follows the container's Text, each edit raises Changed, and Notes reads the text
 * box.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zenleza.OC.OCMS.Localization;
using CommonMark;
using Zenleza.OC.Design.Common.Properties;

namespace Zenleza.OC.Design.Common.Controls
{
    public partial class NotesEditorControl : UserControl, IHasSourceForm
    {
        private readonly IHasNotes _notesContainer;
        private readonly Bitmap _editNoteImage = Resources.EditNote;
        private readonly Bitmap _editNoteTransImage = Resources.EditNoteTrans;
        private readonly Bitmap _viewNoteImage = Resources.ViewNote;
        private readonly Bitmap _viewNoteTransImage = Resources.ViewNoteTrans;
        /// <summary>
        /// A clone of the library defaults, so the soft line break setting made in the constructor
        /// affects only this control.
        /// </summary>
        private CommonMarkSettings _commonMarkSettings = CommonMarkSettings.Default.Clone();


        public NotesEditorControl()
        {
            InitializeComponent();
        }

        public NotesEditorControl(IHasNotes notesContainer, System.Windows.Forms.Form sourceForm)
        {
            if (notesContainer == null) throw new ArgumentNullException("notesContainer");
            if (sourceForm == null) throw new ArgumentNullException("sourceForm");

            SourceForm = sourceForm;
            _notesContainer = notesContainer;
            // From here on the control's Text follows the container's Text; SetText marshals the
            // update to the UI thread when the event comes from another thread.
            _notesContainer.TextChanged += (sender, args) => SetText(_notesContainer.Text);

            InitializeComponent();

            this.splitContainer.Visible = false;
            this.textDisplaywebBrowser.BackColor = Color.White;
            // Re-parenting the edit icon onto the browser draws it over the rendered notes, and
            // its transparent background then shows the browser behind it.
            this.editIconBox.Parent = this.textDisplaywebBrowser;
            this.editIconBox.Cursor = Cursors.Hand;
            this.viewIconBox.Cursor = Cursors.Hand;
            this.instructionsBox.Text = ResourceFacade.Instance.GetText(typeof(NotesEditorControl), "NotesInstructions");
            SetText(_notesContainer.Text);
            // The box is filled before its TextChanged handler is attached on the next line, so
            // loading the initial notes does not raise Changed.
            this.notesTextBox.Text = notesContainer.Notes;
            this.notesTextBox.TextChanged += (sender, args) => OnChanged(args);
            _commonMarkSettings.RenderSoftLineBreaksAsLineBreaks = true;
            UpdateWebBrowser();
        }

        [field: NonSerialized]
        public event MenuPopUpEventHandler MenuChanged;

        protected void OnMenuChanged(object sender, MenuPopUpEventArgs e)
        {
            if (MenuChanged != null)
                MenuChanged(sender, e);
        }

        public event EventHandler Changed;
        protected void OnChanged(EventArgs e)
        {
            if (Changed != null)
                Changed(this, e);
        }

        public System.Windows.Forms.Form SourceForm { get; private set; }

        private void editIconBox_MouseEnter(object sender, EventArgs e)
        {
            ((PictureBox)sender).Image = _editNoteImage;
        }

        private void editIconBox_MouseLeave(object sender, EventArgs e)
        {
            ((PictureBox)sender).Image = _editNoteTransImage;
        }

        private void viewNotesIconBox_MouseEnter(object sender, EventArgs e)
        {
            ((PictureBox)sender).Image = _viewNoteImage;
        }

        private void viewNotesIconBox_MouseLeave(object sender, EventArgs e)
        {
            ((PictureBox)sender).Image = _viewNoteTransImage;
        }

        private void editIconBox_MouseClick(object sender, MouseEventArgs e)
        {
            // The split panel was added to Controls before the browser, so it sits on top and
            // covers the rendered view while editing.
            this.splitContainer.Visible = true;
            this.notesTextBox.Focus();
        }

        private void viewNotesIconBox_Click(object sender, EventArgs e)
        {
            this.splitContainer.Visible = false;
            // Hiding the editor alone would leave stale HTML, so the browser is rendered again
            // from the edited text.
            UpdateWebBrowser();
        }

        public string Notes { get {return this.notesTextBox.Text;} }

        private delegate void SetTextCallback(string text);

        private void SetText(string text)
        {
            if (this.InvokeRequired)
            {
                var d = new SetTextCallback(SetText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                this.Text = text;
            }
        }

        private void UpdateWebBrowser()
        {
            const string htmlStart = "<html><body style=\"font-family:arial, sans-serif;\">";
            const string htmlEnd = "</body></html>";

            // With soft line breaks rendered as line breaks, "a\nb" shows as two lines instead of
            // "a b".
            var textBody = CommonMarkConverter.Convert(notesTextBox.Text, _commonMarkSettings);
            var htmlBody = htmlStart + textBody + htmlEnd;

            // The first render goes through DocumentText; once a document exists, it is cleared
            // with OpenNew and written in place.
            if (textDisplaywebBrowser.Document == null)
                textDisplaywebBrowser.DocumentText = htmlBody;
            else
            {
                textDisplaywebBrowser.Document.OpenNew(true);
                textDisplaywebBrowser.Document.Write(htmlBody);
            }
        }
    }
}
