/*
 * Drives the questionnaire editor in the test host against an OcServerFixture. A new questionnaire
 * is opened from the host's menu and a server job is started from the editor's menu. A WhenShown
 * handler fills in and accepts the server dialog, and a timer closes message boxes while
 * collecting their captions. Afterwards the server is checked through a content environment opened
 * with the same server and user, and through its data folder. For Publish and run, a small
 * xdg-open script put first on PATH writes the address it is given to a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.InterviewEditor.Editors;
using Zenleza.OC.OCMS.Plugins.Services.Impl;
using Zenleza.OC.Tests.Host;
using static Zenleza.OC.Tests.Host.HostDriver;

namespace Zenleza.OC.Tests.InterviewEditor
{
    /// <summary>
    /// The questionnaire editor's server jobs on the OC server's replacement: Tools > Generate form
    /// data and Publish and run, the server and login typed into the editor's server dialog.
    /// </summary>
    [Collection("Host")]
    public class FormdataServerTests
    {
        /// <summary>
        /// The same login answers the server dialog and opens the content environments afterwards,
        /// so what the job stored is read back as the same user.
        /// </summary>
        private static readonly Credentials User = new Credentials("designer", "secret", "", false, false);
        private readonly HostFixture _host;

        public FormdataServerTests(HostFixture host)
        {
            _host = host;
            // The main form is shown before each test because the editors are looked up among its
            // MDI children.
            _host.Application.GetMainForm().Show();
        }

        private InterviewTreeForm NewQuestionnaire()
        {
            _host.Application.GetMenuItem("mnuNewInterview", PlugInFacade.Instance.GetPlugIn("InterviewEditor")).PerformClick();
            Application.DoEvents();
            // The editor just created is taken as the last InterviewTreeForm among the main form's
            // MDI children.
            return _host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last();
        }

        /// <summary>
        /// Clicks the editor's menu item, answering the server dialog with this machine; the
        /// captions of the message boxes that the job shows are returned, each box closed.
        /// </summary>
        private static List<string> ClickOnServer(InterviewTreeForm editor, string menuItem)
        {
            // The dialog's handler is registered before the click, because the dialog only opens
            // while the job that the click starts is running.
            WhenShown<ServerUserNamePasswordDialog>(d =>
                {
                    Field<ComboBox>(d, "_serverBox").Text = OcServerFixture.Server;
                    Field<TextBox>(d, "_userNameBox").Text = User.UserName;
                    Field<TextBox>(d, "_passwordBox").Text = User.Password;
                    ((Button)d.AcceptButton).PerformClick();
                });
            var captions = new List<string>();
            // A WinForms timer ticks on the UI thread, so it can close message boxes shown modally
            // while PerformClick is still running; every 50 ms it looks for one.
            using (var closer = new Timer { Interval = 50 })
            {
                closer.Tick += delegate
                    {
                        // Boxes are found by their type name, and only a visible one is taken.
                        // ToList copies OpenForms before the box is closed, so the collection does
                        // not change while it is searched.
                        Form box = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                        if (box != null)
                        {
                            captions.Add(box.Text);
                            box.Close();
                        }
                    };
                closer.Start();
                Field<ToolStripItem>(editor, menuItem).PerformClick();
                // DoEvents lets any waiting ticks run after the job returns; the timer is disposed
                // at the end of the using block, so later boxes are not counted.
                Application.DoEvents();
            }
            return captions;
        }

        [Fact]
        public void GeneratedFormDataIsStoredOnTheExportServerAndListedAndReadBack()
        {
            using (var server = new OcServerFixture())
            {
                InterviewTreeForm editor = NewQuestionnaire();
                try
                {
                    // Generate form data is expected to show exactly one message box.
                    Assert.Single(ClickOnServer(editor, "_mnuGenerateFormData"));

                    // The job must leave at least one file under Exports in the server's data
                    // folder.
                    Assert.NotEmpty(Directory.GetFiles(Path.Combine(server.DataFolder, "Exports")));
                    var environment = (OcRuntimeContentEnvironment)ContentEnvironmentFactory.Instance.Create(OcServerFixture.Server, User);
                    ContentId[] listed = environment.GetList(ContentTypeIds.Formdata, "").ToArray();
                    Assert.NotEmpty(listed);
                    // The first listed id is exported, and its name and friendly name must equal
                    // the definition's name and type, so the listing and the stored item agree.
                    var definition = (FormdataDefinition)environment.ExportContentItem(listed[0]);
                    Assert.Equal(listed[0].Name, definition.Name);
                    Assert.Equal(listed[0].FriendlyName, definition.Type);
                    Assert.NotEmpty(definition.Data);
                }
                finally
                {
                    editor.Close();
                }
            }
        }

        [Fact]
        public void PublishAndRunStoresQuestionnaireFormDataAndWorkflowAndOpensTheRunAddress()
        {
            // A new folder under the temp path holds the xdg-open script; the script writes its
            // first argument into the file named opened.
            string bin = Path.Combine(Path.GetTempPath(), "browser-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(bin);
            string opened = Path.Combine(bin, "opened");
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // The folder is put first on PATH, with a colon separator, so the script is found
            // before any other xdg-open; PATH is restored and the folder deleted in finally.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                using (var server = new OcServerFixture())
                {
                    InterviewTreeForm editor = NewQuestionnaire();
                    IQuestionnaire questionnaire = Field<IQuestionnaire>(editor, "_interview");
                    try
                    {
                        // Publish and run is expected to finish without showing any message box.
                        Assert.Empty(ClickOnServer(editor, "_mnuPublishAndRun"));
                    }
                    finally
                    {
                        // The published questionnaire was never saved to a file: its save prompt is answered No.
                        using (WhenShown(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = DialogResult.No))
                        {
                            editor.Close();
                        }
                    }

                    var environment = ContentEnvironmentFactory.Instance.Create(OcServerFixture.Server, User);
                    // The questionnaire is stored under its own id, and the workflow is stored as
                    // a project under the same id with _Workflow appended.
                    Assert.True(environment.Contains(new ContentId(questionnaire.Id, ContentTypeIds.Questionnaire)));
                    Assert.True(environment.Contains(new ContentId(questionnaire.Id + "_Workflow", ContentTypeIds.Project)));
                    Assert.NotEmpty(Directory.GetFiles(Path.Combine(server.DataFolder, "Exports")));
                    // The script is started outside the test, so the test polls for its file up to
                    // 100 times at 50 ms, about five seconds, before reading it.
                    for (int i = 0; i < 100 && !File.Exists(opened); i++)
                    {
                        System.Threading.Thread.Sleep(50);
                    }
                    // The opened address must contain the workflow project's id.
                    Assert.Contains(questionnaire.Id + "_Workflow", File.ReadAllText(opened));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(bin, true);
            }
        }
    }
}
