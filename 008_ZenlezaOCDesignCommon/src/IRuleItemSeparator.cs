namespace Zenleza.OC.Design.Common {
	/// <summary>
	/// Marks a rule item that joins two operands (AND, OR) rather than being one.
	/// </summary>
	public interface IRuleItemSeparator : IRuleItem {
	}
}
