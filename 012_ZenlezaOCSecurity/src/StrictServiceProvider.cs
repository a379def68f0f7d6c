using System;

namespace Zenleza.OC.Security
{
    // A simple IServiceProvider implementation that wraps another service provider, but throws a MissingServiceException instead of returning null when no service of a particular type is found
    public class StrictServiceProvider : IServiceProvider
    {
        private readonly IServiceProvider _innerServiceProvider;

        public StrictServiceProvider(IServiceProvider innerServiceProvider)
        {
            _innerServiceProvider = innerServiceProvider;
        }

        public object GetService(Type serviceType)
        {
            var service = _innerServiceProvider.GetService(serviceType);
    
            if (service == null)
            {
                throw new MissingServiceException(serviceType);
            }

            return service;
        }
    }
}
