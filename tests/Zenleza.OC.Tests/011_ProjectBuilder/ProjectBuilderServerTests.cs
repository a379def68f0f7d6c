using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.OCMS.Plugins;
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
        private static readonly Credentials Designer = new Credentials("designer", "secret", "", false, false);

        private static void Until(Func<bool> done)
        {
            for (int i = 0; i < 400 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(25);
            }
            Assert.True(done());
        }

        /// <summary>
        /// Answers the resource selector: lists what the server holds and picks the named item.
        /// </summary>
        private static void WhenSelectorShown(string pick)
        {
            WhenShown<ResourceSelector>(d =>
                {
                    Field<ComboBox>(d, "_serverBox").Text = OcServerFixture.Server;
                    Field<TextBox>(d, "_usernameBox").Text = Designer.UserName;
                    Field<TextBox>(d, "_passwordBox").Text = Designer.Password;
                    Field<Button>(d, "_searchButton").PerformClick();
                    ListView list = Field<ListView>(d, "_resourceList");
                    Until(() => list.Items.Count > 0);
                    list.Items.Cast<ListViewItem>().Single(i => i.Text == pick).Selected = true;
                    Field<Button>(d, "_selectButton").PerformClick();
                });
        }

        [Fact]
        public void ProjectWithAQuestionnaireFromTheServerIsSavedAsToItAndOpensFromIt()
        {
            using (var server = new OcServerFixture())
            {
                var form = new Questionnaire("Form", "Application form") { ContentId = new ContentId("Form", ContentTypeIds.Questionnaire) };
                Assert.True(ResourceStore.Save(form, ContentEnvironmentFactory.Instance.Create(OcServerFixture.Server, Designer), null));
                ProjectDesigner designer = NewProject();
                ProjectControl grid = Grid(designer);
                var activity = (CustomInterviewActivityControl)((ItemContainer)((ItemContainer)grid[0])[0])[0];
                Select(grid, activity);
                WhenSelectorShown("Form");
                Click(designer, "_mnuAttachInterview");
                Assert.True(activity.Attached);

                string stored = Path.Combine(server.DataFolder, "Resources", "project", "Travel.xml");
                WhenShown<SaveResourceDialog>(d =>
                    {
                        d.ResourceLocationType = ResourceLocationType.Server;
                        d.ServerName = OcServerFixture.Server;
                        d.Credentials = Designer;
                        d.SuggestSaveName = "Travel";
                        ((IButtonControl)d.AcceptButton).PerformClick();
                    });
                Click(designer, "_mnuSaveAs");
                Until(() => File.Exists(stored) && Field<ToolStripItem>(designer, "_mnuSaveAs").Enabled);
                string saved = Describe(grid.Project);
                Close(designer);

                ToolStripMenuItem open = _host.Application.GetFileOpenMenuItem().DropDownItems.OfType<CommandMenuItem>()
                                              .Single(i => i.Command is OpenWorkflowCommand);
                WhenSelectorShown("Travel");
                ProjectDesigner opened = OpenedBy(open.PerformClick);
                Assert.Equal(saved, Describe(Grid(opened).Project));
                Assert.True(((CustomInterviewActivityControl)((ItemContainer)((ItemContainer)Grid(opened)[0])[0])[0]).Attached);
                Close(opened);
            }
        }
    }
}
