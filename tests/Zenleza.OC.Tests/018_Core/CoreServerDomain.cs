/*
 * Builds a throwaway directory under the temp path, copies every DLL from the test's base
 * directory into its bin folder, writes the given scripts and a web.config there, and creates an
 * AppDomain rooted at that directory. Create then instantiates a MarshalByRefObject type inside
 * that domain and returns a proxy to it. Dispose unloads the domain before it deletes the
 * directory.
 */
using System;
using System.IO;
using System.Text;

namespace Zenleza.OC.Tests.Core
{
    /// <summary>
    /// Runs engine code in its own AppDomain laid out like the web application the engine expects:
    /// the assemblies under "bin", a configuration with the Zenleza.OC section and a resource
    /// directory with the scripts given to it.
    /// </summary>
    internal sealed class CoreServerDomain : IDisposable
    {
        private readonly AppDomain _domain;
        private readonly string _root;

        public CoreServerDomain(params string[] scriptFiles)
        {
            // The GUID suffix gives every instance its own root, so repeated or parallel instances
            // never share files.
            _root = Path.Combine(Path.GetTempPath(), "oc-core-" + Guid.NewGuid().ToString("N"));
            string bin = Path.Combine(_root, "bin");
            Directory.CreateDirectory(bin);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(file, Path.Combine(bin, Path.GetFileName(file)));

            string scripts = Path.Combine(_root, "res", "Scripts");
            Directory.CreateDirectory(scripts);
            // scriptFiles is read as name and content pairs. For { "A", "x", "B" } the loop writes
            // A.txt containing x and skips the unpaired trailing B; an empty array writes no
            // scripts.
            for (int i = 0; i + 1 < scriptFiles.Length; i += 2)
                File.WriteAllText(Path.Combine(scripts, scriptFiles[i] + ".txt"), scriptFiles[i + 1], Encoding.Unicode);

            string config = Path.Combine(_root, "web.config");
            File.WriteAllText(config,
                "<configuration><configSections>" +
                "<section name=\"Zenleza.OC\" type=\"Zenleza.OC.Shared.OcConfigurationSection, Zenleza.OC.Shared\" />" +
                "</configSections>" +
                "<Zenleza.OC connectionString=\"Data Source=localhost;Initial Catalog=OC;Integrated Security=True\" resourceDir=\"" +
                Path.Combine(_root, "res") + "\" /></configuration>");

            var setup = new AppDomainSetup
            {
                ApplicationBase = _root + Path.DirectorySeparatorChar,
                PrivateBinPath = "bin",
                ConfigurationFile = config
            };
            _domain = AppDomain.CreateDomain("oc-core", null, setup);
        }

        public T Create<T>() where T : MarshalByRefObject
        {
            // The type's assembly must be loadable from the new domain's bin folder. The caller
            // gets a proxy that crosses the domain boundary, not a local object.
            return (T)_domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
        }

        public void Dispose()
        {
            // The domain is unloaded first so that the assemblies it loaded from the copies are no
            // longer in use. Delete failures are ignored, which can leave the directory behind.
            AppDomain.Unload(_domain);
            try
            {
                Directory.Delete(_root, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
