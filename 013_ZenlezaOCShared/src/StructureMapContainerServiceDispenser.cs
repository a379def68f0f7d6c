/*
 * Resolves services from a StructureMap container behind the IServiceDispenser and
 * System.IServiceProvider interfaces. Each lookup first checks the container with TryGetInstance,
 * and a miss makes GetService throw OCException instead of returning null. The generic overloads
 * forward to the Type-based methods.
 */
using System;
using StructureMap;

namespace Zenleza.OC.Shared
{
    using System.Collections.Concurrent;
    using System.Resources;
    using System.Security.Cryptography;

    using StructureMap;

    public class StructureMapContainerServiceDispenser : IServiceDispenser, System.IServiceProvider
    {
        private readonly IContainer _container;

        public StructureMapContainerServiceDispenser(IContainer container)
        {
            _container = container;
        }

        public object GetService(System.Type serviceType)
        {
            if (HasService(serviceType))
            {
                return _container.GetInstance(serviceType);
            }

            // The message adds the container's WhatDoIHave report of its registrations, so the
            // missing type can be compared against what is registered.
            throw new OCException(string.Format(
                                      "Plugin family type '{0}' not found in the IOC container. Contents of container: {1} ",
                                      serviceType,
                                      _container.WhatDoIHave()));
        }

        public T GetService<T>()
        {
            // A missing type raises OCException from the non-generic overload rather than giving
            // default(T).
            return (T)GetService(typeof(T));
        }

        public bool HasService(System.Type serviceType)
        {
            // A null result from TryGetInstance counts as not registered.
            return _container.TryGetInstance(serviceType) != null;
        }

        public bool HasService<T>()
        {
            return HasService(typeof(T));
        }
    }
}
