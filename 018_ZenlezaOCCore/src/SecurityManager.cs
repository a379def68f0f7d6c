/*
 * Builds the server's security provider from the type name in an app setting.
 */
using System;
using System.Configuration;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core {
public class SecurityManager {
	/// <summary>
	/// Private constructor; the class is only used through its static method.
	/// </summary>
	private SecurityManager() {}

	internal static ISecurityProvider CreateProvider(OCServer server) {
		string appSetting = ConfigurationSettings.AppSettings[@"Zenleza.OC.Core.Security.SecurityProvider"];
		// A missing or empty setting falls back to DummySecurityProvider.
		if (appSetting == null || appSetting == string.Empty) {
			return new DummySecurityProvider();
		}
		try {
			// The type must load and have a public parameterless constructor; a type that is not
			// an ISecurityProvider yields null.
			object provider = Activator.CreateInstance(Type.GetType(appSetting, true));
			return provider as ISecurityProvider;
		} catch (Exception exc) {
			// Any loading failure is wrapped in a ConfigurationException.
			throw new ConfigurationException(
				@"There was an error loading the configured security provider. Please verify the validity of the configuration setting. The security provider is configured in App.Config or Web.Config in the appSettings section. The key for the setting is ""SecurityProvider"" and the value must be the name of the Type to create the provider from. The implementation of the provider must have a parameterless public constructor."
				, exc);
		}
	}
}
}
