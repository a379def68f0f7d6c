namespace Zenleza.OC.Core
{
	/// <summary>
	/// How a marked property is kept in the project XML.
	/// </summary>
	internal enum PropertyInfoType
	{
		/// <summary>
		/// Written and read back as an Attributes/Attribute element.
		/// </summary>
		Attribute,

		/// <summary>
		/// Run-time state: written, but not set again when a project is read.
		/// </summary>
		RunTimeAttribute
	}
}
