namespace Zenleza.OC.Design.Common.Configuration {
	/// <summary>
	/// The three supported ways to provide the list of known
	/// resources.
	/// </summary>
	public enum ResourceLocationType {
		/// <summary>
		/// Read the resources from a file.
		/// </summary>
		File,

		/// <summary>
		/// Read the resources from a remote host.
		/// </summary>
		Server,

		/// <summary>
		/// No resource location.
		/// </summary>
		None,
	}
}
