using System.Diagnostics;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
    /// <para>Defines plug-in interface.</para>
    /// </summary>
    /// <remarks>
    /// <para>A plug-in is a piece of code that provide specialized feature(s).
    /// All plug-in should implement this interface so that design core and framework
    /// (can be PAB++ framework, VS.NET or NetBeans) will not only know that there is
    /// a plug-in, but also can control the plug-in.</para>
    /// </remarks>
	public interface IPlugin
	{
		/// <summary>
		/// Gets the file version information.
		/// </summary>
		/// <value>The file version info.</value>
		FileVersionInfo FileVersionInfo { get; }

		/// <summary>
		/// Called by framework before loading the plug-in.
		/// <para>Implementation can be a place to initialization plug-in. The framework will only
		/// call after the plug-in instance is created.</para>
		/// </summary>
		/// <param name="application">The application framework.</param>
		/// <param name="loadState">State of the current load.</param>
		void OnBeginLoad(AbstractApplication application, PluginLoadState loadState);

		/// <summary>
		/// Called by framework after the plug-in is loaded.
		/// <para>Implementation can be a place where the plug-in is configured with a particular way.</para>
		/// </summary>
		void OnCompleteLoad();

		/// <summary>
		/// Called by framework before the plug-in is unload.
		/// </summary>
		/// <remarks>
		/// <para>Implementation can be a place where resources are released.</para>
		/// </remarks>
		void OnBeginUnload();

		/// <summary>
		/// Called by framework after the plug-in is unload.
		/// </summary>
		/// <remarks>
		/// <para>Implementation can be a place where resources are released.</para>
		/// </remarks>
		void OnCompleteUnload();
	}
}
