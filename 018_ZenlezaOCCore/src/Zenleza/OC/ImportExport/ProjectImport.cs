using System.Xml;
using Zenleza.OC.Core;
using Zenleza.OC.Core.Builders;
using Zenleza.OC.Security;
using System;
using Zenleza.OC.Shared;
using System.Xml.XPath;
using Zenleza.OC.Shared.Eventing;

namespace Zenleza.OC.ImportExport
{
    /// <summary>
    /// Abstract class to provide a common framework for Project Templates.
    /// Project Templates can be imported (loaded into OC).
    /// </summary>
    public abstract class ProjectImport
    {
        /// <summary>
        /// Event when the project is updated/imported.
        /// </summary>
        public event EventHandler<ProjectTemplateImportedEventArgs> ProjectImported;

        /// <summary>
        /// Imports the original project.
        /// </summary>
        public abstract long ImportProject(IProject project, bool activate);

        /// <summary>
        /// Imports the original project.
        /// </summary>
        public virtual long ImportProject(XmlNode projectNode, bool overwrite)
        {
            // Load the project
            XmlProjectReader xmlProjectReader = new XmlProjectReader();

            // The XML node is turned into a Project object before the overload that takes a
            // project does the import.
            Project project = xmlProjectReader.Load(projectNode);

            long oid = ImportProject(project, overwrite);

            // The notice is raised only after the import returns; if the import throws, no event
            // fires.
            OnProjectImported(new ProjectTemplateImportedEventArgs(project, null));

            return oid;
        }

        /// <summary>
        /// Triggers the event when a project has been imported.
        /// </summary>
        /// <param name="args">The <see cref="Zenleza.OC.Shared.Eventing.ProjectTemplateImportedEventArgs"/> instance containing the event data.</param>
        protected void OnProjectImported(ProjectTemplateImportedEventArgs args)
        {
            // With no subscribers the event delegate is null, so it is checked before being
            // invoked.
            if (ProjectImported != null)
            {
                ProjectImported(this, args);
            }
        }
    }
}
