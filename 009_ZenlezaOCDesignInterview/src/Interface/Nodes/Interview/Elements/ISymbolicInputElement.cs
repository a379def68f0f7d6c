namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
	/// <summary>
	/// Represents a Symbolic Input element.
	/// </summary>
	public interface ISymbolicInputElement : IInputElement, Layout.ILayoutable
	{
		/// <summary>
		/// Option element to be default choice.
		/// </summary>
		IOption DefaultOption { get; set; }

		/// <summary>
		/// Specifies if the user is required to enter (select) valid value in the element or not.
		/// </summary>
		RequiredChoices Required { get; set; }
	}
}
