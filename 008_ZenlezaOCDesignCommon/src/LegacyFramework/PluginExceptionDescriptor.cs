/*
 * Pairs the exception raised while loading a plug-in with that plug-in's description, as collected
 * by the facade before it throws PluginException.
 */
using System;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
    public class PluginExceptionDescriptor
    {
        private readonly System.Exception _ex;
        private readonly PlugInInfo _plugin;

        public PluginExceptionDescriptor(System.Exception ex, PlugInInfo plugin)
        {
            this._ex = ex;
            this._plugin = plugin;
        }

        public virtual System.Exception Exception
        {
            get { return (this._ex); }
        }

        public virtual PlugInInfo Plugin
        {
            get { return (this._plugin); }
        }

        public override string ToString()
        {
            // Gives the plug-in name followed by the exception's full text. For example, MyPlugin:
            // followed by the exception type, message and stack trace.
            return (this._plugin.PlugInName + ": " + this._ex);
        }
    }
}
