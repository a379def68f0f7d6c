/*
 * Event data for a change to a collection of CustomProperty objects. It hands the action and the
 * element to CollectionChangeEventArgs and reads Element back with its type.
 */
namespace Zenleza.OC.Core.CustomProperties
{
    public class CustomPropertyCollectionChangeEventArgs : System.ComponentModel.CollectionChangeEventArgs
    {
        public CustomPropertyCollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction action, CustomProperty element)
            : base(action, element)
        {
        }

        /// <summary>
        /// Hides the base Element and casts it back.
        /// </summary>
        public new CustomProperty Element
        {
            // The cast always holds, because the only constructor accepts a CustomProperty; a null
            // element reads back as null.
            get { return (CustomProperty)base.Element; }
        }
    }
}
