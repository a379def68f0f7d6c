/*
 * Converts a category string array to text joined by a comma and a space, and text back to an
 * array, so the property grid can edit categories on one line.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
    /// <summary>
    /// Shows the categories of a project as one comma-separated text and reads them back from it.
    /// </summary>
    public class CategoryTypeConverter : TypeConverter
    {
        private const string Separator = ", ";

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                // Splits on commas only, trims each piece and drops empty ones: " a, ,b " becomes
                // ["a", "b"], which ConvertTo then shows as "a, b".
                return text.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                var categories = value as string[];
                // Any value that is not a string array, null included, shows as empty text.
                return categories == null ? string.Empty : string.Join(Separator, categories);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
