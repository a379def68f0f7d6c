namespace Zenleza.OC.Core.CustomProperties
{
	/// <summary>
	/// Specifies an error code in a collection of constants.
	/// </summary>
	public enum ErrorCode
	{
		/// <summary>
		/// The numeric value was outside the specified range.
		/// </summary>
		NumberOutOfRange,

		/// <summary>
		/// The value was not a number.
		/// </summary>
		NotANumber,

		/// <summary>
		/// The name was null or an empty string.
		/// </summary>
		MissingName,

		/// <summary>
		/// The XML root element name was not the expected.
		/// </summary>
		InvalidRootElement
	}
}
