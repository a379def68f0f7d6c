/*
 * Builds a new questionnaire from the QuestionnaireInfo and gives it one page. SchemaSetParser
 * then fills that page from the main schema's first global element, using layout elements from the
 * default layout store. The schema is loaded only when GenerateQuestionnaire runs, so each call
 * reads the file again and returns a separate questionnaire.
 */
using System;
using System.Linq;
using System.Xml.Schema;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.XmlSchemaImport;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;

namespace Zenleza.OC.Design.Interview.Business.InfoPath
{
    /// <summary>
    /// Generates a questionnaire with one page from a schema file: the fields and groups of the
    /// schema's first global element.
    /// </summary>
    public class SchemaQuestionnaireGenerator
    {
        private readonly string _schemaPath;
        private readonly QuestionnaireInfo _questionnaireInfo;
        /// <summary>
        /// Not checked for null in the constructor; it is handed to SchemaSetParser as given.
        /// </summary>
        private readonly QuestionnaireGenerationSettings _settings;

        public SchemaQuestionnaireGenerator(string schemaPath, QuestionnaireInfo questionnaireInfo, QuestionnaireGenerationSettings settings)
        {
            if (schemaPath == null)
            {
                throw new ArgumentNullException("schemaPath");
            }
            if (questionnaireInfo == null)
            {
                throw new ArgumentNullException("questionnaireInfo");
            }
            _schemaPath = schemaPath;
            _questionnaireInfo = questionnaireInfo;
            _settings = settings;
        }

        public IQuestionnaire GenerateQuestionnaire()
        {
            var questionnaire = new Questionnaire(_questionnaireInfo.QuestionnaireInternalId, _questionnaireInfo.QuestionnaireText, _questionnaireInfo.QuestionnaireDescription);
            questionnaire.ContentId = new ContentId(_questionnaireInfo.QuestionnaireInternalId, ContentTypeIds.Questionnaire);
            // A FormIdentifier that is not an unsigned integer, such as "12a" or "-1", leaves
            // FormId at its default.
            uint formId;
            if (uint.TryParse(_questionnaireInfo.FormIdentifier, out formId))
            {
                questionnaire.FormId = formId;
            }

            // The page takes the questionnaire text as its own text.
            var page = new Page(_questionnaireInfo.PageInternalId, _questionnaireInfo.QuestionnaireText);
            page.Description = _questionnaireInfo.PageDescription;
            // The page joins the questionnaire before parsing, so the parser fills a page that is
            // already in the tree.
            questionnaire.Add(page);

            var schemaSetBuilder = new SchemaSetBuilder(_schemaPath);
            var parser = new SchemaSetParser(schemaSetBuilder, new LayoutElementGenerator(DefaultLayoutStore.GetDefault()), _settings);
            var mainElement = schemaSetBuilder.MainSchema.Elements.Values.Cast<XmlSchemaElement>().FirstOrDefault();
            // With no global element in the schema, the questionnaire still comes back, with one
            // empty page.
            if (mainElement != null)
            {
                parser.ParseSchemaMainElement(mainElement, page);
            }
            return questionnaire;
        }
    }
}
