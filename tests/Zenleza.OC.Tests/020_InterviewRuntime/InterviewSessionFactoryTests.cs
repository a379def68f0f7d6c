using System;
using System.Data.SqlClient;
using Xunit;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Interview.Runtime;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Tests.InterviewRuntime
{
    public class InterviewSessionFactoryTests
    {
        private static InterviewSessionFactory CreateFactory()
        {
            // The engine builds the factory the same way, over a connection it does not open here.
            return new InterviewSessionFactory(new Oc51And52DatabaseSchemaQuestionnaireManager(new SqlConnection()));
        }

        [Fact]
        public void PlanningRefs_AreRoutedToTheirEngines()
        {
            InterviewSessionFactory factory = CreateFactory();

            IPlanningRef questionnaire = factory.ParsePlanningRef("Questionnaire: Intake");
            IPlanningRef infoPath = factory.ParsePlanningRef("infopath: /forms/a:b.xsn ");

            Assert.Equal("Questionnaire", questionnaire.FormEngine);
            Assert.Equal(0, questionnaire.FormEngineId);
            Assert.Equal("Intake", questionnaire.FormName);
            Assert.Equal("infopath", infoPath.FormEngine);
            Assert.Equal(1, infoPath.FormEngineId);
            Assert.Equal("/forms/a:b.xsn", infoPath.FormName);

            Assert.Equal(questionnaire, factory.CreatePlanningRef("Intake", 0));
            Assert.Equal(infoPath, factory.CreatePlanningRef("/forms/a:b.xsn", "InfoPath"));
            Assert.Equal("Questionnaire: Intake", factory.CreatePlanningRef("Intake", "questionnaire").ToString());
        }

        [Fact]
        public void UnknownEnginesAndRefs_AreRejected()
        {
            InterviewSessionFactory factory = CreateFactory();

            Assert.Throws<OCException>(() => factory.ParsePlanningRef("Workflow: X"));
            Assert.Throws<OCException>(() => factory.ParsePlanningRef("Questionnaire Intake"));
            Assert.Throws<ArgumentException>(() => factory.CreatePlanningRef("X", 7));
            Assert.Throws<ArgumentException>(() => factory.CreatePlanningRef("X", "Pdf"));
        }
    }
}
