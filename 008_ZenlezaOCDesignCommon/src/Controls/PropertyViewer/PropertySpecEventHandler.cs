namespace Zenleza.OC.Design.Common.Controls.PropertyViewer {
	/// <summary>
	/// Represents the method that will handle the <see cref="PropertySpecEventHandler"/> event
	/// of a <see cref="PropertyViewerControl"/>
	/// </summary>
	public delegate void PropertySpecEventHandler( object sender , PropertySpecEventArgs e );
}
