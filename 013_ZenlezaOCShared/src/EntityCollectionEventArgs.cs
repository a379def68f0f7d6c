/*
 * Carries the entity involved in an EntityCollection change and its position; the internal
 * constructor limits creation to this assembly.
 */
using System;

namespace Zenleza.OC.Shared
{
    public class EntityCollectionEventArgs : EventArgs
    {
        private readonly IEntity _entity;
        private readonly int _index;

        internal EntityCollectionEventArgs(IEntity element, int index)
        {
            _entity = element;
            _index = index;
        }

        public IEntity Element
        {
            get { return _entity; }
        }

        public int Index
        {
            get { return _index; }
        }
    } //class
}
