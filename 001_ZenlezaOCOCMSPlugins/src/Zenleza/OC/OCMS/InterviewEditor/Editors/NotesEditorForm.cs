/*
 * A placeholder form for notes editors that takes a localized title and a fixed width once the
 * designer setup has run.
 */
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.Editors
{
    public class NotesEditorForm : MultipleWindowPlaceHolderForm
    {
        private System.ComponentModel.IContainer components;

        public NotesEditorForm()
        {
            InitializeComponent();
            Text = ResourceFacade.Instance.GetText("DialogTexts", "NotesEditorTitle");
            // This runs after InitializeComponent, so the 730 width replaces the designer's 400
            // client width while the 550 client height stays.
            Width = 730;
        }

        /// <summary>
        /// Because this override is sealed, no subclass can change what the constructor's Text
        /// assignment runs.
        /// </summary>
        public sealed override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        #region Visual Studio Generated Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose, with disposing true, releases components; the base dispose
            // runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify 
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NotesEditorForm));
            this.SuspendLayout();
            // 
            // NotesEditorForm
            // 
            this.ClientSize = new System.Drawing.Size(400, 550);
            this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            this.Name = "NotesEditorForm";
            this.ShowIcon = true;
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
