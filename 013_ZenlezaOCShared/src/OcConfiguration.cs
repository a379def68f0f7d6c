using System.Configuration;

namespace Zenleza.OC.Shared {
    public class OcConfiguration {
        // private ctor
        private OcConfiguration() {
            // Runs from the static Instance initializer, so a missing "Zenleza.OC" section
            // surfaces as TypeInitializationException on first use of the class.
            _configSection = (OcConfigurationSection) ConfigurationManager.GetSection("Zenleza.OC");
            if (_configSection == null)
                throw new ConfigurationErrorsException(
                    "The Online Consultant configuration section was not found.");
        }

        // Singleton property
        public static OcConfiguration Instance = new OcConfiguration();

        public OcConfigurationSection ConfigurationSection {
            get { return _configSection; }
        }

        private OcConfigurationSection _configSection;
    }
}
