/*
 * Shared trace source for this assembly; TraceXml passes listeners an XmlPrettyPrinter wrapper
 * around the document as trace data rather than a string.
 */
using System.Diagnostics;
using System.Xml;
using Zenleza.DataExport.Diagnostics;

namespace Zenleza.DataExport.XmlSchema
{
    class Tracing
    {
        public static readonly TraceSource Source = new TraceSource("Zenleza.DataExport.XmlSchema");

        public static void TraceXml(TraceEventType eventType, int id, XmlDocument dom)
        {
            var xmlWriter = new XmlPrettyPrinter(dom);
            Source.TraceData(eventType, id, xmlWriter);
        }
    }
}
