using System.Collections.Generic;

namespace Zenleza.DataExport
{
    /// <summary>
    /// The context in which a plug-in runs an export: the variables it may read.
    /// </summary>
    public interface IPlugInContext
    {
        /// <summary>
        /// Gets the project variables.
        /// </summary>
        /// <returns>A dictionary containing all of the project variables.</returns>
        IDictionary<string, string> GetProjectVariables();

        /// <summary>
        /// Gets the user variables.
        /// </summary>
        /// <returns>A dictionary containing all of the user variables.</returns>
        IDictionary<string, string> GetUserVariables();
    }
}
