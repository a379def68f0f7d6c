/*
 * Drives the workflow editor against an OcServerFixture at OcServerFixture.Server. Projects are
 * saved to, opened from and previewed through the server's resource store, and project types and
 * categories are read from its configuration. This part shares the Host collection fixture and the
 * driving helpers, such as NewProject, ClickMenu, Tree and OnTab, with the rest of
 * WorkflowEditorTests. Each test makes its own fixture in a using block and writes files under its
 * DataFolder. Each dialog is answered by a handler registered with WhenShown before the click that
 * opens it.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.AdminServiceWrapper;
using Zenleza.OC.OCMS.WorkflowEditor;
using Zenleza.OC.OCMS.WorkflowEditor.Components;
using Zenleza.OC.OCMS.WorkflowEditor.Dialogs;
using Zenleza.OC.Tests.Host;
using static Zenleza.OC.Tests.Host.HostDriver;
using Editor = Zenleza.OC.OCMS.WorkflowEditor.Editors.WorkflowEditor;

namespace Zenleza.OC.Tests.WorkflowEditor
{
    /// <summary>
    /// The workflow editor's jobs on the OC server's replacement, typed in as 127.0.0.1.
    /// </summary>
    public partial class WorkflowEditorTests
    {
        /// <summary>
        /// One set of designer credentials is used for every login and save dialog in this part.
        /// </summary>
        private static readonly Credentials Designer = new Credentials("designer", "secret", "", false, false);

        [Fact]
        public void ProjectSavedAsToTheServerOpensFromItSavesBackAndPreviews()
        {
            using (var server = new OcServerFixture())
            {
                Editor editor = NewProject();
                AddPhase(editor).Name = "Review";
                string name = Project(editor).Name;
                // The server stores the project as an XML file named after the project under
                // Resources/project. The test reads that file to see what was saved.
                string stored = Path.Combine(server.DataFolder, "Resources", "project", name + ".xml");
                // Registered before the Save As click, because the save runs to its end inside
                // ClickMenu and the next line reads the stored file straight away.
                WhenShown<SaveResourceDialog>(d =>
                    {
                        d.ResourceLocationType = ResourceLocationType.Server;
                        d.ServerName = OcServerFixture.Server;
                        d.Credentials = Designer;
                        ((IButtonControl)d.AcceptButton).PerformClick();
                    });
                ClickMenu(editor, "mnuFileSaveAs");
                Assert.Contains(">Review<", File.ReadAllText(stored));

                // Answers the open dialog with the server, the designer's user name and password,
                // and the saved project's name.
                WhenPickedOnServer(OcServerFixture.Server, Designer.UserName, Designer.Password, name);
                PlugInMenuItem("openAdvanceWorkflow").PerformClick();
                Application.DoEvents();
                // The editor that Open creates is the last MDI child. NotSame shows a new window
                // was opened rather than the first one being reused.
                Editor opened = _host.Application.GetMainForm().MdiChildren.OfType<Editor>().Last();
                Assert.NotSame(editor, opened);
                Phase phase = (Phase)Project(opened).Children.Cast<object>().Single();
                Assert.Equal("Review", phase.Name);

                // The phase is renamed on the model, and Save must write the new name into the
                // same stored file, not create a new resource.
                phase.Name = "Approval";
                ClickMenu(opened, "mnuFileSave");
                Assert.Contains(">Approval<", File.ReadAllText(stored));

                // The preview shows an AdvancedPrompt, which is simply closed.
                WhenShown<AdvancedPrompt>(d => d.Close());
                ClickMenu(opened, "previewProjectMenuItem");
                // The preview stores a second resource next to the project. It is found as the one
                // file name differing from the project's; Single fails if there is none or more
                // than one.
                string preview = Directory.GetFiles(Path.GetDirectoryName(stored)).Select(Path.GetFileNameWithoutExtension).Single(n => n != name);
                string page = new WebClient().DownloadString("http://" + OcServerFixture.Server + "/RmFrontEnd/Default.aspx?id=" + preview);
                Assert.Contains("Project: " + preview, page);
            }
        }
    
        /// <summary>
        /// Answers the next server login with the fixture's server and Designer. Every server call
        /// that asks for a login needs a new call of this method before it.
        /// </summary>
        private static void WhenLoginShown()
        {
            WhenShown<ServerUserNamePasswordDialog>(d =>
                {
                    d.ServerName = OcServerFixture.Server;
                    d.Credentials = Designer;
                    ((IButtonControl)d.AcceptButton).PerformClick();
                });
        }

        [Fact]
        public void ProjectTypesAndCategoriesOnOfferAreTheServersProjectTypesAndDeleteRemovesAType()
        {
            using (var server = new OcServerFixture())
            {
                // The server offers exactly two types, Permit and Complaint, in that order. Both
                // the custom-properties panel and the category editor are checked against them.
                File.WriteAllText(Path.Combine(server.DataFolder, "Configuration", "ProjectTypes.xml"),
                                  "<ProjectTypes><ProjectType>Permit</ProjectType><ProjectType>Complaint</ProjectType></ProjectTypes>");
                Editor editor = NewProject();
                // Selecting the root node shows the project's property panel, which holds the
                // custom-properties tab.
                Tree(editor).SelectedNode = Tree(editor).Nodes[0];
                Application.DoEvents();
                PrjCustPropEdit customProperties = OnTab<PrjCustPropEdit>(editor, "PrjCustPropEdit");
                WhenLoginShown();
                Find<Button>(customProperties, "_addProjectTypeButton").PerformClick();
                // The panel's private _projectTypes must list the server's types in the server's
                // order. The add click also puts the first type, Permit, into the project's
                // properties.
                Assert.Equal(new[] { "Permit", "Complaint" }, Field<ResourceDescriptor[]>(customProperties, "_projectTypes").Select(t => t.Name));
                Assert.Equal("Permit", Field<ProjectCustomPropertiesWrapper>(customProperties, "_properties").ProjectTypes[0].Name);
                // Pressing Delete on the only row must leave the project with no types.
                PressDeleteOnFirstRow(Find<DataGrid>(customProperties, "_projectTypesGrid"));
                Assert.Equal(0, Field<ProjectCustomPropertiesWrapper>(customProperties, "_properties").ProjectTypes.Count);

                // A design-time project, separate from the editor's, is used to test the
                // Categories property's type editor on its own.
                var project = new Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Project();
                PropertyDescriptor categories = TypeDescriptor.GetProperties(project)["Categories"];
                var categoryEditor = (UITypeEditor)categories.GetEditor(typeof(UITypeEditor));
                var host = new TypeEditorHost(project, categories);
                WhenLoginShown();
                // The first EditValue logs in and is expected to fill _predefinedCategories with
                // the server's project types.
                categoryEditor.EditValue(host, host, new string[0]);
                Assert.Equal(new[] { "Permit", "Complaint" }, Field<System.Collections.Generic.List<string>>(categoryEditor, "_predefinedCategories"));
                // The second login is cancelled, and EditValue is then expected to hand back the
                // value it was given, unchanged.
                WhenShown<ServerUserNamePasswordDialog>(d => ((IButtonControl)d.CancelButton).PerformClick());
                Assert.Equal(new[] { "Permit" }, categoryEditor.EditValue(host, host, new[] { "Permit" }));
            }
        }

        [Fact]
        public void AddProjectTypeAsksTheServerAgainAfterItOfferedNoTypes()
        {
            using (var server = new OcServerFixture())
            {
                string types = Path.Combine(server.DataFolder, "Configuration", "ProjectTypes.xml");
                // The server first offers no types. The add click shows a message box, which its
                // single button closes.
                File.WriteAllText(types, "<ProjectTypes/>");
                Editor editor = NewProject();
                Tree(editor).SelectedNode = Tree(editor).Nodes[0];
                Application.DoEvents();
                PrjCustPropEdit customProperties = OnTab<PrjCustPropEdit>(editor, "PrjCustPropEdit");
                Button add = Find<Button>(customProperties, "_addProjectTypeButton");
                WhenLoginShown();
                // Both handlers are registered before the click, because the login comes first and
                // the message box follows within the same click.
                WhenShown(f => f.GetType().Name == "MessageBoxForm", f => f.Controls.OfType<Button>().Single().PerformClick());
                add.PerformClick();

                // Types now appear on the server. A second click must log in and ask again, rather
                // than keep the earlier empty answer, and then add Permit.
                File.WriteAllText(types, "<ProjectTypes><ProjectType>Permit</ProjectType></ProjectTypes>");
                WhenLoginShown();
                add.PerformClick();
                Assert.Equal("Permit", Field<ProjectCustomPropertiesWrapper>(customProperties, "_properties").ProjectTypes.Cast<ProjectType>().Single().Name);
            }
        }
    }
}
