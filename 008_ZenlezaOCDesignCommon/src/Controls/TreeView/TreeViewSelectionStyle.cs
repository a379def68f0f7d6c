namespace Zenleza.OC.Design.Common.Controls.TreeView {
	/// <summary>
	/// Indicates the type of selection that is possible in a SelectionTreeView.
	/// </summary>
	public enum TreeViewSelectionStyle {
		/// <summary>
		/// Any number of nodes may be selected.
		/// </summary>
		Multi,

		/// <summary>
		/// More than one node may be selected,
		/// but all selected nodes must have the
		/// same parent.
		/// </summary>
		SameParentOnly,

		/// <summary>
		/// Only one node may be selected at a time.
		/// </summary>
		Single,

		/// <summary>
		/// Nodes are picked by ticking their check boxes.
		/// </summary>
		Tagged,
	}
}
