/*
 * Converts a string dictionary to a <dict> document of <entry key type> elements and reads such
 * documents back. ToXml writes with an XmlTextWriter into a string. ToDictionary walks the nodes
 * with an XmlTextReader and accepts an entry's value either as direct text or wrapped in a
 * <string> child.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Zenleza.OC.Shared.Util {
    /// <summary>
    /// Summary description for XmlDictionaryConvert.
    /// </summary>
    public class XmlDictionaryConvert {

        private XmlDictionaryConvert() {
        }

        /// <summary>
        /// Converts a dictionary to xml format
        /// </summary>
        /// <param name="dictionary"></param>
        /// <returns></returns>
        public static string ToXml(IDictionary<string, string> dictionary) {
            // A null dictionary is written as an empty root, "<dict />", without namespace
            // declarations.
            if (dictionary == null) {
                dictionary = new Dictionary<string, string>();
            }
            var writer = new StringWriter();
            var xmlTextWriter = new XmlTextWriter(writer);

            xmlTextWriter.WriteStartElement("dict");
            if (dictionary.Count > 0)
            {
                xmlTextWriter.WriteStartAttribute("xmlns", "schema", "http://www.w3.org/2000/xmlns/");
                xmlTextWriter.WriteString(@"http://www.w3.org/2001/XMLSchema");
                xmlTextWriter.WriteEndAttribute();
                xmlTextWriter.WriteStartAttribute("xmlns", "xsi", "http://www.w3.org/2000/xmlns/");
                xmlTextWriter.WriteString(@"http://www.w3.org/2001/XMLSchema-instance");
                xmlTextWriter.WriteEndAttribute();

                // Entries with null values are omitted, so {"a":"1","b":null} gives one <entry
                // key="a" type="System.String">1</entry>.
                foreach (var kp in dictionary) {
                    if (kp.Value != null) {
                        xmlTextWriter.WriteStartElement("entry");
                        xmlTextWriter.WriteStartAttribute("key", "");
                        xmlTextWriter.WriteString(kp.Key);
                        xmlTextWriter.WriteEndAttribute();
                        xmlTextWriter.WriteStartAttribute("type", "");
                        // Values are strings, so the type attribute is always System.String.
                        xmlTextWriter.WriteString(kp.Value.GetType().FullName);
                        xmlTextWriter.WriteEndAttribute();
                        xmlTextWriter.WriteString(kp.Value);
                        xmlTextWriter.WriteEndElement();
                    }
                }
            }
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.Flush();

            // No WriteStartDocument call is made, so the result has no XML declaration.
            return writer.ToString();
        }

        /// <summary>
        /// Converts a dictionary in Xml format to a true dictionary
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static IDictionary<string, string> ToDictionary(string xml) {
            var dictionary = new Dictionary<string, string>();
            if (xml == null) {
                return dictionary;
            }

            TextReader reader = new StringReader(xml);
            var xmlReader = new XmlTextReader(reader);
            // A DTD in the input throws XmlException, and with no resolver no external resources
            // are loaded.
            xmlReader.DtdProcessing = DtdProcessing.Prohibit;
            xmlReader.XmlResolver = null;
            // The root must be <dict>, otherwise XmlException is thrown.
            xmlReader.ReadStartElement("dict");
            while (!xmlReader.EOF) {
                if (xmlReader.NodeType == XmlNodeType.Element) {
                    // A missing key attribute gives null, which Dictionary.Add rejects; a repeated
                    // key also throws from Add.
                    var key = xmlReader.GetAttribute("key");
                    xmlReader.ReadStartElement("entry");
                    // Element content means the value is wrapped, as in <entry
                    // key="a"><string>1</string></entry>.
                    if (xmlReader.NodeType == XmlNodeType.Element) {
                        try {
                            xmlReader.ReadStartElement("string");
                            string val;
                            if (xmlReader.HasValue)
                            {
                                val = xmlReader.ReadString();
                                xmlReader.ReadEndElement();
                            }
                            else
                            {
                                val = string.Empty;
                            }
                            dictionary.Add(key, val);
                            xmlReader.ReadEndElement();
                        }
                        catch (XmlException) {
                            var val = xmlReader.HasValue ? xmlReader.ReadString() : string.Empty;
                            dictionary.Add(key, val);
                        }
                    }
                    else {
                        // Direct text content, as ToXml writes it, is read up to </entry>, which
                        // ReadEndElement then consumes; an empty entry gives an empty string.
                        var val = xmlReader.HasValue ? xmlReader.ReadString() : string.Empty;
                        dictionary.Add(key, val);
                        xmlReader.ReadEndElement();
                    }
                }
                else {
                    // Whitespace, closing tags and other non-element nodes are stepped over one at
                    // a time until EOF.
                    xmlReader.Read();
                }
            }
            xmlReader.Close();

            return dictionary;
        }
    }
}
