using System;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// Carries the map that was added to or removed from a MapCollection.
    /// </summary>
    public class MappingEventArgs : EventArgs
    {
        private readonly IMap _map;

        public MappingEventArgs(IMap map)
        {
            _map = map;
        }

        public IMap Map
        {
            get { return _map; }
        }
    }
}
