/*
 * Rich text box set up for editing XML: it accepts tabs, does not detect URLs, does not wrap lines
 * and uses a monospace font. It reformats only text that is assigned through Text.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Editors
{
    /// <summary>
    /// Text box for XML documents. With AllowXmlFormatting, text that is well-formed XML is shown
    /// indented; other text is shown as it is.
    /// </summary>
    public class XmlEditor : RichTextBox
    {
        public XmlEditor()
        {
            AcceptsTab = true;
            DetectUrls = false;
            WordWrap = false;
            Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
        }

        public bool AllowXmlFormatting { get; set; }

        public override string Text
        {
            get { return base.Text; }
            // Only assigned text is formatted; typed text is not, and the getter returns the text
            // as shown.
            set { base.Text = AllowXmlFormatting ? FormatXml(value) : value; }
        }

        private static string FormatXml(string text)
        {
            // Null or empty text is returned as it is, without parsing.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            try
            {
                // With XmlResolver set to null, no external resources are resolved while the text
                // is loaded.
                var document = new XmlDocument { XmlResolver = null };
                document.LoadXml(text);
                var builder = new StringBuilder();
                // The declaration is written only when the input's first node is one.
                var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = document.FirstChild.NodeType != XmlNodeType.XmlDeclaration };
                using (var writer = XmlWriter.Create(new StringWriter(builder), settings))
                {
                    document.Save(writer);
                }
                return builder.ToString();
            }
            catch (XmlException)
            {
                // Text that is not well-formed XML is shown unchanged instead of raising an error.
                return text;
            }
        }
    }
}
