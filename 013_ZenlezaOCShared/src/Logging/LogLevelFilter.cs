namespace Zenleza.OC.Shared.Logging
{
	public enum LogLevelFilter
	{
		Standard = 1,

		Trace = 2,

		Debug = 3,

		/// <summary>
		/// None!.
		/// </summary>
		None = 0
	}
}
