namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Defines the interface of persisting control.
	/// </summary>
	public interface IPersistableControl
	{
		/// <summary>
		/// Persist the control content(s) and return the result of persisting.
		/// </summary>
		/// <returns>
		/// Status information.
		/// </returns>
		StatusInfo Persist();
	}
}
