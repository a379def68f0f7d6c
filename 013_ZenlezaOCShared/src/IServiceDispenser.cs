/*
 * Resolves services by Type or generically, and reports whether a service is registered.
 */
namespace Zenleza.OC.Shared
{
    using System;

    /// <summary>
    /// Resolves registered services.
    /// </summary>
    public interface IServiceDispenser : IServiceProvider
    {
        T GetService<T>();

        bool HasService(Type serviceType);

        bool HasService<T>();
    }
}
