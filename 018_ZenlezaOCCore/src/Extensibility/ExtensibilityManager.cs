/*
 * Loads the configured server plugins once, at construction, and keeps them by name. Later it
 * tells each plugin that startup has finished or that the server is shutting down. It also holds
 * hooks registered at runtime, which Hook.FireOnStartInterview reads through Hooks.
 */
using System.Collections;
using System.Web;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Logging;


namespace Zenleza.OC.Core.Extensibility
{
    public class ExtensibilityManager
    {
        private readonly ArrayList _hooks = new ArrayList();
        private readonly PlugInCollection _plugIns = new PlugInCollection();

        internal ExtensibilityManager(OCServer server)
        {
            using (ITraceSourceProxy traceSource = Tracing.GetSourceRegion("ExtensibilityManager.Ctor"))
            {
                PluginElementCollection pluginConfigs = Globals.Config.Plugins;
                if (pluginConfigs == null)
                {
                    traceSource.TraceInformation("No plugins configured.");
                    return;
                }

                traceSource.TraceInformation("Plugins configured. Creating.");
                PlugIn plugIn;
                foreach (PluginElement currPluginConfig in pluginConfigs)
                {
                    // OnLoad runs before the plugin is stored, so a plugin whose OnLoad throws is
                    // never registered and the exception leaves the constructor. A later plugin
                    // with the same name replaces the earlier entry, which then receives no
                    // startup or shutdown call.
                    plugIn = PlugIn.CreateFromConfiguration(currPluginConfig);
                    // Null means loading failed while that plugin's exceptions were suppressed, so
                    // it is skipped and never notified.
                    if (plugIn == null)
                    {
                        continue;
                    }

                    // Call the plugin
                    plugIn.Implementation.OnLoad(server, plugIn);

                    // Register
                    _plugIns[currPluginConfig.Name] = plugIn;
                }
            }
        }

        internal IList Hooks
        {
            get { return _hooks; }
        }

        public PlugInCollection PlugIns
        {
            get { return _plugIns; }
        }

        /// <summary>
        /// Has no duplicate check, so a hook registered twice runs twice per event.
        /// </summary>
        public void RegisterHook(Hook hook)
        {
            _hooks.Add(hook);
        }

        /// <summary>
        /// Hashtable order, not configuration order, decides which plugin is notified first; an
        /// exception from one stops the rest.
        /// </summary>
        internal void StartupComplete()
        {
            foreach (PlugIn plugIn in PlugIns)
            {
                plugIn.Implementation.OnStartupComplete();
            }
        }

        internal void Shutdown()
        {
            foreach (PlugIn plugIn in PlugIns)
            {
                plugIn.Implementation.OnShutdown();
            }
        }
    }
}
