namespace Zenleza.OC.Shared
{
	using System;
	using Zenleza.OC.Shared.Eventing;

	/// <summary>
	/// Summary description for IProjectWriter.
	/// </summary>
	public interface IProjectWriter : IDisposable
	{
		/// <summary>
		/// Saves the project.
		/// </summary>
		/// <param name="project">
		/// The project to save.
		/// </param>
		void Save(IProject project);
	}
}
