/*
 * Event data for a change in a KeyValueCustomProperty collection. Element hides the base property
 * and casts it back to KeyValueCustomProperty, which holds because the constructor accepts only
 * that type.
 */
using System.ComponentModel;

namespace Zenleza.OC.Core.CustomProperties
{
    public class KeyValueCustomPropertyCollectionChangeEventArgs : CollectionChangeEventArgs
    {
        #region Constructors
        public KeyValueCustomPropertyCollectionChangeEventArgs(
            CollectionChangeAction action,
            KeyValueCustomProperty element) :
                base(action, element)
        {
        }
        #endregion

        #region Public Properties
        public new KeyValueCustomProperty Element 
        {
            get { return (KeyValueCustomProperty)base.Element; } 
        }
        #endregion
    }
}
