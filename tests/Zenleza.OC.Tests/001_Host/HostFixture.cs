using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS;
using Zenleza.OC.OCMS.Plugins.Services.Impl;

namespace Zenleza.OC.Tests.Host
{
    /// <summary>
    /// Starts the host as Program.Main does, with the settings in a fresh folder (two languages
    /// on offer) and the plug-ins that sit beside the tests registered under the designer's key,
    /// where 010 reads its settings. The test run keeps Mono's registry apart from the user's by
    /// its own HOME (see .ci/run).
    /// </summary>
    public sealed class HostFixture : IDisposable
    {
        private readonly string _configFolder;

        public HostFixture()
        {
            _configFolder = Path.Combine(Path.GetTempPath(), "ocms-host-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configFolder);
            // Web addresses that the designer opens (help links, previews) go to no real browser.
            Environment.SetEnvironmentVariable("BROWSER", "true");
            Directory.CreateDirectory(Path.Combine(_configFolder, "Zenleza", "OCMS"));
            File.WriteAllText(Path.Combine(_configFolder, "Zenleza", "OCMS", "Ocms.xml"),
                "<root><Cultures><SupportedCulture>en</SupportedCulture><SupportedCulture>de</SupportedCulture></Cultures></root>");
            Start();
        }

        public OcmsApplication Application { get; private set; }

        /// <summary>
        /// Kept apart from the constructor: compiling a method that names the configuration
        /// service fixes its settings folder, which must happen after the folder is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Start()
        {
            ConfigurationService.Instance.LoadReload();
            Application = new OcmsApplication();

            // The plug-in facade loads once per process; other tests may have used it already.
            SetPlugInsLoaded(false);

            using (RegistryKey rootKey = Registry.CurrentUser.CreateSubKey(Program.RegistryRoot))
            {
                Application.LoadPlugIns(Program.RegisterPlugIns(rootKey, AppDomain.CurrentDomain.BaseDirectory));
            }
        }

        private static void SetPlugInsLoaded(bool loaded)
        {
            typeof(PlugInFacade).GetField("_plugInsLoaded", BindingFlags.Instance | BindingFlags.NonPublic)
                                .SetValue(PlugInFacade.Instance, loaded);
        }

        public void Dispose()
        {
            SetPlugInsLoaded(false);
            Application.GetMainForm().Dispose();
            Directory.Delete(_configFolder, true);
        }
    }
}
