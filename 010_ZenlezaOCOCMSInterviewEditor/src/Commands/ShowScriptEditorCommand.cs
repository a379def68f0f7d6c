using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.OCMS.InterviewEditor.Editors;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.OCMS.InterviewEditor.Properties;
using Zenleza.OC.OCMS.Plugins.Commands;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    /// <summary>
    /// Shows the one script window that all open questionnaires share; each editor adds its page
    /// script editors to it as tabs. Position, size and open-on-start are kept in the editor
    /// settings.
    /// </summary>
    public sealed class ShowScriptEditorCommand : ShowWindowCommandBase
    {
        public static readonly ShowScriptEditorCommand Instance = new ShowScriptEditorCommand();

        private ShowScriptEditorCommand()
        {
        }

        /// <summary>
        /// The script window, or null while it is closed.
        /// </summary>
        public new ScriptEditorForm Window
        {
            get { return (ScriptEditorForm)base.Window; }
        }

        protected override Form CreateEditor()
        {
            ScriptEditorForm form = new ScriptEditorForm();
            form.Text = Resources.ScriptEditorWindowTitle;
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle((int)SettingsFacade.Instance.ScriptWindow.Left, (int)SettingsFacade.Instance.ScriptWindow.Top,
                                        (int)SettingsFacade.Instance.ScriptWindow.Width, (int)SettingsFacade.Instance.ScriptWindow.Height);
            return form;
        }

        /// <summary>
        /// The editors are taken out before the window closes: they belong to their questionnaire
        /// editors, which show them again, and are not disposed with the window.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel)
            {
                Window.RemoveAllControls();
            }
        }

        protected override void OnApplicationClosing(EventArgs e)
        {
            base.OnApplicationClosing(e);
            SettingsFacade.Instance.ScriptWindow.OpenOnStart = base.Window != null;
        }
    }
}
