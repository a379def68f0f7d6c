namespace Zenleza.OC.Design.Common.Exceptions
{
    using System;

    using Properties;

    /// <summary>
    ///     Occurs when a fetching attempt was made on a particular questionnaire that could not be read from the backend.
    /// </summary>
    public class QuestionnaireNotFoundException : OnlineConsultantCommunicationException
    {
        private readonly string _questionnaireName;
        private readonly string _version;

        /// <summary>
        /// Only the questionnaire name is formatted into the description; the version is kept for
        /// callers but does not appear in the message.
        /// </summary>
        public QuestionnaireNotFoundException(string questionnaireName, string version, Exception innerException)
            : base(Resources.QuestionnaireNotFoundTitle, string.Format(Resources.QuestionnaireNotFoundDescription, questionnaireName), innerException)
        {
            _questionnaireName = questionnaireName;
            _version = version;
        }

        /// <summary>
        /// Same message as above, but with no inner exception attached.
        /// </summary>
        public QuestionnaireNotFoundException(string questionnaireName, string version)
            : base(Resources.QuestionnaireNotFoundTitle, string.Format(Resources.QuestionnaireNotFoundDescription, questionnaireName))
        {
            _questionnaireName = questionnaireName;
            _version = version;
        }

        /// <summary>
        /// Version is null for exceptions made through this constructor.
        /// </summary>
        public QuestionnaireNotFoundException(string name) : this (name, null)
        {
        }

        /// <summary>
        ///     Gets the name of the questionnaire for which the fetching attempt was made.
        /// </summary>
        public string QuestionnaireName
        {
            get
            {
                return _questionnaireName;
            }
        }

        /// <summary>
        ///     Gets the version of hte questionnaire for which the fetching attempt was made.
        /// </summary>
        public string Version
        {
            get
            {
                return _version;
            }
        }
    }
}
