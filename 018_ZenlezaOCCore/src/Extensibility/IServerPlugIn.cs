using Zenleza.OC.Core.Extensibility;

namespace Zenleza.OC.Core.Extensibility
{
    /// <summary>
    /// When implemented, the type to which the backend admin identifies in App.config or Web.config will be 
    /// instantiated and provided the OCServer object and PlugIn object that defines this plug-in. This allows 
    /// the plug-in to create and subscribe to events exposed by the objects in the object model. The only 
    /// required method is HandleEvent which is called as a result of an event occurring in the system for 
    /// which the server plug-in has subscribed to. All parameters and return parameters are optional. The 
    /// event names exposed are identical to the PlugInExtensionPointType values. As with all plug-ins, though, 
    /// the admin must explicitly configure this plug-in in order for it to work.
    /// </summary>
    public interface IServerPlugIn
    {
        /// <summary>
        /// Called after a plug-in object is instantiated but before any events are issued. This method does not 
        /// return a value.
        /// </summary>
        /// <param name="server">OCServer object that plug-in was successfully loaded from.</param>
        /// <param name="plugIn">PlugIn object defining the configured plug-in .This object can be referenced in order to 
        /// access and manage existing event subscriptions to the plug-in.</param>
        void OnLoad(OCServer server, PlugIn plugIn);
      
        /// <summary>
        /// Event handler that is called after all plug-ins are OnLoad-initialized, after which events may be called through HandleEvent
        /// </summary>
        void OnStartupComplete();
      
        /// <summary>
        /// Called when the plug-in will be shutdown. This method does not return a value.
        /// </summary>
        void OnShutdown();
      
        /// <summary>
        /// Returns a bool to the caller. Its meaning is set by the code that raises the event.
        /// Arguments may be empty.
        /// </summary>
        bool HandleEvent(object sender, string eventName, object[] args);
    }
}
