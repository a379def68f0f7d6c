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
        /// The host's part, run in a domain with the host's settings (Data/host.config: engine, template server and culture):
        /// the engine's activity with caching on gets its session from the factory over the stored form and takes a submission,
        /// or serves its pages and submissions to the web host's requests.
        /// </summary>
        public class PermitHost : MarshalByRefObject
        {
            private Project _project;
            private ItemBase _activity;

            private static ItemBase CreatePermitActivity(Project project)
            {
                var phase = (IItemBase)project.Children.Single();
                var activity = (ItemBase)((IItemBase)phase.Children.Single()).Children.Cast<IItemBase>().First();
                activity.PlanningRef = "infopath: /Permit/Forms/template.xsn";
                activity.StaticData["CachingEnabled"] = "true";
                return activity;
            }

            public string[] Submit(string storedForm, string submittedForm)
            {
                Project project = XmlProjectRoundTripTests.CreateProject(null);
                ItemBase activity = CreatePermitActivity(project);

                IInterviewSession session = CreateFactory().CreateSession(activity, storedForm);
                var submitted = new XmlDocument();
                submitted.LoadXml(submittedForm);
                bool changed = false;
                session.SetInterviewAnswers(submitted, 0, project, ref changed);
                return new[] { changed.ToString(), project.Variables["p:Permit[1].p:Neighbour[2].p:Name"], session.SessionString };
            }

            public string NewSessionString()
            {
                Project project = XmlProjectRoundTripTests.CreateProject(null);
                return CreateFactory().CreateSession(CreatePermitActivity(project), "").SessionString;
            }

            /// <summary>
            /// One request of the web host on the activity: its own context, to which the project is bound as the
            /// host's project store binds it; the project is started by the first request.
            /// </summary>
            private string Request(Func<ItemBase, string> work)
            {
                using (IOcExecutionContext context = OCServer.Instance.CreateContext())
                {
                    if (_project == null)
                        _project = XmlProjectRoundTripTests.CreateProject(null);
                    foreach (IItemBase item in _project.Subtree())
                        item.AttachExecutionContext(context);
                    if (_activity == null)
                    {
                        _activity = CreatePermitActivity(_project);
                        _project.StartProject();
                    }
                    return work(_activity);
                }
            }

            public string Page()
            {
                return Request(activity => activity.GetInterviewPage(0, false).OuterXml);
            }

            public string Submit(string form)
            {
                return Request(activity => activity.SetInterviewAnswers(form).ToString());
            }

            public string Variable(string name)
            {
                return _project.Variables[name];
            }
        }

        // Under Mono, unloading the domain now and then crashes the run later (SIGSEGV in the next
        // tests' schema work), so the domain is made once and left to the end of the run.
        private static AppDomain _hostDomain;

        /// <summary>
        /// Serves the permit template from the replacement's template folder and gives a new host in the host's domain.
        /// </summary>
        private static PermitHost CreateHost(OcServerFixture server)
        {
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "020_InterviewRuntime", "Data");
            string library = Path.Combine(server.DataFolder, "SharePoint", "Permit", "Forms");
            Directory.CreateDirectory(library);
            File.Copy(Path.Combine(data, "Permit.xsn"), Path.Combine(library, "template.xsn"));
            if (_hostDomain == null)
            {
                _hostDomain = AppDomain.CreateDomain("host", null, new AppDomainSetup
                {
                    ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                    ConfigurationFile = Path.Combine(data, "host.config")
                });
            }
            return (PermitHost)_hostDomain.CreateInstanceAndUnwrap(typeof(PermitHost).Assembly.FullName, typeof(PermitHost).FullName);
        }

        [Fact]
        public void CachedInfoPathForm_TakesASubmissionThatAddsARow()
        {
            using (var server = new OcServerFixture())
            {
                PermitHost host = CreateHost(server);
                // The stored form has one neighbour; the submission adds a second.
                string[] result = host.Submit(PermitForm("Ada"), PermitForm("Ada", "Bo"));

                Assert.Equal(new[] { "True", "Bo", PermitForm("Ada", "Bo") }, result);
            }
        }

        [Fact]
        public void CachedInfoPathForm_WithoutStoredForm_HasNoSessionStringBeforeItsFirstPage()
        {
            using (var server = new OcServerFixture())
            {
                Assert.Null(CreateHost(server).NewSessionString());
            }
        }

        [Fact]
        public void CachedInfoPathForm_SubmittedAgainInNewRequests_WritesTheChangedValueAndTheNewRow()
        {
            using (var server = new OcServerFixture())
            {
                PermitHost host = CreateHost(server);
                host.Page();
                Assert.Equal("-1", host.Submit(PermitForm("Ada")));
                // The second submission resets the finished activity, which drops the stored form.
                host.Page();
                Assert.Equal("-1", host.Submit(PermitForm("Ann", "Bo")));

                Assert.Equal("Ann", host.Variable("p:Permit[1].p:Neighbour[1].p:Name"));
                Assert.Equal("Bo", host.Variable("p:Permit[1].p:Neighbour[2].p:Name"));
            }
        }

        [Fact]
        public void InfoPathSessionsBeyondTheSecond_GetTheirPages()
        {
            using (var server = new OcServerFixture())
            {
                PermitHost host = CreateHost(server);
                // Each request builds its own session, which downloads the template.
                string[] pages = Enumerable.Range(0, 4).Select(i => host.Page()).ToArray();

                Assert.All(pages, page => Assert.Contains("<p:Site />", page));
            }
        }
    }
}
