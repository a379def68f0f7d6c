/*
 * Saves a questionnaire through ResourceStore.Save, passing null as the second argument. Only a
 * null questionnaire is rejected up front. The command is not undoable, and ModifiesState reports
 * false.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Interface;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public class SaveQuestionnaireCommand : ICommand
    {
        private readonly IQuestionnaire _questionnaire;

        /// <summary>
        /// Initializes a new instance of <see cref="SaveQuestionnaireCommand"/>.
        /// </summary>
        public SaveQuestionnaireCommand(IQuestionnaire questionnaire)
        {
            if (questionnaire == null)
            {
                throw new ArgumentNullException("questionnaire");
            }
            _questionnaire = questionnaire;
        }

        public void Execute()
        {
            Nodes.ResourceStore.Save(_questionnaire, null);
        }

        public bool ModifiesState
        {
            get { return false; }
        }
    }
}
