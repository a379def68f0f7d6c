using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Zenleza.OC.Shared {

    /// <summary>
    /// Custom extension of the ServiceContainer which provides the IServiceDispenser interface
    /// to expose HasService methods, and adds a wrapper to the ServiceContainers native getService 
    /// method, which instead of returning an object, service, will return typed service.
    /// </summary>
    public class ServiceDispenser : ServiceContainer, IServiceDispenser {

        /// <summary>
        /// Kept so HasService can ask the parent chain, because the base container does not expose
        /// its registrations.
        /// </summary>
        private readonly IServiceDispenser _parentProvider;
        public T GetService<T>() {
            // Throws InvalidCastException for value types when the service is absent, since null
            // cannot be unboxed.
            return (T)base.GetService(typeof(T));
        }

        /// <summary>
        /// Mirrors the types registered locally so HasService can answer without creating a service
        /// through its callback.
        /// </summary>
        private readonly IList<Type> _addedTypes = new List<Type>();

        public ServiceDispenser(IServiceDispenser parentProvider)
            : base(parentProvider) {
            _parentProvider = parentProvider;
        }

        /// <summary>
        /// Determine if the parent or this service container has a service of the specified type.
        /// </summary>
        /// <param name="serviceType"></param>
        public bool HasService(Type serviceType) {
            // Checks local registrations first and then asks the parent recursively.
            return (_addedTypes.Contains(serviceType) ||
                    (_parentProvider != null && _parentProvider.HasService(serviceType)));
        }

        /// <summary>
        /// Determine if the parent or this service container has a service of type T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public bool HasService<T>() {
            return HasService(typeof(T));
        }

        #region Overrides
        /// <summary>
        /// With promote set to true, the base class may hand the service to the parent; it is still
        /// recorded locally here.
        /// </summary>
        public override void AddService(Type serviceType, object serviceInstance, bool promote) {
            base.AddService(serviceType, serviceInstance, promote);
            SynchronizeAdd(serviceType);
        }

        public override void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) {
            base.AddService(serviceType, callback, promote);
            SynchronizeAdd(serviceType);
        }

        private void SynchronizeAdd(Type serviceType) {
            // Prevents a duplicate entry when the same type is added again.
            if (!_addedTypes.Contains(serviceType)) {
                _addedTypes.Add(serviceType);
            }
        }

        /// <summary>
        /// Drops the local record even when promote removed the service from a parent.
        /// </summary>
        public override void RemoveService(Type serviceType, bool promote) {
            base.RemoveService(serviceType, promote);
            SynchronizeRemove(serviceType);
        }

        private void SynchronizeRemove(Type serviceType) {
            if (_addedTypes.Contains(serviceType)) {
                _addedTypes.Remove(serviceType);
            }
        }
        #endregion
    }
}
