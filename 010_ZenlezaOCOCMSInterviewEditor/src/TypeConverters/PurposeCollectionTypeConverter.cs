/*
 * Lets the property grid edit a PurposeCollection as text. ConvertFrom always builds a new
 * collection with one Purpose per trimmed, non-blank name. ConvertTo lists the purpose names
 * joined with ", ", so "web, print" reads back to the same text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
    /// <summary>
    /// Shows a collection of purposes as their names separated by commas and makes a new
    /// collection from such a text; blank names are dropped.
    /// </summary>
    public class PurposeCollectionTypeConverter : TypeConverter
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
            PurposeCollection purposes = new PurposeCollection();
            // For example, "web, ,print" gives the purposes web and print. Empty text gives an
            // empty collection, not null.
            foreach (string name in text.Split(','))
            {
                if (name.Trim().Length > 0)
                {
                    purposes.Add(new Purpose(name.Trim()));
                }
            }
            return purposes;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                List<string> names = new List<string>();
                // Null, or any value that is not a PurposeCollection, shows as empty text.
                PurposeCollection purposes = value as PurposeCollection;
                if (purposes != null)
                {
                    foreach (Purpose purpose in purposes)
                    {
                        names.Add(purpose.Name);
                    }
                }
                return string.Join(", ", names.ToArray());
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
