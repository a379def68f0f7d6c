namespace Zenleza.OC.Design.Common.Controls.PropertyViewer {
	/// <summary>
	/// A delegate to be invoked after a <see cref="ConstructedPropertyDescriptor"/> has been
	/// created.
	/// </summary>
	/// <param name="sender">The object that raised this event.</param>
	/// <param name="e">The <see cref="PropertyDescriptorEventArgs"/> object that contains
	/// data for this event.</param>
	public delegate void ConstructedPropertyDescriptorEventHandler( object sender , PropertyDescriptorEventArgs e );
}
