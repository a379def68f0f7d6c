namespace Zenleza.OC.Design.Common.Controls.PropertyViewer {
	/// <summary>
	/// A delegate to be invoked just before a <see cref="ConstructedPropertyDescriptor"/> has been
	/// created.
	/// </summary>
	/// <param name="sender">The object that raised this event.</param>
	/// <param name="e">The <see cref="PropertyDescriptorCancelEventArgs"/> object that contains
	/// data for this event.</param>
	public delegate void ConstructingPropertyDescriptorEventHandler( object sender , PropertyDescriptorCancelEventArgs e );
}
