using System;

namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Converts one property value to a string and back. Deserialize takes the target type because
	/// the string alone does not carry it.
	/// </summary>
	public abstract class PropertySerializer
	{
		/// <summary>
		/// Initializes a new instance of the PropertySerializer class.
		/// </summary>
		protected PropertySerializer()
		{
		}

		public abstract string Serialize(object data);
		public abstract object Deserialize(string serialization, Type type);
	}
}
