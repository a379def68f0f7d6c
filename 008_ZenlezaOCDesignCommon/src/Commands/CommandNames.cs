namespace Zenleza.OC.Design.Common.Commands {
	/// <summary>
	/// Defines common command targets for plugins.
	/// </summary>
	/// <remarks>
	/// These values need to be unique within the designer framework.
	/// By defining them all in one place, we can easily take care of
	/// that requirement.
	/// </remarks>
	public static class CommandNames {
		/// <summary>
		/// The Save command.
		/// </summary>
		public const string Save = "save";
	}
}
