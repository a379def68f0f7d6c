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
    /// Shows the one layout window that all open questionnaires share; each editor adds its page
    /// layout editors to it as tabs. Position, size and open-on-start are kept in the editor
    /// settings.
    /// </summary>
    public sealed class ShowLayoutEditorCommand : ShowWindowCommandBase
    {
        public static readonly ShowLayoutEditorCommand Instance = new ShowLayoutEditorCommand();

        private ShowLayoutEditorCommand()
        {
        }

        /// <summary>
        /// The layout window, or null while it is closed.
        /// </summary>
        public new LayoutEditorForm Window
        {
            get { return (LayoutEditorForm)base.Window; }
        }

        protected override Form CreateEditor()
        {
            LayoutEditorForm form = new LayoutEditorForm();
            form.Text = Resources.LayoutEditorWindowTitle;
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle((int)SettingsFacade.Instance.LayoutWindow.Left, (int)SettingsFacade.Instance.LayoutWindow.Top,
                                        (int)SettingsFacade.Instance.LayoutWindow.Width, (int)SettingsFacade.Instance.LayoutWindow.Height);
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
            SettingsFacade.Instance.LayoutWindow.OpenOnStart = base.Window != null;
        }
    }
}
