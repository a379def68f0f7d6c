/*
 * Maps an assembly reference to its configured replacement, and returns the input unchanged when
 * the redirection section is absent or no entry matches.
 */
using System.Linq;

using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Script
{
	public class AssemblyReferenceRedirector
	{
		public string GetRedirectedReference(string reference)
		{
			var config = ScriptFacade.GetConfiguration();

			if (!(config != null && config.ElementInformation.IsPresent && config.ReferenceRedirections != null && config.ReferenceRedirections.ElementInformation.IsPresent))
				return reference;

			// Matching on OldReference is exact and case-sensitive, and two entries that share an
			// OldReference make Single throw.
			return
				(from ReferenceRedirectionConfigurationElement element in config.ReferenceRedirections
				 where element.OldReference == reference
				 select element.NewReference)
					.DefaultIfEmpty(reference)
					.Single();
		}
	}
}
