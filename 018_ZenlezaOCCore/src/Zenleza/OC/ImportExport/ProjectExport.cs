using System.Linq;
using System.Data;
using Zenleza.OC;
using Zenleza.OC.Shared;
using Zenleza.OC.ImportExport.Scripts;

namespace Zenleza.OC.ImportExport
{
    /// <summary>
    /// Creates an instance of a project from the database (does not read it from web service)
    /// </summary>
    public class ProjectExport
    {
        private readonly IDbConnection connection;

        /// <summary>
        /// The connection is only stored here; this class neither opens nor disposes it, so its
        /// lifetime stays with the caller.
        /// </summary>
        public ProjectExport(IDbConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Loads the project.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <returns></returns>
        public IProject ExportProject(string projectName)
        {
            // A new reader is built on every call over the connection given to the constructor, so
            // this class keeps no other state between exports.
            var reader = new Core.Builders.Oc52DatabaseProjectReaderWriter(connection, null);

            return reader.LoadProject(projectName);
        }

    }
}
