/*
 * Signals a failed lookup of a script on the server. Both constructors build the user-facing title
 * and a description formatted from the script name out of the shared resources, pass them to
 * OnlineConsultantCommunicationException, and keep the raw name so handlers can read it from
 * ScriptName without parsing the message.
 */
namespace Zenleza.OC.Design.Common.Exceptions
{
    using System;

    using Zenleza.OC.Design.Common.Properties;

    /// <summary>
    /// The exception that is thrown if a script on the server could not be found.
    /// </summary>
    [Serializable]
    public class ScriptNotFoundException : OnlineConsultantCommunicationException
    {
        /// <summary>
        /// The name of the script that could not be found.
        /// </summary>
        private readonly string _scriptName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptNotFoundException"/> class.
        /// </summary>
        /// <param name="scriptName">
        /// The name of the script that could not be found.
        /// </param>
        public ScriptNotFoundException(string scriptName) : base(Resources.ScriptNotFoundTitle, string.Format(Resources.ScriptNotFoundDescription, scriptName))
        {
            // The name is stored without a check; a null name is accepted and appears as empty
            // text in the formatted description.
            this._scriptName = scriptName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptNotFoundException"/> class.
        /// </summary>
        /// <param name="scriptName">
        /// The name of the script that could not be found.
        /// </param>
        /// <param name="innerException">
        /// The inner exception.
        /// </param>
        public ScriptNotFoundException(string scriptName, Exception innerException) : base(Resources.ScriptNotFoundTitle, string.Format(Resources.ScriptNotFoundDescription, scriptName), innerException)
        {
            // Works like the single-argument constructor, but also passes the cause on as the
            // inner exception for diagnostics.
            this._scriptName = scriptName;
        }

        /// <summary>
        /// Gets the name of the script that could not be found.
        /// </summary>
        public string ScriptName
        {
            get
            {
                return this._scriptName;
            }
        }
    }
}
