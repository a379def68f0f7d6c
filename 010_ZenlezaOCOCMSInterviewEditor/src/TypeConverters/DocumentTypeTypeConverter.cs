/*
 * Lets the property grid edit a list of DocumentType as text. ConvertFrom checks each entry as it
 * reads it and throws on the first bad one, so a partly read list is never returned. ConvertTo
 * writes every pair followed by a comma, then trims the trailing commas. Parts are not trimmed in
 * either direction, so spaces around ',' or '|' become part of the text or value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
    /// <summary>
    /// Shows a list of document types as "text1|value1,text2|value2" and reads such a text back;
    /// each entry needs exactly one '|' and texts must be unique.
    /// </summary>
    public class DocumentTypeTypeConverter : TypeConverter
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
            List<DocumentType> documentTypes = new List<DocumentType>();
            // Blank or whitespace-only text gives an empty list rather than a format error.
            if (text.Trim().Length == 0)
            {
                return documentTypes;
            }
            foreach (string entry in text.Split(','))
            {
                // "a|1,b|2" gives two entries. "a" or "a|1|x" throws the format exception, and so
                // does "a|1," because its empty last entry has no '|'.
                string[] textValue = entry.Split('|');
                if (textValue.Length != 2)
                {
                    throw new InvalidDocumentTypeFormatException("Invalid document type format. The format is : text1|value1,text2|value2 etc.");
                }
                // Texts are compared exactly and case-sensitively, so "a|1,a|2" throws. Only texts
                // must be unique; values may repeat.
                if (documentTypes.Exists(delegate(DocumentType d) { return d.Text == textValue[0]; }))
                {
                    throw new DocumentTypeMustBeUniqueException("Document type must have unique texts.");
                }
                documentTypes.Add(new DocumentType { Text = textValue[0], Value = textValue[1] });
            }
            return documentTypes;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                StringBuilder text = new StringBuilder();
                IEnumerable<DocumentType> documentTypes = value as IEnumerable<DocumentType>;
                if (documentTypes != null)
                {
                    foreach (DocumentType documentType in documentTypes)
                    {
                        text.Append(documentType.Text).Append('|').Append(documentType.Value).Append(',');
                    }
                }
                // For example, entries (a,1) and (b,2) become "a|1,b|2". A value that is not a
                // DocumentType sequence gives an empty string.
                return text.ToString().TrimEnd(',');
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
