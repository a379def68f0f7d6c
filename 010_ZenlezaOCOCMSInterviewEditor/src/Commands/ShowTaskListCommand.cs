using System;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.OCMS.InterviewEditor.Editors;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.OCMS.Plugins.Commands;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    /// <summary>
    /// Shows the task list window, which lists the messages of the questionnaire whose editor has
    /// the focus. Position, size and open-on-start are kept in the editor settings.
    /// </summary>
    public sealed class ShowTaskListCommand : ShowWindowCommandBase
    {
        public static readonly ShowTaskListCommand Instance = new ShowTaskListCommand();

        private ShowTaskListCommand()
        {
        }

        /// <summary>
        /// The task list of the open window, or null while it is closed.
        /// </summary>
        public ITasksHolder TaskList
        {
            get { return base.Window as ITasksHolder; }
        }

        protected override Form CreateEditor()
        {
            TaskListForm form = new TaskListForm();
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle((int)SettingsFacade.Instance.TaskListWindow.Left, (int)SettingsFacade.Instance.TaskListWindow.Top,
                                        (int)SettingsFacade.Instance.TaskListWindow.Width, (int)SettingsFacade.Instance.TaskListWindow.Height);
            return form;
        }

        protected override void OnApplicationClosing(EventArgs e)
        {
            base.OnApplicationClosing(e);
            SettingsFacade.Instance.TaskListWindow.OpenOnStart = base.Window != null;
        }
    }
}
