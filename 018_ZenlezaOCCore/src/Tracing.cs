/*
 * Shared TraceSource named "Zenleza.OC.Core" and a factory for region tracers over it.
 */
using System.Diagnostics;

using Zenleza.OC.Shared.Logging;

namespace Zenleza.OC.Core
{
    internal static class Tracing
    {
		public static readonly TraceSource Source = new TraceSource("Zenleza.OC.Core");

		public static ITraceSourceProxy GetSourceRegion(string regionName, int id = 0)
		{
			return new RegionTracer(Source, regionName, id);
		}
    }
}
