namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Defines instance creator plug in interface
	/// </summary>
	public interface ICreatorPlugIn : IPlugin
	{
		/// <summary>
		/// Creates the object.
		/// </summary>
		/// <param name="typeName">Name of the type.</param>
		/// <param name="identifier">The identifier that tells which object to be created.</param>
		object CreateObject(string typeName, object identifier);
	}
}
