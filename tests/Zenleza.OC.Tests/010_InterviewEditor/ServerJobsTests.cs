/*
 * UI tests that drive the interview editor plug-in inside the shared host against OcServerFixture,
 * whose DataFolder the tests read to see what the server stored. Each test opens an editor through
 * the main form's menu and reads its private fields by name with Field. Dialogs are answered in
 * advance with WhenShown, WhenPickedOnServer or WhenOpenedFromFileAfterSearch, before the menu
 * item that shows them is clicked. Saves and previews finish later, so Until polls for files on
 * disk and waits for the menu item to be enabled again. The tests cover save and reopen through
 * the server, preview, the recent list after a file open, and picking a dynamic drop-down's data
 * source.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.DatasourceObject;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.Plugins.RecentInformation;
using Zenleza.OC.OCMS.Plugins.Services.Impl;
using Zenleza.OC.OCMS.InterviewEditor.Editors;
using Zenleza.OC.Tests.Host;
using static Zenleza.OC.Tests.Host.HostDriver;

namespace Zenleza.OC.Tests.InterviewEditor
{
    /// <summary>
    /// The questionnaire editor's jobs on the OC server's replacement, typed in as 127.0.0.1.
    /// </summary>
    [Collection("Host")]
    public class ServerJobsTests
    {
        /// <summary>
        /// This host comes from the "Host" collection fixture, and xUnit runs tests of one
        /// collection one after another. The tests can therefore share the application and its open
        /// forms.
        /// </summary>
        private readonly HostFixture _host;

        public ServerJobsTests(HostFixture host)
        {
            _host = host;
            // LastEditor reads the main form's MdiChildren, so the main form is shown before each
            // test.
            _host.Application.GetMainForm().Show();
        }

        private IPlugin PlugIn
        {
            get { return PlugInFacade.Instance.GetPlugIn("InterviewEditor"); }
        }

        private InterviewTreeForm LastEditor
        {
            // Last() takes the most recently added editor and throws if none is open.
            get { return _host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last(); }
        }

        [Fact]
        public void QuestionnaireSavedAsToTheServerOpensFromItSavesAgainAndPreviews()
        {
            using (var server = new OcServerFixture())
            {
                _host.Application.GetMenuItem("mnuNewInterview", PlugIn).PerformClick();
                // DoEvents lets the window messages from the click be handled, so the new editor
                // is among the MDI children before LastEditor reads them.
                Application.DoEvents();
                InterviewTreeForm editor = LastEditor;
                IQuestionnaire questionnaire = Field<IQuestionnaire>(editor, "_interview");
                questionnaire.Text = "Server survey";
                // The file the server is expected to write for this questionnaire:
                // DataFolder/Resources/questionnaire/<questionnaire id>.xml.
                string stored = Path.Combine(server.DataFolder, "Resources", "questionnaire", questionnaire.Id + ".xml");

                // The handler is registered before the click because the dialog opens during the
                // click and would block the test otherwise.
                WhenShown<SaveResourceDialog>(d =>
                    {
                        d.ResourceLocationType = ResourceLocationType.Server;
                        d.ServerName = OcServerFixture.Server;
                        d.Credentials = new Zenleza.OC.Design.Common.Credentials("designer", "secret", "", false, false);
                        ((IButtonControl)d.AcceptButton).PerformClick();
                    });
                ToolStripItem saveAs = Field<ToolStripItem>(editor, "_mnuSaveAs");
                saveAs.PerformClick();
                // The test waits both for the file and for Save As to be enabled again, so the
                // next step does not overlap a save that is still running.
                Until(() => File.Exists(stored) && saveAs.Enabled);
                Assert.Contains("Server survey", File.ReadAllText(stored));

                // The answer to the open dialog is queued before the open menu item is clicked,
                // with the questionnaire id as the pick.
                WhenPickedOnServer(OcServerFixture.Server, "designer", "secret", questionnaire.Id);
                _host.Application.GetMenuItem("mnuOpenInterview", PlugIn).PerformClick();
                Application.DoEvents();
                InterviewTreeForm opened = LastEditor;
                IQuestionnaire reopened = Field<IQuestionnaire>(opened, "_interview");
                // NotSame shows the second editor built a new object from the server rather than
                // reusing the one in memory.
                Assert.NotSame(questionnaire, reopened);
                Assert.Equal("Server survey", reopened.Text);

                reopened.Text = "Server survey, second version";
                ToolStripItem save = Field<ToolStripItem>(opened, "_mnuSave");
                save.PerformClick();
                // A plain Save must rewrite the same server file without showing a dialog. The
                // wait again ends only once Save is enabled.
                Until(() => File.ReadAllText(stored).Contains("second version") && save.Enabled);

                Field<ToolStripItem>(opened, "_mnuPreview").PerformClick();
                string previews = Path.Combine(server.DataFolder, "Resources", "project");
                // The preview writes exactly one project file. Its file name without extension is
                // then used as the project id.
                Until(() => Directory.Exists(previews) && Directory.GetFiles(previews).Length == 1);
                string project = Path.GetFileNameWithoutExtension(Directory.GetFiles(previews).Single());
                // The preview uploads its project first, then the questionnaire of the same name.
                Until(() => File.Exists(Path.Combine(server.DataFolder, "Resources", "questionnaire", project + ".xml")));
                // Fetches the front-end page for that project id. The expected text joins the
                // project id with the questionnaire title saved last.
                string page = new WebClient().DownloadString("http://" + OcServerFixture.Server + "/RmFrontEnd/Default.aspx?id=" + project);
                Assert.Contains("Questionnaire: " + project + " - Server survey, second version", page);
            }
        }

        [Fact]
        public void QuestionnaireOpenedFromAFileAfterAServerSearchIsOnTheRecentListAsThatFile()
        {
            // A unique temporary name keeps runs from clashing, and the finally block deletes the
            // file even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".ocq");
            try
            {
                using (new OcServerFixture())
                {
                    _host.Application.GetMenuItem("mnuNewInterview", PlugIn).PerformClick();
                    Application.DoEvents();
                    // The questionnaire is written straight to the file through ResourceStore,
                    // without going through any editor dialog.
                    Assert.True(ResourceStore.Save(Field<IQuestionnaire>(LastEditor, "_interview"), file, null));

                    WhenOpenedFromFileAfterSearch(OcServerFixture.Server, file);
                    _host.Application.GetMenuItem("mnuOpenInterview", PlugIn).PerformClick();
                    Application.DoEvents();

                    // Recent items are looked up by the plug-in's assembly name. The newest entry
                    // must be marked as a file, not as a server entry, even though a server search
                    // came first.
                    Assert.EndsWith(" - File", RecentInfoContainer.GetRecentInfoItems(PlugIn.GetType().Assembly.GetName().Name).First().FriendlyName);
                    // A file entry carries no credentials, even though the server credentials were
                    // entered during the search.
                    Assert.Null(RecentInfoContainer.GetRecentInfoItems(PlugIn.GetType().Assembly.GetName().Name).First().Credentials);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void DataSourceOfADynamicDropDownIsPickedFromTheServersList()
        {
            using (var server = new OcServerFixture())
            {
                // Customers has one input and two outputs, and Cities has no inputs, so the
                // expected list below shows which source was applied.
                File.WriteAllText(Path.Combine(server.DataFolder, "DataSources.xml"),
                    "<DataSources><DataSource name='Cities'><Output name='Zip' /></DataSource>" +
                    "<DataSource name='Customers'><Input name='CustomerId' /><Output name='Name' /><Output name='City' /></DataSource></DataSources>");
                _host.Application.GetMenuItem("mnuNewInterview", PlugIn).PerformClick();
                Application.DoEvents();
                InterviewTreeForm editor = LastEditor;
                INode page = Field<IQuestionnaire>(editor, "_interview").Children[0];
                InterviewEditorTests.Select(editor, page);
                InterviewEditorTests.AddElement(editor, typeof(DynamicDropDownElement));
                var dropDown = page.Children.OfType<DynamicDropDownElement>().Single();
                // Selecting the drop-down puts it, or its wrapper, into the property grid read on
                // the next line.
                InterviewEditorTests.Select(editor, dropDown);

                object shown = PropertyViewerService.Instance.PropertyViewer.PropertyGrid.SelectedObject;
                PropertyDescriptor dataSource = TypeDescriptor.GetProperties(shown)["DataSource"];
                // TypeEditorHost serves as both the descriptor context and the service provider
                // for EditValue, with "Customers" as the entry to choose.
                var pick = new TypeEditorHost(shown, dataSource, "Customers");
                WhenShown<ServerUserNamePasswordDialog>(d =>
                    {
                        d.ServerName = OcServerFixture.Server;
                        d.Credentials = new Zenleza.OC.Design.Common.Credentials("designer", "secret", "", false, false);
                        ((IButtonControl)d.AcceptButton).PerformClick();
                    });
                // The editor is called directly and asks for a server login, which the handler
                // registered above answers.
                object picked = ((UITypeEditor)dataSource.GetEditor(typeof(UITypeEditor))).EditValue(pick, pick, dataSource.GetValue(shown));
                dataSource.SetValue(shown, picked);

                Assert.Equal("Customers", dropDown.DataSource.DataSourceName);
                // Outputs come in file order, followed by the input, each prefixed with its kind
                // and "::".
                Assert.Equal(new[] { "Output::Name", "Output::City", "Input::CustomerId" }, dropDown.DataSource.Select(item => item.Name));
            }
        }
    }
}
