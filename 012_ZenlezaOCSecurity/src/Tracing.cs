/*
 * Provides the assembly's shared TraceSource, named after this namespace, and wraps it in a
 * RegionTracer for a named, numbered region.
 */
using System.Diagnostics;
using Zenleza.OC.Shared.Logging;

namespace Zenleza.OC.Security
{
    internal static class Tracing
    {
        public static readonly TraceSource Source = new TraceSource("Zenleza.OC.Security");

        public static ITraceSourceProxy GetSourceRegion(string regionName, int id)
        {
            return new RegionTracer(Source, regionName, id);
        }
    }
}
