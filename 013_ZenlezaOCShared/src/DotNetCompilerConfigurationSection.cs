/*
 * Configuration section with two optional child collections: scripts with an include flag, and
 * reference redirections. Both are typed by the collection classes defined alongside
 * ScriptConfigurationElement.
 */
using System.Configuration;

namespace Zenleza.OC.Shared
{
	public class DotNetCompilerConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("AdviceEnabledScripts", IsRequired = false)]
        public ScriptElementCollection AdviceEnabledScripts
        {
            get
            {
                return (ScriptElementCollection)this["AdviceEnabledScripts"];
            }
        }

        [ConfigurationProperty("ReferenceRedirections", IsRequired = false)]
        public ReferenceRedirectionElementCollection ReferenceRedirections
        {
            get
            {
                return (ReferenceRedirectionElementCollection)this["ReferenceRedirections"];
            }
        }
    }
}
