/*
 * Drives the running designer through the HostFixture passed to the constructor. The tests check
 * that each editor plug-in assembly found beside the tests adds items under the File menu's New
 * and Open entries, and that a recent-resource entry survives ConfigurationService.Save followed
 * by LoadReload. They also check how the recent list orders, merges and caps entries, that a
 * language picked in the Options dialog is written to Ocms.xml, and that an exception raised
 * through Application.ThreadException is shown in a message box while the main form stays open.
 * They share process-wide singletons and the thread culture, so the tests that change culture
 * restore it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Domain;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.Commands;
using Zenleza.OC.OCMS.Plugins.Dialogs;
using Zenleza.OC.OCMS.Plugins.RecentInformation;
using Zenleza.OC.OCMS.Plugins.Services.Impl;

namespace Zenleza.OC.Tests.Host
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, never in parallel. That matters
    /// here because every test touches the same ConfigurationService, RecentInfoContainer and
    /// LocalizationFacade instances and the current thread's culture.
    /// </summary>
    [Collection("Host")]
    public class HostTests
    {
        /// <summary>
        /// The editor plug-ins by registered name and assembly; those built so far sit beside the
        /// tests.
        /// </summary>
        private static readonly Dictionary<string, string> EditorPlugIns = new Dictionary<string, string>
            {
                { "InterviewEditor", "Zenleza.OC.OCMS.InterviewEditor" },
                { "ProjectBuilder", "Zenleza.OC.OCMS.ProjectBuilder" },
                { "WorkflowEditor", "Zenleza.OC.OCMS.WorkflowEditor" }
            };

        private readonly HostFixture _host;

        public HostTests(HostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void EachPlugInBesideTheProgramAddsItsNewAndOpenItems()
        {
            ToolStripMenuItem fileNew = _host.Application.GetFileNewMenuItem();
            ToolStripMenuItem fileOpen = _host.Application.GetFileOpenMenuItem();
            Assert.Same(_host.Application.GetMenuItem("File"), fileNew.OwnerItem);
            Assert.Same(_host.Application.GetMenuItem("File"), fileOpen.OwnerItem);

            // Only plug-ins whose DLL is present are expected, so the test passes whichever
            // editors were built. The count must still equal GetPlugInNames exactly, so it fails
            // if an extra plug-in loads or a present one is missing.
            string[] present = EditorPlugIns.Where(p => File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, p.Value + ".dll")))
                                            .Select(p => p.Key).ToArray();
            Assert.Equal(present.Length, PlugInFacade.Instance.GetPlugInNames().Length);

            foreach (string name in present)
            {
                IPlugin plugIn = PlugInFacade.Instance.GetPlugIn(name);
                Assert.NotNull(plugIn);
                // A plug-in counts as contributing an item when the item's command type lives in
                // the plug-in's assembly (see IsFrom). One such item is required under New and one
                // under Open.
                Assert.Contains(fileNew.DropDownItems.OfType<CommandMenuItem>(), i => IsFrom(i, plugIn));
                Assert.Contains(fileOpen.DropDownItems.OfType<CommandMenuItem>(), i => IsFrom(i, plugIn));
            }
        }

        [Fact]
        public void RecentEntryIsKeptWhenTheConfigurationIsSavedAndLoaded()
        {
            RecentInfoItem item = RecentInfoContainer.CreateRecentInfoItemFromContentIdInfo(
                "Survey", "server1", "/Surveys/Survey", new Credentials("user", "secret", null, false, false));
            _host.Application.AddResourceToList(item);

            // Saving and then reloading makes the entry go through the persisted configuration
            // rather than staying only in memory.
            ConfigurationService.Instance.Save();
            ConfigurationService.Instance.LoadReload();

            RecentInfoItem kept = RecentInfoContainer.GetRecentInfoItems("Zenleza.OC.Tests").Single();
            // The friendly name joins the resource name and the server with " - ", and the
            // password must survive the round trip.
            Assert.Equal("Survey - server1", kept.FriendlyName);
            Assert.Equal("server1", kept.ServerName);
            Assert.Equal("secret", kept.Credentials.Password);
        }

        [Fact]
        public void ReopenedResourceMovesToTheTopOnceAndTheListKeepsTen()
        {
            RecentInfoItem first = RecentInfoContainer.CreateRecentInfoItemFromContentIdInfo("A", null, "/tmp/a.xml", null);
            RecentInfoItem second = RecentInfoContainer.CreateRecentInfoItemFromContentIdInfo("B", null, "/tmp/b.xml", null);
            // This test writes to its own list, "Recent.Order", so it stays apart from the list
            // the other recent-entry test checks.
            _host.Application.AddResourceToList(first, null, "Recent.Order");
            _host.Application.AddResourceToList(second, null, "Recent.Order");
            // The path differs from the first entry's only in letter case. The expected result, a
            // then B, shows that this counts as the same resource: the old "A" entry is dropped
            // and the new entry goes to the top, with the newest entry first.
            _host.Application.AddResourceToList(
                RecentInfoContainer.CreateRecentInfoItemFromContentIdInfo("a", null, "/tmp/A.xml", null), null, "Recent.Order");

            Assert.Equal(new[] { "a", "B" }, RecentInfoContainer.GetRecentInfoItems("Recent.Order").Select(i => i.Name));

            // Adding nine more entries on top of the two gives eleven. The list keeps ten, so the
            // oldest entry, B, is dropped and "a" becomes the last one kept.
            for (int i = 0; i < 9; i++)
            {
                _host.Application.AddResourceToList(
                    RecentInfoContainer.CreateRecentInfoItemFromContentIdInfo("N" + i, null, "/tmp/n" + i + ".xml", null), null, "Recent.Order");
            }
            Assert.Equal(10, RecentInfoContainer.GetRecentInfoItems("Recent.Order").Count);
            Assert.Equal("a", RecentInfoContainer.GetRecentInfoItems("Recent.Order").Last().Name);
        }

        [Fact]
        public void LanguageChosenInOptionsIsSavedToOcmsXml()
        {
            // Applying the option changes the thread's UI culture, so it is saved here and
            // restored in finally.
            CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // Reloading first starts the dialog from the saved configuration rather than from
                // what earlier tests left in memory.
                ConfigurationService.Instance.LoadReload();
                using (Options options = new Options())
                {
                    options.Show();
                    // The combo box is found by its control name, searching all nested controls.
                    // Its DataSource is the array of LanguageInformation it offers.
                    ComboBox languages = options.Controls.Find("_activeLanguageCombo", true).OfType<ComboBox>().Single();
                    languages.SelectedItem = ((LanguageInformation[])languages.DataSource).Single(l => l.Culture.Name == "de");
                    ((IButtonControl)options.AcceptButton).PerformClick();
                }

                // Clicking the accept button only changes the in-memory setting; Save is what
                // writes Ocms.xml, which is then read back from the settings location.
                ConfigurationService.Instance.Save();

                XElement saved = XElement.Load(LocationStaticClass.CombinePathForSetting("Ocms.xml"));
                Assert.Equal("de", saved.Element("Cultures").Element("ActiveCulture").Value);
            }
            finally
            {
                // The active culture is reset to "en". Clearing DefaultThreadCurrentUICulture
                // means threads started later no longer default to the chosen language.
                LocalizationFacade.Instance.ActiveCulture = CultureInfo.GetCultureInfo("en");
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                CultureInfo.DefaultThreadCurrentUICulture = null;
            }
        }

        [Fact]
        public void ExceptionThatReachesTheMessageLoopIsShownAndTheDesignerStaysOpen()
        {
            // Starting a program at a random file name in the temp folder fails, which gives a
            // real Win32Exception to raise through the message loop handler below.
            Win32Exception error = Assert.Throws<Win32Exception>(
                () => new StartExternalProgramCommand(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).Execute());
            string shown = null;
            // As Program.Main does before it runs the message loop.
            Application.ThreadException += _host.Application.ShowThreadException;
            try
            {
                // The message box is modal and blocks, so the callback must be registered before
                // the exception is raised. The form is recognised by its type name, its text is
                // read from its private msgbox_text field, and it is then closed so the call can
                // return.
                HostDriver.WhenShown(f => f.GetType().Name == "MessageBoxForm", f =>
                    {
                        shown = HostDriver.Field<string>(f, "msgbox_text");
                        f.Close();
                    });
                // OnThreadException raises the ThreadException event, which calls
                // ShowThreadException.
                Application.OnThreadException(error);
            }
            finally
            {
                // The handler is detached so that later tests do not show message boxes.
                Application.ThreadException -= _host.Application.ShowThreadException;
            }

            Assert.Contains(error.Message, shown);
            Assert.False(_host.Application.GetMainForm().IsDisposed);
        }

        /// <summary>
        /// Menu items with no command never count as coming from a plug-in.
        /// </summary>
        private static bool IsFrom(CommandMenuItem item, IPlugin plugIn)
        {
            return item.Command != null && item.Command.GetType().Assembly == plugIn.GetType().Assembly;
        }
    }
}
