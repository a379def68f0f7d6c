/*
 * Runs against a server fixture that lives for the duration of each using block. The first test
 * stores three form-data definitions and calls the non-public ExportTypeUIEditor lookup by
 * reflection with search text "travel". Only the Report-typed definition whose name matches is
 * expected back. The second test overwrites a questionnaire and reads it back through a second
 * environment from the factory.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Tests.Host;

namespace Zenleza.OC.Tests.DesignInterview
{
    public class ExportTypeServerTests
    {
        /// <summary>
        /// One login shared by both tests and passed to every environment and lookup.
        /// </summary>
        private static readonly Credentials User = new Credentials("designer", "secret", "", false, false);

        private static void Store(OcRuntimeContentEnvironment environment, string name, string type)
        {
            // The definition is stored under its own name with the Formdata content type. The call
            // must report success, or the lookup test would fail for the wrong reason.
            Assert.True(environment.ImportContentItem(new FormdataDefinition(name, type, "<formdata />", new ContentId(name, ContentTypeIds.Formdata)), null));
        }

        [Fact]
        public void ExportTypePropertyListsTheReportDefinitionsStoredOnTheServer()
        {
            using (new OcServerFixture())
            {
                // Cast to the concrete environment for ImportContentItem and OverwriteContentItem.
                var environment = (OcRuntimeContentEnvironment)ContentEnvironmentFactory.Instance.Create(OcServerFixture.Server, User);
                Store(environment, "Travel receipt", "Report");
                Store(environment, "Travel schema", "SchemaExport");
                Store(environment, "Expenses receipt", "Report");

                // The commit invitation's export-type property lists through its editor's server lookup.
                Type editorType = typeof(ContentId).Assembly.GetType("Zenleza.OC.Design.Interview.Business.Nodes.Workflow.ExportTypeUIEditor");
                // The true argument allows a non-public constructor.
                object editor = Activator.CreateInstance(editorType, true);
                // The method is private to the editor, so it is reached through reflection. Any
                // exception it throws arrives wrapped in a TargetInvocationException.
                var listed = (ResourceData)editorType.GetMethod("GetResourcesFromServer", BindingFlags.Instance | BindingFlags.NonPublic)
                                                     .Invoke(editor, new object[] { OcServerFixture.Server, User, "travel" });
                // Travel schema matches the text but has another type, and Expenses receipt does
                // not match the text, so only one item is expected.
                Assert.Equal(new[] { "Travel receipt" }, listed.ListItems.Select(i => i.Text));
            }
        }
        [Fact]
        public void A_questionnaire_saved_without_a_prompt_is_stored_on_the_server()
        {
            using (new OcServerFixture())
            {
                var environment = (OcRuntimeContentEnvironment)ContentEnvironmentFactory.Instance.Create(OcServerFixture.Server, User);
                var questionnaire = QuestionnaireFixtures.CreateQuestionnaire("Saved");

                // The questionnaire is built into its stored form and written under its own
                // ContentId, replacing anything already there.
                environment.OverwriteContentItem(new QuestionnaireContentItem(QuestionnaireBuilder.Build(questionnaire), questionnaire.ContentId));

                // A second environment from the factory, so the check does not go through the one
                // that wrote the item.
                var reread = (IContentEnvironment<IContentItem>)ContentEnvironmentFactory.Instance.Create(OcServerFixture.Server, User);
                Assert.NotNull(reread.Export(new ContentId("Saved", ContentTypeIds.Questionnaire)));
            }
        }
    }
}
