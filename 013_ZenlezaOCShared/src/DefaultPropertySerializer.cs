using System;

namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Handles only strings and enums. Any other type throws ArgumentException in both directions.
	/// </summary>
	public class DefaultPropertySerializer : PropertySerializer
	{
		/// <summary>
		/// Default behavior for strings is to return the string as the serialized form. 
		/// This is appropriate for most cases but special behavior may be defined by
		/// inheriting PropertySerializer and overriding this method.
		/// </summary>
		/// <param name="data">The data to be serialized.</param>
		/// <returns>A string that is the serialization of 'data'.</returns>
		public override string Serialize(object data)
		{
			// Null stays null; it does not become an empty string.
			if (data == null)
			{ return null; }

			if (data is string)
			{ return (string) data; }

			// Produces the member name, which Enum.Parse below reads back.
			if (data is Enum)
			{ return ((Enum)data).ToString(); }

			throw new ArgumentException(string.Format("Cannot convert data of type '{0}' to string.", data.GetType()), "data");
		}

		public override object Deserialize(string serialization, Type type)
		{
			if (type == null)
			{ throw new ArgumentNullException("type"); }

			if (type == typeof (String))
			{ return serialization; }

			// Enum.Parse is case-sensitive here. It throws on null or an unknown name and also
			// accepts numeric text.
			if (type.IsEnum)
			{ return Enum.Parse(type, serialization); }

			throw new ArgumentException(string.Format("Cannot deserialize data to type '{0}' to string.", type), "type");
		}
	}
}
