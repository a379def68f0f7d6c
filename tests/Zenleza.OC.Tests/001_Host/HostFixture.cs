using System;
using System.IO;
using Microsoft.Win32;
using Zenleza.OC.OCMS;
using Zenleza.OC.OCMS.Plugins.Services.Impl;

namespace Zenleza.OC.Tests.Host
{
    /// <summary>
    /// Starts the host as Program.Main does, with the settings in a fresh folder (two languages
    /// on offer) and the plug-ins that sit beside the tests registered under a test registry key.
    /// </summary>
    public sealed class HostFixture : IDisposable
    {
        public const string RegistryRoot = @"Software\Zenleza\OCMS.Tests";

        private readonly string _configFolder;

        public HostFixture()
        {
            _configFolder = Path.Combine(Path.GetTempPath(), "ocms-host-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configFolder);
            Directory.CreateDirectory(Path.Combine(_configFolder, "Zenleza", "OCMS"));
            File.WriteAllText(Path.Combine(_configFolder, "Zenleza", "OCMS", "Ocms.xml"),
                "<root><Cultures><SupportedCulture>en</SupportedCulture><SupportedCulture>de</SupportedCulture></Cultures></root>");

            ConfigurationService.Instance.LoadReload();
            Application = new OcmsApplication();

            Registry.CurrentUser.DeleteSubKeyTree(RegistryRoot, false);
            using (RegistryKey rootKey = Registry.CurrentUser.CreateSubKey(RegistryRoot))
            {
                Application.LoadPlugIns(Program.RegisterPlugIns(rootKey, AppDomain.CurrentDomain.BaseDirectory));
            }
        }

        public OcmsApplication Application { get; private set; }

        public void Dispose()
        {
            Application.GetMainForm().Dispose();
            Registry.CurrentUser.DeleteSubKeyTree(RegistryRoot, false);
            Directory.Delete(_configFolder, true);
        }
    }
}
