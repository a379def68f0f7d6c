using System.Reflection;

namespace Zenleza.OC.Shared.Script {

    /// <summary>
    /// Indicates that this method should not be hooked as an EventHandler.
    /// </summary>
    public class NoEventHookAttribute : EventHookAttribute {

        /// <summary>
        /// Unconditionally vetoes hooking of the decorated method.
        /// </summary>
        public override bool ShouldHook(MemberInfo member) {
            return false;
        }
    }
}
