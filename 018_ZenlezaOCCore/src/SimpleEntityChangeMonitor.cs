/*
 * Exposes a SimpleEntity's ID as the ChangeMonitor ID: reading returns the entity's ID, and
 * setting forwards to InitID.
 */
namespace Zenleza.OC.Core {
    internal class SimpleEntityChangeMonitor : ChangeMonitor {
        private readonly SimpleEntity _entity;

        public SimpleEntityChangeMonitor(SimpleEntity entity) {
            _entity = entity;
        }

        public override object ID {
            get { return _entity.ID; }
            protected set { _entity.InitID(value); }
        }
    }
}
