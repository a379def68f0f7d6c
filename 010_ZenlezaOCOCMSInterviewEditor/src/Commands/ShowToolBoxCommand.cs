using System;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.OCMS.InterviewEditor.Editors;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.OCMS.Plugins.Commands;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    /// <summary>
    /// Shows the toolbox window, from which layout elements are drawn onto the graphical layout
    /// editor. Position, size and open-on-start are kept in the editor settings.
    /// </summary>
    public sealed class ShowToolBoxCommand : ShowWindowCommandBase
    {
        public static readonly ShowToolBoxCommand Instance = new ShowToolBoxCommand();

        private ShowToolBoxCommand()
        {
        }

        protected override Form CreateEditor()
        {
            ToolBoxForm form = new ToolBoxForm();
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle((int)SettingsFacade.Instance.ToolBoxWindow.Left, (int)SettingsFacade.Instance.ToolBoxWindow.Top,
                                        (int)SettingsFacade.Instance.ToolBoxWindow.Width, (int)SettingsFacade.Instance.ToolBoxWindow.Height);
            return form;
        }

        protected override void OnApplicationClosing(EventArgs e)
        {
            base.OnApplicationClosing(e);
            SettingsFacade.Instance.ToolBoxWindow.OpenOnStart = base.Window != null;
        }
    }
}
