/*
 * Runs the project builder against a local OC server fixture. Scripts are written to a temporary
 * folder, read back as resources and added to a project, then imported to the server, which
 * stores, compiles and lists them. An InfoPath template placed in the server's SharePoint folder
 * is listed, attached to an activity in the project and uploaded with it. Each test creates its
 * own fixture and disposes it at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Tests.Host;

namespace Zenleza.OC.Tests.ProjectBuilder
{
    /// <summary>
    /// The project builder's jobs on the OC server's replacement: scripts picked for a project and
    /// an InfoPath form attached from the SharePoint stand-in, then the project saved to the server.
    /// </summary>
    public class ServerScriptAndInfoPathTests
    {
        /// <summary>
        /// One user for every server call in both tests: environment creation and resource listing
        /// both take it.
        /// </summary>
        private static readonly Credentials User = new Credentials("designer", "secret", "", false, false);

        private static string WriteScript(string folder, string name, string code)
        {
            // The file is named after the script, with the .occsx extension, and
            // GetResourcesFromFiles reads it back from this path.
            string file = Path.Combine(folder, name + ".occsx");
            // The code goes into a CDATA section, so quotes and angle brackets in it need no
            // escaping; name, version and language are attributes.
            new XElement("script", new XAttribute("name", name), new XAttribute("version", "1"), new XAttribute("language", "CSharp"),
                         new XCData(code)).Save(file);
            return file;
        }

        /// <summary>
        /// A project with one transaction and group and no data submit, which would need an attached questionnaire.
        /// </summary>
        private static Project CreateProject(string id)
        {
            var project = new Project { Id = id, Text = id, ContentId = new ContentId(id, ContentTypeIds.Project) };
            var applicant = new Role();
            // The id is asked of the project before AddRole, so it is unique among the roles
            // already added.
            applicant.Id = project.CreateUniqueIdForRole(applicant);
            applicant.Text = "Applicant";
            project.AddRole(applicant);
            var transaction = new Transaction("Transaction1") { Text = id };
            project.Add(transaction);
            // The group sits under the transaction, which is why the InfoPath test reaches it as
            // Children[0].Children[0].
            transaction.Add(new WorkflowGroup("Group1") { Text = id });
            return project;
        }

        [Fact]
        public void ScriptsOfAProjectSavedToTheServerAreStoredCompiledAndListedAndACompileErrorIsReported()
        {
            // A GUID in N format gives each run a fresh folder, which the finally block removes
            // again.
            string folder = Path.Combine(Path.GetTempPath(), "scripts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (var server = new OcServerFixture())
                {
                    var picker = new ResourceSelectorFacade(ContentTypeIds.Script);
                    Project project = CreateProject("Scripted");
                    // Cast and Single expect exactly one ContentId from the one file passed, so
                    // any other count fails the test here.
                    project.Scripts.Add(picker.GetResourcesFromFiles(new[] { WriteScript(folder, "Greeting", "public class Greeting { public string Text() { return \"Hello\"; } }") })
                                              .Cast<ContentId>().Single());
                    IContentEnvironment<IRootnode> environment = ContentEnvironmentFactory.Instance.Create(OcServerFixture.Server, User);

                    // Import saves the whole project with its scripts and returns true on success.
                    Assert.True(environment.Import(project, null));
                    // The server keeps the script as Scripts/Greeting.xml under its data folder,
                    // with the code text inside, so "Hello" is found.
                    Assert.Contains("Hello", File.ReadAllText(Path.Combine(server.DataFolder, "Scripts", "Greeting.xml")));
                    // A compiled assembly in Scripts/bin shows that the script was built when it
                    // was saved.
                    Assert.True(File.Exists(Path.Combine(server.DataFolder, "Scripts", "bin", "Greeting.dll")));
                    // The lower-case filter "greet" still finds "Greeting", and exactly one item
                    // matches; its Tag holds the ContentId.
                    ListViewItem listed = picker.GetResourcesFromServer(OcServerFixture.Server, User, "greet").ListItems.Single();
                    Assert.Equal("Greeting", ((ContentId)listed.Tag).Name);

                    // Broken uses the undefined name missing, so it cannot compile; Greeting stays
                    // in the project and is saved again.
                    project.Scripts.Add(picker.GetResourcesFromFiles(new[] { WriteScript(folder, "Broken", "public class Broken { int Count() { return missing; } }") })
                                              .Cast<ContentId>().Single());
                    // The compile failure comes out as an OcmsFriendlyException or a subclass of
                    // it, not as a false return.
                    OcmsFriendlyException error = Assert.ThrowsAny<OcmsFriendlyException>(() => environment.Import(project, null));
                    // The description carries the compiler's text, which names the undefined
                    // identifier.
                    Assert.Contains("missing", error.Description);
                    // No assembly is written for a script that failed to compile.
                    Assert.False(File.Exists(Path.Combine(server.DataFolder, "Scripts", "bin", "Broken.dll")));
                }
            }
            finally
            {
                // The recursive delete also removes the .occsx files, and it runs after the
                // fixture is disposed.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void InfoPathFormAttachedFromSharePointIsUploadedWithTheProject()
        {
            using (var server = new OcServerFixture())
            {
                // The server lists forms from folders under the SharePoint directory of its data
                // folder; here Travel/Forms holds one template.
                string library = Path.Combine(server.DataFolder, "SharePoint", "Travel", "Forms");
                Directory.CreateDirectory(library);
                // The template is copied from the Data folder of the test output and named
                // template.xsn.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "011_ProjectBuilder", "Data", "Travel.xsn"), Path.Combine(library, "template.xsn"));

                // An empty filter lists every InfoPath form, and Single asserts that the copied
                // template is the only one.
                ListViewItem form = new ResourceSelectorFacade(ContentTypeIds.InfoPath).GetResourcesFromServer(OcServerFixture.Server, User, "").ListItems.Single();
                // The second column shows Travel, the folder above Forms.
                Assert.Equal("Travel", form.SubItems[1].Text);
                Project project = CreateProject("Travel");
                // The activity's own ContentId, Approve, is not the form's; the attach command
                // below links the listed form.
                IInfoPathActivity activity = NodeFactory.Instance.CreateInfoPathActivity(new ContentId("Approve", ContentTypeIds.InfoPath));
                ((INode)project.Children[0].Children[0]).Add((INode)activity);
                // Running the command attaches the form, taken from the item's Tag, to the
                // activity.
                new AttachInterviewCommand(activity, (ContentId)form.Tag).Execute();

                Assert.True(ContentEnvironmentFactory.Instance.Create(OcServerFixture.Server, User).Import(project, null));
                // After upload, template.xsn is a folder: the form is stored unpacked, so its view
                // and manifest are files inside it.
                string uploaded = Path.Combine(server.DataFolder, "Files", "private", "InfoPath", "Travel", "Forms", "template.xsn");
                // view1.xsl contains a field of the Travel form, which shows that the real
                // template content arrived.
                Assert.Contains("my:Destination", File.ReadAllText(Path.Combine(uploaded, "view1.xsl")));
                Assert.True(File.Exists(Path.Combine(uploaded, "manifest.xsf")));
            }
        }
    }
}
