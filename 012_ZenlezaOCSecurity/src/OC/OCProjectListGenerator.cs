/*
 * Wraps another project list generator: startable projects come from the wrapped generator, while
 * resumable projects are always empty. OCSecurityContext installs it around a
 * StandardProjectListGenerator.
 */
using Zenleza.OC.Shared;

namespace Zenleza.OC.Security.OC
{
    internal class OCProjectListGenerator : IProjectListGenerator
    {
        private readonly IProjectListGenerator _internalGenerator;

        public OCProjectListGenerator(IProjectListGenerator internalGenerator)
        {
            this._internalGenerator = internalGenerator;
        }

        public ProjectDescriptor[] GetResumableProjects(string projectType)
        {
            // A new empty array is returned rather than null, so callers can loop over it without
            // a null check.
            return new ProjectDescriptor[0];
        }

        public ProjectDescriptor[] GetStartableProjects(string projectType)
        {
            return this._internalGenerator.GetStartableProjects(projectType);
        }
    }
}
