/*
 * Reads boolean settings from static data. A missing key, a null value, or text that
 * Boolean.TryParse rejects yields the default.
 */
using System;
using System.Collections.Generic;

namespace Zenleza.OC.Interview.Runtime
{
	internal static class StaticDataServices
	{
		internal const string CACHING_ENABLED = "CachingEnabled";

		internal static bool GetBooleanFromStaticData(IDictionary<string, string> staticData, string key, bool defaultValue)
		{
			bool returnValue = defaultValue;

			if (staticData.ContainsKey(key)
			    && staticData[key] != null
			    && !Boolean.TryParse(staticData[key], out returnValue))
			{
				// TryParse leaves false on failure, so the default must be restored.
				returnValue = defaultValue;
			}

			return returnValue;
		}
	}
}
