/*
 * Gives each instance its own change monitor on construction and keeps the identifier in an object
 * field that InitID sets.
 */
using System;
using Zenleza.OC.Shared;


namespace Zenleza.OC.Core
{
    public class SimpleEntity : Entity
    {
        private object _id;

        public SimpleEntity()
        {
            ChangeMonitor = new SimpleEntityChangeMonitor(this);
        }

        public void InitID(object id)
        {
            _id = id;
        }

        [Obsolete("Obsolete for some reason.")]
        public override object ID
        {
            get { return _id; }
        }
    }
}
