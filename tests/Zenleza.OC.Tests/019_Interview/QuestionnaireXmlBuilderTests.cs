/*
 * Checks QuestionnaireXmlBuilder in both directions. A questionnaire built in memory and written
 * by GenerateXmlDocument must read back through GetFromXml with the same names, flags, uids, data
 * source, pages, questions and answers. A hand-written document in a default namespace must also
 * be readable. A separate test covers the Questionnaire copy constructor. Each test uses new
 * builder instances, so only the XmlDocument links writing and reading.
 */
using System.Xml;
using Xunit;
using Zenleza.OC.Interview.Questionnaire;

namespace Zenleza.OC.Tests.Interview
{
    public class QuestionnaireXmlBuilderTests
    {
        [Fact]
        public void GeneratedXml_ReadsBackAsTheSameQuestionnaire()
        {
            var questionnaire = new Questionnaire { Name = "Intake", Text = "Intake form", SuppressStartPage = true };
            questionnaire.Data.Source = "<Owner>Sales</Owner>";
            // Builds pages 1 and 2, each with one question (Q1 or Q2, Var1 or Var2) and answers
            // Yes and No. The read-back loop runs p = 0 and 1 and so expects "Q" + (p + 1).
            for (int p = 1; p <= 2; p++)
            {
                var page = new QuestionnairePage { PageNo = p, Description = "Page " + p, Condition = "Sale OR Lease" };
                // VariableMode 5 and Required are set so the read-back can check that non-default
                // values survive; the test does not depend on what 5 means.
                var question = new QuestionnaireQuestion { Name = "Q" + p, Text = "Question " + p, Type = "Symbolic", SortOrder = p, Required = true, VariableMode = 5, VariableName = "Var" + p };
                question.Answers.Add(new QuestionnaireAnswer { Name = "Yes", Text = "Yes", SortOrder = 1, PurposesToAdd = "Sale" });
                question.Answers.Add(new QuestionnaireAnswer { Name = "No", Text = "No", SortOrder = 2, PurposesToRemove = "Sale" });
                page.Questions.Add(question);
                questionnaire.Pages.Add(page);
            }

            XmlDocument doc = new QuestionnaireXmlBuilder().GenerateXmlDocument(questionnaire);
            Questionnaire read = new QuestionnaireXmlBuilder().GetFromXml(doc);

            Assert.Equal("Intake", read.Name);
            Assert.Equal("Intake form", read.Text);
            Assert.True(read.SuppressStartPage);
            // The test never sets Uid, so equality shows the reader keeps the uid the writer
            // stored instead of making a new one; the same holds for each page's Uid.
            Assert.Equal(questionnaire.Uid, read.Uid);
            Assert.Equal("<Owner>Sales</Owner>", read.Data.Source);
            Assert.Equal(2, read.Pages.Count);
            for (int p = 0; p < 2; p++)
            {
                // The pages are read by position, so the reader must keep the order pages were
                // written in.
                var expectedPage = (QuestionnairePage)questionnaire.Pages[p];
                var page = (QuestionnairePage)read.Pages[p];
                Assert.Equal(expectedPage.PageNo, page.PageNo);
                Assert.Equal(expectedPage.Condition, page.Condition);
                Assert.Equal(expectedPage.Uid, page.Uid);
                QuestionnaireQuestion question = page.Questions[0];
                Assert.Equal(1, page.Questions.Count);
                Assert.Equal("Q" + (p + 1), question.Name);
                Assert.Equal("Symbolic", question.Type);
                Assert.True(question.Required);
                Assert.Equal(5, question.VariableMode);
                Assert.Equal("Var" + (p + 1), question.VariableName);
                Assert.Equal(2, question.Answers.Count);
                // Answers are indexed by name. A missing Yes or No answer fails here rather than
                // giving a wrong value.
                Assert.Equal("Sale", question.Answers["Yes"].PurposesToAdd);
                Assert.Equal("Sale", question.Answers["No"].PurposesToRemove);
                Assert.Equal(2, question.Answers["No"].SortOrder);
            }
        }

        [Fact]
        public void CopiedQuestionnaireKeepsTextAndData()
        {
            var source = new Questionnaire { Name = "Intake", Text = "Intake form" };
            // Data is a keyed store as well as having a Source string. The copy test only checks
            // that the Owner key travels to the copy.
            source.Data["Owner"] = "Sales";

            var copy = new Questionnaire(source);

            Assert.Equal("Intake form", copy.Text);
            Assert.Equal("Sales", copy.Data["Owner"]);
        }

        [Fact]
        public void GetFromXml_ReadsNamespacedDirectQuestionnairesAndNumericTypeCodes()
        {
            var doc = new XmlDocument();
            // Every element is in the default namespace urn:q, and the question type is given as
            // the number 7. The test expects the reader to find the Questionnaire element anyway,
            // map 7 to "Integer" and mark the question Active.
            doc.LoadXml(
                "<dataroot xmlns='urn:q'><Questionnaire><QuestionnaireName>Q</QuestionnaireName>" +
                "<QuestionnairePages><QuestionnairePage><PageNo>1</PageNo><QuestionnaireQuestions>" +
                "<QuestionnaireQuestion><QuestionName>Age</QuestionName><QuestionType>7</QuestionType><VariableMode>0</VariableMode></QuestionnaireQuestion>" +
                "</QuestionnaireQuestions></QuestionnairePage></QuestionnairePages></Questionnaire></dataroot>");

            Questionnaire read = new QuestionnaireXmlBuilder().GetFromXml(doc);

            // The question is looked up by its name, Age, in the first page's Questions.
            QuestionnaireQuestion question = ((QuestionnairePage)read.Pages[0]).Questions["Age"];
            Assert.Equal("Integer", question.Type);
            Assert.True(question.Active);
        }
    }
}
