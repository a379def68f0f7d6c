using System;

namespace Zenleza.OC.Core
{
	/// <summary>
	/// Marks a property that the XML project writer saves under the given name. Design-time
	/// properties are read back by the XML project reader; run-time properties are only written.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true)]
	internal sealed class PropertyInfoAttribute : Attribute
	{
		private readonly string _name;
		private readonly PropertyType _propertyType;

		public PropertyInfoAttribute(string name, PropertyType propertyType)
		{
			_name = name;
			_propertyType = propertyType;
		}

		public string Name
		{
			get { return _name; }
		}

		public PropertyType PropertyType
		{
			get { return _propertyType; }
		}

		public PropertyInfoType Type
		{
			get { return _propertyType == PropertyType.DesignTime ? PropertyInfoType.Attribute : PropertyInfoType.RunTimeAttribute; }
		}
	}
}
