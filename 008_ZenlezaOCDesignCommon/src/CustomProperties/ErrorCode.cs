/*
 * Error kinds reported for custom properties, such as bad numbers or names.
 */
namespace Zenleza.OC.Design.Common.CustomProperties {
	public enum ErrorCode {
		NumberOutOfRange,
		NotANumber,
		MissingName,
		InvalidRootElement,
	}
}
