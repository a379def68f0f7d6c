namespace Zenleza.OC.Shared
{
    using Zenleza.OC.Shared.Interview.Runtime;
    using Zenleza.OC.Shared.Datasource;
	using Zenleza.OC.Shared.Eventing;
	using System;

	/// <summary>
	/// Process a request, validates the user and provides runtime services to the processor
	/// and the projects
	/// </summary>
	public interface IOCServer
	{
		/// <summary>
		/// Holds the security provider
		/// </summary>
		ISecurityProvider SecurityProvider { get; }


		/// <summary>
		/// Holds the event manager providing event services. 
		/// Initialized from the security provider, used for simple eventing.
		/// </summary>
		EventManager Events { get; }

		/// <summary>
		/// Services container - Used for dependency registration and resolution
		/// </summary>
		IServiceProvider Services { get; }
		/// <summary>
		/// Creates a context without a security token.
		/// </summary>
		IOcExecutionContext CreateContext();
		/// <summary>
		/// Creates a context for the user identified by the token.
		/// </summary>
		IOcExecutionContext CreateContext(string securityToken);
	}
}
