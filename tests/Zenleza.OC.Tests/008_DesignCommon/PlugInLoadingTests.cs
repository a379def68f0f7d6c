/*
 * Checks the designer's plug-in loading and menu building against a minimal host. A registry tree
 * under a fresh key lists this test assembly as a plug-in along with type editors and type
 * creators; RegistryPluginAdapter reads that tree and PlugInFacade loads it into a TestHost, while
 * RecordingPlugIn logs each load state it sees. The other tests check that AbstractApplication
 * finds a menu item again by its creator and that a menu item bound to a named command runs that
 * command.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Tests.DesignCommon
{
    /// <summary>
    /// The plug-in that the facade finds in this test assembly; it records each OnBeginLoad.
    /// </summary>
    public class RecordingPlugIn : IPlugin
    {
        /// <summary>
        /// Static, so the test can read what the instance created by the facade recorded; it is
        /// shared by the whole process and cleared before each load.
        /// </summary>
        public static readonly List<PluginLoadState> Loads = new List<PluginLoadState>();

        public FileVersionInfo FileVersionInfo { get { return null; } }

        public void OnBeginLoad(AbstractApplication application, PluginLoadState loadState)
        {
            Loads.Add(loadState);
            if (loadState == PluginLoadState.StartUI)
            {
                application.AddMenuItem(application.GetMenuItem("File"), "Open", "Open", Keys.None, null, this, 0, null);
            }
        }

        public void OnCompleteLoad() { }
        public void OnBeginUnload() { }
        public void OnCompleteUnload() { }
    }

    public class PlugInLoadingTests
    {
        private sealed class TestHost : AbstractApplication
        {
            /// <summary>
            /// Each override returns nothing or does nothing, so only the base class's menu and
            /// command code runs.
            /// </summary>
            public TestHost() : base(new MenuStrip())
            {
            }

            public override Control GetDefaultEditor(object obj, CommandStack commandStack) { return null; }
            public override Control[] GetEditors(object obj, CommandStack commandStack) { return new Control[0]; }
            public override object CreateObject(string typeName, object identifier) { return null; }
            public override void ShowPlugInError(string message, string title, Exception ex) { }
            protected override void ShowToolBar(ToolBar element) { }
            protected override void HideToolBar(ToolBar element) { }
        }

        [Fact]
        public void LoadPlugIns_LoadsTheRegisteredAssembly_AndBuildsTheUiOnlyOnFirstLoad()
        {
            // A GUID-named key under the current user keeps each run apart from other runs; the
            // finally block removes the whole tree.
            string root = @"Software\ZenlezaOcTests\" + Guid.NewGuid().ToString("N");
            try
            {
                using (RegistryKey plugins = Registry.CurrentUser.CreateSubKey(root + @"\Plugins"))
                using (RegistryKey editors = Registry.CurrentUser.CreateSubKey(root + @"\TypeEditors"))
                using (RegistryKey creators = Registry.CurrentUser.CreateSubKey(root + @"\TypeCreators"))
                {
                    using (RegistryKey plugin = plugins.CreateSubKey("interviewEditor"))
                    {
                        // The key's default (unnamed) value holds the path of the assembly to
                        // load.
                        plugin.SetValue(null, typeof(RecordingPlugIn).Assembly.Location);
                    }
                    using (RegistryKey type = editors.CreateSubKey("questionnaire"))
                    {
                        // Under each type key, the value names list that type's editors; the value
                        // data is left empty.
                        type.SetValue("InterviewEditor", string.Empty);
                    }
                    using (RegistryKey type = creators.CreateSubKey("tree"))
                    {
                        // Unknown names no registered plug-in, and the test expects the creators
                        // of this type to come back empty.
                        type.SetValue("Unknown", string.Empty);
                    }

                    RegistryPluginAdapter adapter = new RegistryPluginAdapter(plugins, editors, creators);
                    PlugInInfoCollection infos = adapter.GetPlugIns();
                    // The plug-in is named InterviewEditor, although its key is spelled
                    // interviewEditor.
                    Assert.Equal(new[] { "InterviewEditor" }, infos.GetPlugInNames());
                    Assert.Equal(new[] { "InterviewEditor" }, infos.GetTypeEditors("questionnaire"));
                    Assert.Empty(infos.GetTypeCreators("tree"));

                    TestHost host = new TestHost();
                    // The File menu has to exist before loading, since the plug-in looks it up to
                    // add its item.
                    host.AddMenuItem(null, "File", "File", Keys.None, null, null, 0, null);
                    RecordingPlugIn.Loads.Clear();
                    PlugInFacade.Instance.LoadPlugIns(host, adapter, true);
                    // A second load with the same host and adapter is expected to give
                    // LoadNormally instead of CreateUI and to leave the File menu with a single
                    // item.
                    PlugInFacade.Instance.LoadPlugIns(host, adapter, true);

                    Assert.Equal(new[] { PluginLoadState.CreateUI, PluginLoadState.LoadNormally }, RecordingPlugIn.Loads.ToArray());
                    Assert.IsType<RecordingPlugIn>(PlugInFacade.Instance.GetPlugIn("InterviewEditor"));
                    Assert.Single(host.GetMenuItem("File").DropDownItems);
                }
            }
            finally
            {
                // Passing false means no exception if the tree is already gone.
                Registry.CurrentUser.DeleteSubKeyTree(root, false);
            }
        }

        [Fact]
        public void GetMenuItem_FindsAnItemAddedByItsCreator()
        {
            TestHost host = new TestHost();
            object creator = new object();
            ToolStripMenuItem added = host.AddMenuItem(null, "Tools", "Tools", Keys.None, null, creator, 0, null);

            // The lookup by name and creator finds the item; adding it again through the overload
            // with the extra flag must return that same item and not a second one.
            Assert.Same(added, host.GetMenuItem("Tools", creator));
            Assert.Same(added, host.AddMenuItem(null, "Tools", "Tools", Keys.None, null, creator, 0, true, null));
        }

        private sealed class CountingCommand : ICommand
        {
            /// <summary>
            /// A public counter of Execute calls.
            /// </summary>
            public int Runs;
            public bool ModifiesState { get { return false; } }
            public void Execute() { Runs++; }
        }

        [Fact]
        public void AddMenuItem_ByNamedCommand_RunsTheRegisteredCommandOnClick()
        {
            TestHost host = new TestHost();
            object creator = new object();
            CountingCommand command = new CountingCommand();
            // Registers the command under the name Save for this creator.
            host.Commands.AddNamedCommand(command, creator, "Save");

            // The fifth argument names the command, so clicking the item must run the command
            // registered under Save for the same creator.
            ToolStripMenuItem item = host.AddMenuItem(null, "mnuSave", "Save", Keys.None, "Save", creator, creator, 0);
            item.PerformClick();

            Assert.Equal(1, command.Runs);
        }
    }
}
