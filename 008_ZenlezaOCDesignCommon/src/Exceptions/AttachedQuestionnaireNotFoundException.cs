/*
 * Friendly exception for a questionnaire attached to an activity that cannot be found. The
 * localized title is filled with the questionnaire name, and the description with the
 * questionnaire and activity names. Both names stay readable through properties.
 */
using System;

namespace Zenleza.OC.Design.Common.Exceptions
{
    public class AttachedQuestionnaireNotFoundException : OcmsFriendlyException
    {        
        private readonly string _activityName;
        private readonly string _questionnaireName;

        public AttachedQuestionnaireNotFoundException(string questionnaireName, string activityName)            
            : base(String.Format(Properties.Resources.AttachedQuestionnaireNotFoundExceptionTitle, questionnaireName), 
            String.Format(Properties.Resources.AttachedQuestionnaireNotFoundExceptionDescription, questionnaireName,activityName))
        {
            _questionnaireName = questionnaireName;
            _activityName = activityName;            
        }

        public string QuestionnaireName
        {
            get { return _questionnaireName; }
        }

        public string ActivityName
        {
            get { return _activityName; }
        }
    }
}
