namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
	/// <summary>
	/// Represents an IFrame element.
	/// </summary>
	public interface IIFrameElement : IElement, Layout.ILayoutable
	{
		/// <summary>
		/// A URL to load to the IFrame.
		/// </summary>
		string Url { get; set; }

		/// <summary>
		/// The variable that the url will be transfered to.
		/// </summary>
		string VariableName { get; set; }

		/// <summary>
		/// Indicates that a project variable is set to the value of VariableName.
		/// </summary>
		bool SetProjectVariable { get; set; }

		/// <summary>
		/// Indicates that a project variable is retreived with the value of VariableName.
		/// </summary>
		bool GetProjectVariable { get; set; }
	}
}
