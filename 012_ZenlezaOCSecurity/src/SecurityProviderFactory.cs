/*
 * Builds the security provider for a server, preferring a type named in the application's
 * appSettings and otherwise calling a delegate given at construction. The configured type is
 * loaded by name through reflection and needs a public parameterless constructor. The delegate
 * path rejects a null result. The server argument plays no part in choosing or building the
 * provider.
 */
using System;
using System.Configuration;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Security
{
    public class SecurityProviderFactory : ISecurityProviderFactory
    {
        private readonly Func<ISecurityProvider> _getProvider;

        public SecurityProviderFactory(Func<ISecurityProvider> provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }
            _getProvider = provider;
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can be called only through an
        /// ISecurityProviderFactory reference.
        /// </summary>
        ISecurityProvider ISecurityProviderFactory.CreateProvider(IOCServer server)
        {
            var configProvider = ConfigurationManager.AppSettings["Zenleza.OC.Core.Security.SecurityProvider"];
            // A non-empty setting takes precedence, and in that case the delegate is never called.
            if (!string.IsNullOrEmpty(configProvider))
            {
                return CreateUsingLegacyMethod(configProvider);
            }
            if (_getProvider == null)
            {
               throw new InvalidOperationException("Cannot create provider. Factory method is null");
            }

            var provider = _getProvider();
            if ( provider == null)
            {
                throw new InvalidOperationException("Cannot create provider. Factory method returned null.");
            }
            return provider;
        }

        private static ISecurityProvider CreateUsingLegacyMethod(string name)
        {
            try
            {
                // Type.GetType with throwOnError true throws for a name it cannot resolve. That
                // error, like any constructor failure, is rethrown below as a configuration error
                // with the original as its inner exception.
                return Activator.CreateInstance(Type.GetType(name, true)) as ISecurityProvider;
            }
            catch (Exception ex)
            {
                throw new ConfigurationErrorsException("There was an error loading the configured security provider. Please verify the validity of the configuration setting. The security provider is configured in App.Config or Web.Config in the appSettings section. The key for the setting is \"SecurityProvider\" and the value must be the name of the Type to create the provider from. The implementation of the provider must have a parameterless public constructor.",ex);
            }
        }
    }
}
