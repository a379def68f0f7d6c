/*
 * Declares how a client gets the projects it can start and the projects it can resume, each
 * filtered by a projectType string.
 */
namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Provides a method for retreiving a startable project and one for resuming projects.
	/// These two methods returns a list of names and ids that can be used on the client platform.
	/// </summary>
    public interface IProjectListGenerator
    {
		ProjectDescriptor[] GetStartableProjects(string projectType);

        ProjectDescriptor[] GetResumableProjects(string projectType);
    }
}
