namespace Zenleza.OC.Core
{
    using System;
    using System.Configuration;

    using Zenleza.OC.Shared;
    using Zenleza.OC.Shared.Util;

    /// <summary>
    /// This factory creates the providers that are configured in the application
    /// configuration file.
    /// </summary>
    public class SecurityProviderFactory
    {
        /// <summary>
        /// Private constructor in order to prevent anyone from creating a new
        /// instance.
        /// </summary>
        private SecurityProviderFactory()
        {
        }

        /// <summary>
        /// Creates a provider from the specification located in the configuration
        /// file. If the specification cannot be located in the configuration file,
        /// a DummySecurityProvider is returned instead.
        /// </summary>
        /// <returns>The provider used for the implemented security model.</returns>
        internal static ISecurityProvider CreateProvider(OCServer server)
        {
            // The value must be a type name that Type.GetType can resolve, including the assembly
            // name if the type lives outside the loaded assemblies.
            var providerTypeString = ConfigurationManager.AppSettings["Zenleza.OC.Core.Security.SecurityProvider"];

            //If the string for the provider doesn't exist, use the dummy.
            if (string.IsNullOrEmpty(providerTypeString))
            {
                return new DummySecurityProvider();
            }

            try
            {
                // If the type does not implement ISecurityProvider, this returns null instead of
                // throwing.
                return Activator.CreateInstance(Type.GetType(providerTypeString, true)) as ISecurityProvider;
            }
            catch (Exception ex)
            {
                // Resolution and constructor failures are wrapped here, with the original
                // exception kept as the inner one.
                throw new ConfigurationErrorsException(
                    "There was an error loading the configured security provider. Please verify the validity of the " +
                    "configuration setting. The security provider is configured in App.Config or Web.Config in the " +
                    "appSettings section. The key for the setting is \"SecurityProvider\" and the value must be the " +
                    "name of the Type to create the provider from. " +
                    "The implementation of the provider must have a parameterless public constructor.", ex);
            }
        }
    }
}
