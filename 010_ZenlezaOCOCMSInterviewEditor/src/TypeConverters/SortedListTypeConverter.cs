/*
 * Converts between a comma-separated string of key|value pairs and a SortedList. ConvertFrom
 * splits on commas, then on pipes, and rejects malformed pairs and repeated keys. ConvertTo joins
 * any IDictionary back into the same text. A round trip keeps the data only when keys and values
 * contain no comma or pipe.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
    public class SortedListTypeConverter : TypeConverter
    {       
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            else
                return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(SortedList))
                return true;
            else
                return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var destination = value as string;

            if (destination != null)
            {
                var sl = new SortedList();

                // A blank or whitespace-only string gives an empty list, not an error. Items are
                // not trimmed, so "a|1, b|2" stores the key " b".
                if (destination.Trim() != string.Empty)
                {
                    var items = destination.Split(',');

                    foreach (var i in items)
                    {
                        var keyValue = i.Split('|');

                        // "a|1|2" splits into three parts and "a" into one, so both are rejected.
                        if (keyValue.Length != 2)
                            throw new InvalidDocumentTypeFormatException("Invalid document type format. The format is : key1|value1,key2|value2 etc.");

                        // Checking first gives a specific exception in place of the
                        // ArgumentException that SortedList.Add throws on a duplicate key.
                        if (sl.ContainsKey(keyValue[0]))
                            throw new DocumentTypeMustBeUniqueException("Document type must have unique keys.");

                        sl.Add(keyValue[0], keyValue[1]);
                    }
                }

                return sl;
            }

            else
                return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                var list = value as IDictionary;
                var sb = new StringBuilder();

                // Keys are cast to string, so a dictionary with non-string keys throws
                // InvalidCastException. A null value is written as an empty string.
                if (list != null)
                    foreach (string key in list.Keys)
                    {
                        sb.Append(key);
                        sb.Append('|');
                        sb.Append(list[key]);
                        sb.Append(',');
                    }

                // Drops the trailing comma, so {a:1,b:2} becomes "a|1,b|2".
                return sb.ToString().TrimEnd(',');
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
