using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;
using Zenleza.OC.Core;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Interview.Runtime;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;
using Zenleza.OC.Tests.Core;
using Zenleza.OC.Tests.Host;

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

        private static string PermitForm(params string[] neighbours)
        {
            return "<p:Permit xmlns:p=\"http://schemas.microsoft.com/office/infopath/2003/myXSD/2026-12-14\"><p:Site>Mill Lane 4</p:Site>" +
                   string.Concat(neighbours.Select(n => "<p:Neighbour><p:Name>" + n + "</p:Name></p:Neighbour>")) + "</p:Permit>";
        }

        /// <summary>
        /// The host's part, run in a domain with the host's settings (Data/host.config: template server and culture):
        /// the engine's activity with caching on gets its session from the factory over the stored form and takes a submission.
        /// </summary>
        public class PermitHost : MarshalByRefObject
        {
            public string[] Submit(string storedForm, string submittedForm)
            {
                Project project = XmlProjectRoundTripTests.CreateProject(null);
                var phase = (IItemBase)project.Children.Single();
                var activity = (ItemBase)((IItemBase)phase.Children.Single()).Children.Cast<IItemBase>().First();
                activity.PlanningRef = "infopath: /Permit/Forms/template.xsn";
                activity.StaticData["CachingEnabled"] = "true";

                IInterviewSession session = CreateFactory().CreateSession(activity, storedForm);
                var submitted = new XmlDocument();
                submitted.LoadXml(submittedForm);
                bool changed = false;
                session.SetInterviewAnswers(submitted, 0, project, ref changed);
                return new[] { changed.ToString(), project.Variables["p:Permit[1].p:Neighbour[2].p:Name"], session.SessionString };
            }
        }

        [Fact]
        public void CachedInfoPathForm_TakesASubmissionThatAddsARow()
        {
            using (var server = new OcServerFixture())
            {
                string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "020_InterviewRuntime", "Data");
                string library = Path.Combine(server.DataFolder, "SharePoint", "Permit", "Forms");
                Directory.CreateDirectory(library);
                File.Copy(Path.Combine(data, "Permit.xsn"), Path.Combine(library, "template.xsn"));
                // Under Mono, unloading the domain now and then crashes the run later (SIGSEGV in the next
                // tests' schema work), so the domain is left to the end of the run.
                AppDomain domain = AppDomain.CreateDomain("host", null, new AppDomainSetup
                {
                    ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                    ConfigurationFile = Path.Combine(data, "host.config")
                });
                var host = (PermitHost)domain.CreateInstanceAndUnwrap(typeof(PermitHost).Assembly.FullName, typeof(PermitHost).FullName);
                // The stored form has one neighbour; the submission adds a second.
                string[] result = host.Submit(PermitForm("Ada"), PermitForm("Ada", "Bo"));

                Assert.Equal(new[] { "True", "Bo", PermitForm("Ada", "Bo") }, result);
            }
        }
    }
}
