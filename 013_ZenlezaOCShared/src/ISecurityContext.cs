namespace Zenleza.OC.Shared
{
    using System;

    /// <summary>
    /// Security information about the current user.
    /// </summary>
    public interface ISecurityContext : IServiceProvider
    {
        /// <summary>
        /// The kind of user in this context.
        /// </summary>
        UserType UserType { get; }

        /// <summary>
        /// Returns the logon ID of the user.
        /// </summary>
        string GetLogonId();

        /// <summary>
        /// Returns the domain of the user.
        /// </summary>
        string GetDomain();

        /// <summary>
        /// A typed form of GetService from IServiceProvider.
        /// </summary>
        TService GetService<TService>();
    }
}
