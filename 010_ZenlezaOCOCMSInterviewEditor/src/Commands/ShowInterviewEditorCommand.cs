using System;
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    /// <summary>
    /// Opens a questionnaire in a new editor window of the host, made by the plug-in (which asks
    /// how to open a questionnaire of an older version).
    /// </summary>
    public sealed class ShowInterviewEditorCommand : ShowWindowCommandBase
    {
        private readonly IQuestionnaire _questionnaire;

        public ShowInterviewEditorCommand(IQuestionnaire questionnaire)
        {
            if (questionnaire == null)
            {
                throw new ArgumentNullException("questionnaire");
            }
            _questionnaire = questionnaire;
        }

        /// <summary>
        /// Null when the user cancels the version question; nothing is shown then.
        /// </summary>
        protected override Form CreateEditor()
        {
            return (Form)InterviewEditorPlugin.Instance.CreateEditor(_questionnaire);
        }
    }
}
