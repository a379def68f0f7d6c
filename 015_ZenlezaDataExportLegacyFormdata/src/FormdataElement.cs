/*
 * Holds one named, typed content string as a settable data element.
 */
using System.Xml.Serialization;

namespace Zenleza.DataExport.LegacyFormdata
{
    public class FormdataElement
    {
		public string Name { get; set; }
		public string Type { get; set; }
		public string Content { get; set; }
    }
}
