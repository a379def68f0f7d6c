/*
 * Base class for extension code that reacts when an interview starts. Subclasses override
 * OnStartInterview and register through ExtensibilityManager.RegisterHook.
 */
using System.Collections;

namespace Zenleza.OC.Core.Extensibility
{
    public class Hook
    {
        public virtual void OnStartInterview(ItemBase item, IDictionary projectVariables, IDictionary userVariables, string[] varNames)
        {
            // Override this method to add custom event handling.
        }

        internal static void FireOnStartInterview(ItemBase item, IDictionary projectVariables, IDictionary userVariables, string[] varNames)
        {
            // Runs hooks in registration order; an exception from one stops the remaining hooks
            // and reaches the caller.
            foreach (Hook hook in OCServer.Instance.Extensibility.Hooks)
            {
                hook.OnStartInterview(item, projectVariables, userVariables, varNames);
            }
        }
    }
}
