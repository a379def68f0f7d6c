/*
 * Runs a questionnaire interview inside a fresh CoreServerDomain through
 * EngineRunner.RunQuestionnaire, which takes the questionnaire name, its XML and an answers
 * document. Intake has two pages: page 0 asks one required question that is bound to a variable,
 * and page 1 holds a single question with no variable name. The result array is read by position.
 * Index 0 holds the page rendered first, index 1 the page number reached after answering, index 2
 * the page rendered again afterwards, and index 3 the value of the question's variable.
 */
using System.Xml;
using Xunit;

namespace Zenleza.OC.Tests.Core
{
    public class QuestionnaireSessionTests
    {
        /// <summary>
        /// The reset test rewrites Applicant's VariableMode from 1 to 0, which matches the Start
        /// question on page 1; Start already uses 0 and has an empty VariableName.
        /// </summary>
        private const string Intake =
            "<dataroot><Questionnaires><Questionnaire><QuestionnaireName>Intake</QuestionnaireName><QuestionnairePages>" +
            "<QuestionnairePage><PageNo>0</PageNo><PageDescription>Who applies</PageDescription><QuestionnaireQuestions>" +
            "<QuestionnaireQuestion><QuestionName>Applicant</QuestionName><QuestionText>Name</QuestionText>" +
            "<QuestionType>3</QuestionType><Required>1</Required><VariableMode>1</VariableMode><VariableName>Applicant</VariableName>" +
            "</QuestionnaireQuestion></QuestionnaireQuestions></QuestionnairePage>" +
            "<QuestionnairePage><PageNo>1</PageNo><QuestionnaireQuestions>" +
            "<QuestionnaireQuestion><QuestionName>Start</QuestionName><QuestionType>6</QuestionType><VariableMode>0</VariableMode><VariableName />" +
            "</QuestionnaireQuestion></QuestionnaireQuestions></QuestionnairePage>" +
            "</QuestionnairePages></Questionnaire></Questionnaires></dataroot>";

        [Fact]
        public void QuestionnaireInterview_RendersFirstPageAndTakesAnswers()
        {
            // A new domain for each test gives every run its own resource directory and freshly
            // loaded engine assemblies.
            using (var domain = new CoreServerDomain())
            {
                string[] result = domain.Create<EngineRunner>().RunQuestionnaire("Intake", Intake,
                    "<Answers PageNo=\"0\"><Answer Name=\"Applicant\">Ada</Answer></Answers>");

                var page = new XmlDocument();
                page.LoadXml(result[0]);
                XmlElement root = page.DocumentElement;
                Assert.Equal("InterviewPage", root.Name);
                Assert.Equal("0", root.GetAttribute("PageNo"));
                Assert.Equal("Panorama", root.GetAttribute("PageMode"));
                Assert.Equal("Who applies", root.SelectSingleNode("Description").InnerText);
                var question = (XmlElement)root.SelectSingleNode("Question");
                Assert.Equal("Applicant", question.GetAttribute("Key"));
                Assert.Equal("Text", question.GetAttribute("Kind"));
                // Required is expected as "-1", not the "1" in the XML. Answer is empty on the
                // first rendering because no answer has been posted yet.
                Assert.Equal("-1", question.GetAttribute("Required"));
                Assert.Equal("", question.GetAttribute("Answer"));
                // The answer moves the interview on to page 1, stays with the activity's session and
                // is written to the project variable that the question names.
                Assert.Equal("1", result[1]);
                page.LoadXml(result[2]);
                Assert.Equal("Ada", ((XmlElement)page.SelectSingleNode("InterviewPage/Question")).GetAttribute("Answer"));
                Assert.Equal("Ada", result[3]);
            }
        }

        [Fact]
        public void QuestionnaireInterview_AfterReset_StartsWithoutTheOldAnswers()
        {
            using (var domain = new CoreServerDomain())
            {
                // The trailing true requests the reset that the test name refers to. Applicant's
                // VariableMode is set to 0, so the empty Answer read from index 2 is checked
                // without the project variable that mode 1 writes.
                string[] result = domain.Create<EngineRunner>().RunQuestionnaire("Intake", Intake.Replace("<VariableMode>1</VariableMode>", "<VariableMode>0</VariableMode>"),
                    "<Answers PageNo=\"0\"><Answer Name=\"Applicant\">Ada</Answer></Answers>", true);

                var page = new XmlDocument();
                page.LoadXml(result[2]);
                Assert.Equal("", ((XmlElement)page.SelectSingleNode("InterviewPage/Question")).GetAttribute("Answer"));
            }
        }
    }
}
