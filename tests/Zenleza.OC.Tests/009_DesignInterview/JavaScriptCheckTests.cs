/*
 * JavaScriptFacade.CheckExpression must report Success for a complete expression checked against
 * the first page, and Error with at least one message for one cut off after an open parenthesis.
 */
using Xunit;
using Zenleza.OC.Design.Interview.Business;

namespace Zenleza.OC.Tests.DesignInterview
{
    public class JavaScriptCheckTests
    {
        [Fact]
        public void An_expression_with_a_syntax_error_is_reported()
        {
            var questionnaire = QuestionnaireFixtures.CreateQuestionnaire("Expressions");

            var sound = JavaScriptFacade.CheckExpression("Name == 'Ann' && Size != 'L'", questionnaire.Children[0]);
            var broken = JavaScriptFacade.CheckExpression("Name == 'Ann' && (Size != ", questionnaire.Children[0]);

            Assert.Equal(JavaScriptFacade.JavaScriptResultStatus.Success, sound.Status);
            Assert.Equal(JavaScriptFacade.JavaScriptResultStatus.Error, broken.Status);
            Assert.NotEmpty(broken.Errors);
        }
    }
}
