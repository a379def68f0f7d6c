using System;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.Plugins;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    /// <summary>
    /// Opens a questionnaire in a new editor window of the host, made by the plug-in (which asks
    /// how to open a questionnaire of an older version). The plug-in is the window's creator, so
    /// the host shows it as an editor (MDI child) rather than as a tool window.
    /// </summary>
    public sealed class ShowInterviewEditorCommand : ICommand, IDisposable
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

        public bool ModifiesState
        {
            get { return false; }
        }

        /// <summary>
        /// Nothing is shown when the user cancels the version question.
        /// </summary>
        public void Execute()
        {
            Form editor = (Form)InterviewEditorPlugin.Instance.CreateEditor(_questionnaire);
            if (editor != null)
            {
                OcmsFrameworkFacade.Instance.ShowForm(editor, InterviewEditorPlugin.Instance, true);
            }
        }

        public void Dispose()
        {
        }
    }
}
