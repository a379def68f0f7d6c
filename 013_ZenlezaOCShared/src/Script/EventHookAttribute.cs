using System.Reflection;

namespace Zenleza.OC.Shared.Script {

    /// <summary>
    /// Classes decorating methods or properties in event sink classes to customize the event
    /// subscriptions. Should ShouldHook indicate false, the method/eventHandler will not be wired
    /// into the event that the method/eventHandler otherwise would or should handle. 
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public abstract class EventHookAttribute : System.Attribute {

        /// <summary>
        /// Called per candidate member; hooking proceeds only when every EventHookAttribute on the
        /// member returns true.
        /// </summary>
        public abstract bool ShouldHook(MemberInfo member);
    }
}
