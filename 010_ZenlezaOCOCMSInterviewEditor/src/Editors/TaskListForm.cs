using System.Collections;
using System.Windows.Forms;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.OCMS.InterviewEditor.Properties;

namespace Zenleza.OC.OCMS.InterviewEditor.Editors
{
    /// <summary>
    /// The task list window: one line per message of the questionnaire being edited.
    /// </summary>
    public class TaskListForm : Form, ITasksHolder
    {
        private readonly ListBox _tasks;

        public TaskListForm()
        {
            _tasks = new ListBox();
            _tasks.Dock = DockStyle.Fill;
            _tasks.IntegralHeight = false;
            _tasks.Name = "_tasks";
            Controls.Add(_tasks);
            Name = "TaskListForm";
            Text = Resources.TaskListWindowTitle;
            ShowIcon = false;
        }

        /// <summary>
        /// The listed messages; each is shown as its text.
        /// </summary>
        public IList Tasks
        {
            get { return _tasks.Items; }
        }
    }
}
