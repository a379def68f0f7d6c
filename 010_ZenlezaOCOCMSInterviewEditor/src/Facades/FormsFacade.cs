/*
 * Opens the interview editor for a content reference. It loads the questionnaire from the resource
 * store, then runs a show-editor command and disposes the command once it has run.
 */
using System;
using System.Windows.Forms;

using Zenleza.OC.OCMS.InterviewEditor.Commands;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
	public class FormsFacade
	{
		public static readonly FormsFacade Instance = new FormsFacade();

		private FormsFacade()
		{
		}

		#region Interview Editor Form

		///<summary>Shows the interview editor for the given interview reference.</summary>
		public void ShowInterviewEditor( ContentId id )
		{
            // Any exception from the lookup or the command ends up as the same message box, and
            // its details are dropped.
            try
            {
                var interview = ResourceStore.GetQuestionnaire(id);

                using (var cmd = new ShowInterviewEditorCommand(interview))
                    cmd.Execute();
            }
            catch (Exception)
            {
                MessageBox.Show("Sorry you have an invalid interview reference. Please attach again!");
            }
		}
		#endregion
	}
}
