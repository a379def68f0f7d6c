/*
 * Tests for the project builder's server jobs against OcServerFixture, part of the
 * ProjectBuilderTests class. Each test creates a project with NewProject and reaches activities by
 * indexing into the grid's nested ItemContainers. Menu items are driven with Click. Dialogs are
 * answered beforehand through WhenShown, WhenPickedOnServer or SaveAsToServer. After a Save As,
 * Until waits for the file under DataFolder/Resources/project and for _mnuSaveAs to be enabled
 * again before the designer is closed. The tests cover attaching a server questionnaire and
 * reopening, saving an InfoPath activity without a form, the recent menu after a server open, and
 * reopening a file opened after a server search.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.RecentInformation;
using Zenleza.OC.OCMS.ProjectBuilder;
using Zenleza.OC.OCMS.ProjectBuilder.Commands;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.ProjectBuilder.Controls;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow;
using Zenleza.OC.Tests.Host;
using static Zenleza.OC.Tests.Host.HostDriver;

namespace Zenleza.OC.Tests.ProjectBuilder
{
    /// <summary>
    /// The project builder's jobs on the OC server's replacement, typed in as 127.0.0.1.
    /// </summary>
    public partial class ProjectBuilderTests
    {
        /// <summary>
        /// One set of credentials serves the dialogs, the server picks and
        /// ContentEnvironmentFactory alike.
        /// </summary>
        private static readonly Credentials Designer = new Credentials("designer", "secret", "", false, false);

        [Fact]
        public void ProjectWithAQuestionnaireFromTheServerIsSavedAsToItAndOpensFromIt()
        {
            using (var server = new OcServerFixture())
            {
                var form = new Questionnaire("Form", "Application form") { ContentId = new ContentId("Form", ContentTypeIds.Questionnaire) };
                // The questionnaire is put on the server directly through a content environment,
                // so the attach step below has a "Form" entry to pick.
                Assert.True(ResourceStore.Save(form, ContentEnvironmentFactory.Instance.Create(OcServerFixture.Server, Designer), null));
                ProjectDesigner designer = NewProject();
                ProjectControl grid = Grid(designer);
                // Takes the first item of the first container inside the grid's first container
                // and casts it to the interview activity control to be attached.
                var activity = (CustomInterviewActivityControl)((ItemContainer)((ItemContainer)grid[0])[0])[0];
                Select(grid, activity);
                // The pick is queued before _mnuAttachInterview is clicked, because that click
                // opens the server chooser.
                WhenPickedOnServer(OcServerFixture.Server, Designer.UserName, Designer.Password, "Form");
                Click(designer, "_mnuAttachInterview");
                Assert.True(activity.Attached);

                string stored = Path.Combine(server.DataFolder, "Resources", "project", "Travel.xml");
                SaveAsToServer(designer, "Travel");
                Until(() => File.Exists(stored) && Field<ToolStripItem>(designer, "_mnuSaveAs").Enabled);
                // The description is taken before Close, so it reflects the project as saved, for
                // comparison with the reopened one.
                string saved = Describe(grid.Project);
                Close(designer);

                // The open item is the File > Open entry whose command is OpenWorkflowCommand.
                // Single() fails unless exactly one such entry exists.
                ToolStripMenuItem open = _host.Application.GetFileOpenMenuItem().DropDownItems.OfType<CommandMenuItem>()
                                              .Single(i => i.Command is OpenWorkflowCommand);
                WhenPickedOnServer(OcServerFixture.Server, Designer.UserName, Designer.Password, "Travel");
                ProjectDesigner opened = OpenedBy(open.PerformClick);
                Assert.Equal(saved, Describe(Grid(opened).Project));
                // Attached after reopening shows that the link to the server questionnaire was
                // stored with the project.
                Assert.True(((CustomInterviewActivityControl)((ItemContainer)((ItemContainer)Grid(opened)[0])[0])[0]).Attached);
                Close(opened);
            }
        }

        [Fact]
        public void ProjectWithAnInfoPathActivityWithoutAFormIsSavedAsToTheServer()
        {
            using (var server = new OcServerFixture())
            {
                ProjectDesigner designer = NewProject();
                ProjectControl grid = Grid(designer);
                // The second-level container is selected so that the InfoPath activity is added
                // into it.
                Select(grid, (ItemContainer)((ItemContainer)grid[0])[0]);
                Click(designer, "_mnuAddInfoPathActivity");

                string stored = Path.Combine(server.DataFolder, "Resources", "project", "Travel.xml");
                string error = null;
                // Any MessageBoxForm has its text recorded and is then closed, so an error box
                // cannot block the save. The returned Timer keeps watching until it is disposed.
                Timer messages = WhenShown(f => f.GetType().Name == "MessageBoxForm", f => { error = Field<string>(f, "msgbox_text"); f.Close(); });
                SaveAsToServer(designer, "Travel");
                // The wait ends on success or on an error message, so a failed save stops the wait
                // instead of leaving it hanging.
                Until(() => (File.Exists(stored) || error != null) && Field<ToolStripItem>(designer, "_mnuSaveAs").Enabled);
                messages.Dispose();
                Close(designer);
                Assert.Null(error);
                // Even without a form, the save must also store the
                // WorkflowDesigner_DefaultQuestionnaire questionnaire on the server.
                Assert.True(File.Exists(Path.Combine(server.DataFolder, "Resources", "questionnaire", "WorkflowDesigner_DefaultQuestionnaire.xml")));
            }
        }

        [Fact]
        public void ProjectSavedAsToTheServerAndOpenedFromItIsOnceOnTheRecentMenu()
        {
            using (var server = new OcServerFixture())
            {
                ProjectDesigner designer = NewProject();
                SaveAsToServer(designer, "Trip");
                Until(() => File.Exists(Path.Combine(server.DataFolder, "Resources", "project", "Trip.xml")) && Field<ToolStripItem>(designer, "_mnuSaveAs").Enabled);
                Close(designer);

                WhenPickedOnServer(OcServerFixture.Server, Designer.UserName, Designer.Password, "Trip");
                Close(OpenedBy(_host.Application.GetFileOpenMenuItem().DropDownItems.OfType<CommandMenuItem>()
                                        .Single(i => i.Command is OpenWorkflowCommand).PerformClick));
                // Exactly one recent entry may read "Trip - " plus the server name, even though
                // both the Save As and the open involved this project.
                Assert.Single(PlugIn.ResentMenu.DropDownItems.Cast<ToolStripItem>(), i => i.Text == "Trip - " + OcServerFixture.Server);
            }
        }

        [Fact]
        public void ProjectOpenedFromAFileAfterAServerSearchReopensFromTheRecentMenuAsThatFile()
        {
            // A unique folder holds the project file, and the finally block deletes it recursively
            // even when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), "pb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (new OcServerFixture())
                {
                    // The extension comes from ContentTypeFacade for the project content type
                    // rather than being written out in the test.
                    string file = Path.Combine(folder, "Local" + ContentTypeFacade.GetDefaultFileExtension(ContentTypeIds.Project));
                    ProjectDesigner designer = NewProject();
                    Assert.True(ResourceStore.Save(Grid(designer).Project, file, null));
                    Close(designer);

                    WhenOpenedFromFileAfterSearch(OcServerFixture.Server, file);
                    Close(OpenedBy(_host.Application.GetMenuItem("openWorkflow", PlugIn).PerformClick));

                    // Recent items are read by the project builder's assembly name, and the newest
                    // one is checked.
                    RecentInfoItem recent = RecentInfoContainer.GetRecentInfoItems("Zenleza.OC.OCMS.ProjectBuilder").First();
                    Assert.EndsWith(" - File", recent.FriendlyName);
                    Assert.Null(recent.Credentials);
                    // Running the recent entry's open command must open a designer again from the
                    // file.
                    Close(OpenedBy(() => PlugIn.CreateOpenRecentCommand(recent).Execute()));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>Starts the designer's Save As and answers its dialog with the replacement server and a name.</summary>
        private static void SaveAsToServer(ProjectDesigner designer, string name)
        {
            // The handler sets the server location, credentials and suggested name, then accepts.
            // It is registered before _mnuSaveAs is clicked, so it catches the dialog that click
            // shows.
            WhenShown<SaveResourceDialog>(d =>
                {
                    d.ResourceLocationType = ResourceLocationType.Server;
                    d.ServerName = OcServerFixture.Server;
                    d.Credentials = Designer;
                    d.SuggestSaveName = name;
                    ((IButtonControl)d.AcceptButton).PerformClick();
                });
            Click(designer, "_mnuSaveAs");
        }
    }
}
