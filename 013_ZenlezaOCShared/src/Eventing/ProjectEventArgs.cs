/*
 * Event data holding a project that is set at construction and exposed read-only.
 */
using System;
namespace Zenleza.OC.Shared.Eventing
{
    public class ProjectEventArgs : EventArgs
    {
    	private readonly IProject _project;
		
		public ProjectEventArgs(IProject project)
		{
			_project = project;
		}
		
		public IProject Project
		{
			get { return _project; }
		}
    }
}
