/*
 * Copies an object's public properties to and from a string dictionary by reflection. Only
 * properties marked with PropertySerializationIncludeAttribute take part, and that attribute does
 * the per-property reading and writing. The constructor is private, so the shared Instance field
 * is how callers get one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zenleza.OC.Shared
{
	public class PropertyDictionarySerializer
	{
		/// <summary>
		/// Initializes a new instance of the PropertyDictionarySerializer class.
		/// </summary>
		private PropertyDictionarySerializer()
		{
		}

		public IDictionary<string, string> Serialize(object obj)
		{
			// Unlike Deserialize, obj is not checked here, so a null obj throws
			// NullReferenceException at this call.
			PropertyInfo[] properties = obj.GetType().GetProperties();
			IDictionary<string, string> retVal = new Dictionary<string, string>();

			foreach (PropertyInfo info in properties)
			{
				PropertySerializationIncludeAttribute attribute =
					(Attribute.GetCustomAttribute(info, typeof(PropertySerializationIncludeAttribute))) as PropertySerializationIncludeAttribute;

				if (attribute == null)
				{ continue; }

				// The dictionary is passed by ref, so the attribute writes its entries into the
				// dictionary this method returns.
				attribute.Serialize(info, obj, ref retVal);
			}

			return retVal;
		}

		public void Deserialize(object obj, IDictionary<string, string> properties)
		{
			if (obj == null)
			{ throw new ArgumentException("Cannot deserialize into a null object reference.", "obj"); }

			if (properties == null)
			{ throw new ArgumentException("Cannot deserialize from a null reference property dictionary.", "properties"); }

			PropertyInfo[] objProperties = obj.GetType().GetProperties();

			foreach (PropertyInfo info in objProperties)
			{
				PropertySerializationIncludeAttribute attribute =
					(Attribute.GetCustomAttribute(info, typeof(PropertySerializationIncludeAttribute)))
					as PropertySerializationIncludeAttribute;

				if (attribute == null)
				{ continue; }

				// Properties without the attribute are left unchanged. Which dictionary keys are
				// read, and what happens when one is missing, is up to the attribute.
				attribute.Deserialize(info, obj, ref properties);
			}

		}

		public static PropertyDictionarySerializer Instance = new PropertyDictionarySerializer();
	}
}
