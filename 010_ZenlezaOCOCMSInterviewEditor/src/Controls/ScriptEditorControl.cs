using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;

namespace Zenleza.OC.OCMS.InterviewEditor.Controls
{
    /// <summary>
    /// Edits the script of one page; the text is written back to the page (as an undoable
    /// command of the questionnaire's editor) when the script window flushes it, and when the
    /// page flushes its cache before it is saved or copied.
    /// </summary>
    public class ScriptEditorControl : UserControl, IHasSourceForm
    {
        private readonly IPage _page;
        private readonly Form _sourceForm;
        private readonly TextBox _scriptText;
        private bool _hasChanges;

        public ScriptEditorControl(IPage page, Form sourceForm)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            _page = page;
            _sourceForm = sourceForm;

            _scriptText = new TextBox();
            _scriptText.AcceptsReturn = true;
            _scriptText.AcceptsTab = true;
            _scriptText.Dock = DockStyle.Fill;
            _scriptText.Font = new Font(FontFamily.GenericMonospace, 10F);
            _scriptText.Multiline = true;
            _scriptText.Name = "_scriptText";
            _scriptText.ScrollBars = ScrollBars.Both;
            _scriptText.WordWrap = false;
            _scriptText.Text = _page.Script ?? string.Empty;
            _scriptText.TextChanged += ScriptTextChanged;
            Controls.Add(_scriptText);
            Name = "ScriptEditorControl";

            _page.TextChanged += PageTextChanged;
            _page.FlushCache += PageFlushCache;
            PageTextChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// True while the text differs from what was last written to the page.
        /// </summary>
        public bool HasChanges
        {
            get { return _hasChanges; }
        }

        public Form SourceForm
        {
            get { return _sourceForm; }
        }

        /// <summary>
        /// Writes the text to the page's Script, through the editor's command stack when the
        /// questionnaire offers one.
        /// </summary>
        public void FlushScript()
        {
            IServiceProvider services = _page.FindRoot() as IServiceProvider;
            ICommandStackService commandStack = services != null ? (ICommandStackService)services.GetService(typeof(ICommandStackService)) : null;
            if (commandStack != null)
            {
                commandStack.CommandStack.Execute(new SetValueCommand(_page, _scriptText.Text, "Script"));
            }
            else
            {
                _page.Script = _scriptText.Text;
            }
            _hasChanges = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _page.TextChanged -= PageTextChanged;
                _page.FlushCache -= PageFlushCache;
            }
            base.Dispose(disposing);
        }

        private void ScriptTextChanged(object sender, EventArgs e)
        {
            _hasChanges = true;
        }

        /// <summary>
        /// A background save flushes the page on its worker thread; the text is written on the
        /// window's thread.
        /// </summary>
        private void PageFlushCache(object sender, EventArgs e)
        {
            if (!_hasChanges)
            {
                return;
            }
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(FlushScript));
            }
            else
            {
                FlushScript();
            }
        }

        private void PageTextChanged(object sender, EventArgs e)
        {
            Text = _page.Text;
        }
    }
}
