/*
 * Loads a project by its numeric workflow instance id or by workflow name, or starts one by name.
 */
namespace Zenleza.OC.Shared
{
	using System;
    /// <summary>
    /// Summary description for IProjectReader.
    /// </summary>
	public interface IProjectReader : IDisposable
	{				
		IProject LoadProject(long workflowInstanceId);		
        IProject StartProject(string workflowName);		
        IProject LoadProject(string workflowName);		
	}
}
