using System.Collections.Generic;
using Zenleza.OC.Shared;

namespace Zenleza.DataExport
{
    /// <summary>
    /// Context used when exporting in export server
    /// </summary>
    public class ExportServerContext : IPlugInContext
    {
        /// <summary>
        /// Creates a new export server context, with the specified project variables and no user variables.
        /// </summary>
        /// <param name="projectVariables">The project variables.</param>
        /// <param name="projectId">The project id.</param>
        public ExportServerContext(
               IDictionary<string, string> projectVariables, int projectId)
            : this(projectVariables, new Dictionary<string, string>(), projectId)
        {
        }
        public int ProjectId
        {
            get;
            private set;
        }
        /// <summary>
        /// Creates a new dataexport context, with the specified project variables and user variables.
        /// </summary>
        /// <param name="projectVariables">The project variables.</param>
        /// <param name="userVariables">The user variables.</param>
        /// <param name="projectId">The project id.</param>
        public ExportServerContext(
               IDictionary<string, string> projectVariables, IDictionary<string, string> userVariables,
               int projectId)
        {
            ProjectId = projectId;
            // Both dictionaries are kept by reference, so the caller's later changes are visible
            // here.
            this.projectVariables = projectVariables;
            this.userVariables = userVariables;
        }

        /// <summary>
        /// Gets the project variables.
        /// </summary>
        /// <returns>A dictionary containing all of the project variables.</returns>
        public IDictionary<string, string> GetProjectVariables()
        {
            return this.projectVariables;
        }

        /// <summary>
        /// Gets the user variables.
        /// </summary>
        /// <returns>A dictionary containing all of the user variables.</returns>
        public IDictionary<string, string> GetUserVariables()
        {
            return this.userVariables;
        }

        /// <summary>
        /// Project variables.
        /// </summary>
        readonly IDictionary<string, string> projectVariables;

        /// <summary>
        /// User variables.
        /// </summary>
        readonly IDictionary<string, string> userVariables;
    }
}
