using System.Diagnostics;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    /// <summary>
    /// Trace sources of the business layer; listeners are set in the application configuration
    /// under the source names.
    /// </summary>
    public static class TracingServices
    {
        private static readonly TraceSource _importExport = new TraceSource("Zenleza.OC.Design.Interview.ImportExport");

        /// <summary>
        /// Loading and saving of content on files and servers.
        /// </summary>
        public static TraceSource ImportExport
        {
            get { return _importExport; }
        }
    }
}
