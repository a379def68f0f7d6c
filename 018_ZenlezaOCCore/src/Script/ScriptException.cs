using System;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Script
{
    /// <summary>
    /// Thrown when a script cannot be loaded, compiled or run.
    /// </summary>
    public class ScriptException : OCException
    {
        public ScriptException(string message)
            : base(message)
        {
        }

        public ScriptException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
