namespace Zenleza.OC.Core.Script
{
    /// <summary>
    /// The scope in which the event sink object is declared.
    /// </summary>
    public enum EventSinkScope
    {
        /// <summary>
        /// An event sink object with a singleton scope is instantiated the first time
        /// the scripting environment is loaded. The
        /// event sink object instance is cached and used for subsequent calls.
        /// </summary>
        Singleton = 0,

        /// <summary>
        /// An event sink object with a context scope is instantiated the first time
        /// the scripting environment is loaded. The
        /// event sink object instance is cached in the script execution context and used
        /// for subsequent calls from the same context.
        /// </summary>
        PerContext,

        /// <summary>
        /// An event sink object with request scope is instantiated when the scripting
        /// environment is first loaded in an active instance
        /// or calling to the dependent project item. This event sink object instance
        /// is not cached and is recreated each time the element environment is created.
        /// </summary>
        PerRequest,
    }
}
