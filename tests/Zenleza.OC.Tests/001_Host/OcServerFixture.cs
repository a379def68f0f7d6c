using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Zenleza.OC.Tests.Host
{
    /// <summary>
    /// Starts the OC admin web services' replacement (stubs/OcServer, built with the tests) over a
    /// fresh data folder. The designer's callers reach it on port 80 of 127.0.0.1, which its
    /// settings file names and some callers fix; a run beside other servers on port 80 goes into
    /// its own network namespace (unshare -n).
    /// </summary>
    public sealed class OcServerFixture : IDisposable
    {
        public const string Server = "127.0.0.1";

        private readonly Process _process;

        public OcServerFixture()
            : this(80)
        {
        }

        private OcServerFixture(int port)
        {
            KeepTestSettings();
            Port = port;
            DataFolder = Path.Combine(Path.GetTempPath(), "ocserver-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);

            var output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            string exe = Path.Combine(output.Parent.Parent.Parent.Parent.Parent.FullName,
                                      "stubs", "OcServer", "bin", output.Parent.Name, output.Name, "OcServer.exe");
            var start = new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\" {2}", exe, DataFolder, port))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            _process = Process.Start(start);
            // What the server writes is read all along, so that a full pipe never stops it.
            var error = new StringBuilder();
            _process.ErrorDataReceived += (sender, e) => { lock (error) { error.AppendLine(e.Data); } };
            _process.BeginErrorReadLine();
            string line = _process.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("OcServer listening"))
            {
                Dispose();
                lock (error)
                {
                    throw new InvalidOperationException("The OcServer did not start on port " + port + ": " + error);
                }
            }
            new Thread(() => _process.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Under Mono, the configuration of System.Web, which the web-service clients start, takes
        /// over the settings of the process and reads the runner's settings file rather than the
        /// test domain's (the designer's, which names the Transfer binding); this starts it
        /// beforehand and gives the domain its own settings back.
        /// </summary>
        private static void KeepTestSettings()
        {
            const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic;
            Type.GetType("System.Web.Configuration.WebConfigurationManager, System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
                .GetMethod("Init", Static).Invoke(null, null);
            Type manager = typeof(ConfigurationManager);
            object own = Activator.CreateInstance(manager.Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true);
            manager.GetField("configSystem", Static).SetValue(null, own);
        }

        /// <summary>
        /// A replacement on a free port, for callers that take the port from the server's documents.
        /// </summary>
        public static OcServerFixture OnFreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return new OcServerFixture(port);
        }

        public int Port { get; private set; }

        public string DataFolder { get; private set; }

        public string Url
        {
            get { return "http://" + Server + ":" + Port; }
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.Kill();
            }
            _process.WaitForExit();
            _process.Dispose();
            Directory.Delete(DataFolder, true);
        }
    }
}
