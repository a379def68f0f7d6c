namespace Zenleza.OC.Design.Interview.Business.InfoPath
{
    /// <summary>
    /// Ids and texts of a questionnaire generated from a schema and of its first page.
    /// </summary>
    public class QuestionnaireInfo
    {
        public string FormIdentifier { get; set; }

        public string QuestionnaireInternalId { get; set; }

        public string QuestionnaireText { get; set; }

        public string QuestionnaireDescription { get; set; }

        public string PageInternalId { get; set; }

        public string PageDescription { get; set; }
    }
}
