using System.Diagnostics;
using System.Xml;

namespace Zenleza.DataExport.Diagnostics
{
    /// <summary>
    /// The <see cref="TraceSource"/> used in this assembly.
    /// </summary>
    static class Tracing
    {
        /// <summary>
        /// Writes xml to the trace.
        /// </summary>
        /// <param name="eventType">The event type. Controlled by trace settings -> logging level.</param>
        /// <param name="id">Error message id.</param>
        /// <param name="dom">The document that should be traced</param>
        public static void TraceXml(TraceEventType eventType, int id, XmlNode dom)
        {
            // Wrapped in XmlPrettyPrinter so it is formatted only when a listener writes it out.
            Source.TraceData(eventType, id, new XmlPrettyPrinter(dom));
        }
        /// <summary>
        /// Source used to create trace.
        /// </summary>
        public static readonly TraceSource Source = new TraceSource("Zenleza.DataExport");
    }
}
