/*
 * Saves a project through ResourceStore.Save, passing null as the second argument. The constructor
 * rejects a null project and a project whose GetContentEnvironment returns null, so Execute only
 * sees a project that has one. The command is not undoable, and ModifiesState reports false.
 */
using System;

using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    internal class SaveProjectCommand : ICommand
    {
        private readonly IProject _project;

        /// <summary>
        /// Initializes a new instance of <see cref="SaveProjectCommand"/>.
        /// </summary>
        public SaveProjectCommand(IProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            // Checked at construction, so a project with no location fails before any command is
            // queued.
            if (project.GetContentEnvironment() == null)
            {
                throw new NotSupportedException("Cannot save project because it does not have a location. Set the Store property on the ContentId.");
            }
            _project = project;
        }

        public void Execute()
        {
            Nodes.ResourceStore.Save(_project, null);
        }

        public bool ModifiesState
        {
            get { return false; }
        }
    }
}
