/*
 * Marks a property for copying to and from a string dictionary keyed by property name, converting
 * values through a PropertySerializer. Serialize reads the property from the given object and
 * stores the converted string, while Deserialize converts the stored string back and assigns it to
 * the property. When constructed with shouldSerialize false, both methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zenleza.OC.Shared
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertySerializationIncludeAttribute : Attribute
    {
        
        #region Constructors
        
        /// <summary>
        /// The parameterless form uses a new DefaultPropertySerializer and enables serialization.
        /// </summary>
        public PropertySerializationIncludeAttribute()
            : this(new DefaultPropertySerializer(), true)
        {
        }
        
        public PropertySerializationIncludeAttribute(bool shouldSerialize) 
            : this(new DefaultPropertySerializer(), shouldSerialize)
        {
        }

        public PropertySerializationIncludeAttribute(PropertySerializer serializer)
            : this(serializer, true)
        {
        }
        
        public PropertySerializationIncludeAttribute(PropertySerializer serializer, bool shouldSerialize)
        {
            _serializer = serializer;
            _shouldSerialize = shouldSerialize;
        }
        
        #endregion
        
        #region Private Fields
        
        private PropertySerializer _serializer;
        private bool _shouldSerialize;
        
        #endregion

        #region Public Methods

        public void Serialize(PropertyInfo prop, object data, ref IDictionary<string, string> metadata)
        {
            if (_shouldSerialize)
            {
                var prop_name = prop.Name;
                var prop_value = _serializer.Serialize(prop.GetValue(data, null));
        
                // An existing entry is overwritten instead of calling Add, which would throw on a
                // duplicate key.
                if (metadata.ContainsKey(prop_name))
                {
                    metadata[prop_name] = prop_value;
                }
                else
                {
                    metadata.Add(prop_name, prop_value);
                }
            }
        }

        public void Deserialize(PropertyInfo prop, object data, ref IDictionary<string, string> properties)
        {
            if (_shouldSerialize)
            {
                // If the key is missing, the property keeps its current value and no error is
                // raised.
                if (properties.ContainsKey(prop.Name))
                {
                    var jsonData = properties[prop.Name];
                    // The stored string is converted to the property's declared type.
                    var deserialized = _serializer.Deserialize(jsonData, prop.PropertyType);
                    prop.SetValue(data, deserialized, null);
                }
            }
        }

        #endregion
    }
}
