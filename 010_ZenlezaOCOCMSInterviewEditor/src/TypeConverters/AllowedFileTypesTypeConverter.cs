/*
 * Lets the property grid edit a list of file types as text. ConvertFrom splits the text on commas,
 * trims each part and skips blank parts. ConvertTo joins the entries with ", ".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
    /// <summary>
    /// Shows a list of accepted file types as one comma separated text ("pdf, doc") and reads it
    /// back; blank entries are dropped.
    /// </summary>
    public class AllowedFileTypesTypeConverter : TypeConverter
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
            List<string> fileTypes = new List<string>();
            // For example, " pdf,, doc ," gives ["pdf", "doc"]. An empty text gives an empty list,
            // not null.
            foreach (string part in text.Split(','))
            {
                if (part.Trim().Length > 0)
                {
                    fileTypes.Add(part.Trim());
                }
            }
            return fileTypes;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                IEnumerable<string> fileTypes = value as IEnumerable<string>;
                // Entries keep their order. Null, or any value that is not a string sequence,
                // shows as empty text.
                return fileTypes == null ? string.Empty : string.Join(", ", new List<string>(fileTypes).ToArray());
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
