namespace Zenleza.OC.Shared.Script
{
    /// <summary>
    /// Interface for a script executer factory.
    /// 
    /// Product specific factories need to be instantiated and registered
    /// at application startup.
    /// </summary>
    public interface IScriptExecuterFactory
    {
        /// <summary>
        /// Returns the executer that runs the given script reference for the current item.
        /// </summary>
        IScriptExecuter GetExecuter(IItemBase currentItem, ScriptReference script);
    }
}
