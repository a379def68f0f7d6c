/*
 * One shared TraceSource named for the scripting namespace, and a helper that wraps it in a named
 * region tracer.
 */
using System.Diagnostics;

using Zenleza.OC.Shared.Logging;

namespace Zenleza.OC.Core.Script
{
    internal static class Tracing
    {
        public static readonly TraceSource Source = new TraceSource("Zenleza.OC.Core.Script");
       
        /// <summary>
        /// Each call returns a new RegionTracer over the same Source; the id defaults to 0.
        /// </summary>
        public static ITraceSourceProxy GetSourceRegion(string regionName, int id = 0)
        {
            return new RegionTracer(Source, regionName, id);
        }
    }
}
