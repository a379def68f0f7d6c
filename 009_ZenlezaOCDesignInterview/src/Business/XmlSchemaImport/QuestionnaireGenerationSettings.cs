namespace Zenleza.OC.Design.Interview.Business.XmlSchemaImport
{
    /// <summary>
    /// Settings of the generation of a questionnaire from a schema.
    /// </summary>
    public class QuestionnaireGenerationSettings
    {
        public QuestionnaireGenerationSettings()
        {
            BooleanTypeLayout = BooleanLayoutOption.CheckBox;
            DefaultInstanceCount = 1;
        }

        /// <summary>
        /// The field a boolean element becomes.
        /// </summary>
        public BooleanLayoutOption BooleanTypeLayout { get; set; }

        /// <summary>
        /// The number of instances generated for an element that may repeat without bound.
        /// </summary>
        public uint DefaultInstanceCount { get; set; }
    }
}
