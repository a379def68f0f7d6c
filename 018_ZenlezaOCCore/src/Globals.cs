/*
 * Gathers process-wide server settings behind static members of a class that cannot be
 * instantiated. Most members read through Config, which returns the configuration section held by
 * OcConfiguration.Instance. The file version of the assembly holding OCServer is read once and
 * cached in a field that VersionCode and FullVersion share. Server parameters are copied once into
 * a dictionary that is then reused. The script directory is fixed at type initialization under the
 * application base directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
    public class Globals
    {
        internal const string ScriptDirName = "Scripts";


        private static IDictionary<string, string> _serverParameters;
        private static readonly string scriptDir;
        private static readonly object staticSyncRoot;
        private static Version fullVersion;

        static Globals()
        {
            staticSyncRoot = new object();
            scriptDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ScriptDirName);
        }

        private Globals() { }

        public static OcConfigurationSection Config
        {
            get
            {
                return OcConfiguration.Instance.ConfigurationSection;
            }
        }

        internal static string VersionCode
        {
            get
            {
                if (fullVersion == null)
                {
                    // The second null check inside the lock stops concurrent first callers from
                    // each parsing the version again; whichever of VersionCode or FullVersion runs
                    // first fills the shared field.
                    lock (staticSyncRoot)
                    {
                        if (fullVersion == null)
                        {
                            fullVersion = new Version(
                                System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(OCServer).Assembly.Location).
                                    FileVersion);
                        }
                    }
                }
                return string.Format("{0}.{1}", fullVersion.Major, fullVersion.Minor);
            }
        }

        internal static string FullVersion
        {
            get
            {
                if (fullVersion == null)
                {
                    lock (staticSyncRoot)
                    {
                        if (fullVersion == null)
                        {
                            fullVersion = new Version(
                                System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(OCServer).Assembly.Location).
                                    FileVersion);
                        }
                    }
                }
                return fullVersion.ToString();
            }
        }

        internal static string ScriptDir
        {
            get { return scriptDir; }
        }

        internal static int LogLevel
        {
            get { return Config.LogLevel; }
        }

        internal static int ErrorLevel
        {
            get { return Config.ErrorLevel; }
        }

        internal static IDictionary<string, string> ServerParameters
        {
            get
            {
                if (_serverParameters == null)
                {
                    // Built on first access and never rebuilt, so later configuration changes are
                    // not reflected; when no parameters are configured, callers get an empty
                    // dictionary rather than null.
                    _serverParameters = Config.ServerParameters == null ? new Dictionary<string, string>() : Config.ServerParameters.ToDictionary();
                }

                return _serverParameters;
            }
        }

        public static string GetResourceDir() 
        {
            string resourcedir = Config.ResourceDir;
            // A null or an empty setting both give null, so callers need only a null check.
            if (!string.IsNullOrEmpty(resourcedir))
            {
                return resourcedir;
            }
            return null;
        }
    }
}
