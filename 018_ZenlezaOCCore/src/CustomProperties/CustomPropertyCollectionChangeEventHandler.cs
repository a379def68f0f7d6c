namespace Zenleza.OC.Core.CustomProperties
{
	/// <summary>
	/// Represents the method that will handle a change of a custom property collection.
	/// </summary>
	public delegate void CustomPropertyCollectionChangeEventHandler(object sender, CustomPropertyCollectionChangeEventArgs e);
}
