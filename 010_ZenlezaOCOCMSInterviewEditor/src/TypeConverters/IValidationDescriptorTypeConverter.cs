/*
 * Lets the property grid edit a validation as text. Any non-blank text becomes a new
 * ValidationDescriptor; ConvertTo shows the object's ToString.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
    /// <summary>
    /// Shows a validation as its call text ("isDate" or "inRange(1,10)") and reads such a text
    /// back; an empty text means no validation.
    /// </summary>
    public class IValidationDescriptorTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            // Whitespace-only text gives null, which clears the validation. Other text reaches
            // ValidationDescriptor exactly as typed, surrounding spaces included.
            return text.Trim().Length == 0 ? null : new ValidationDescriptor(text);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Null shows as an empty string, which reads back as null, so clearing
                // round-trips.
                return value == null ? string.Empty : value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
