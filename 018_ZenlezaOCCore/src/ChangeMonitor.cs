/*
 * Base for monitors that record changed property names as a set and derive new or modified state
 * from that set and from an abstract ID.
 */
using System.Collections.Generic;

namespace Zenleza.OC.Core
{
    abstract class ChangeMonitor: Zenleza.OC.Shared.IObjectChangedMonitor 
    {
        public abstract object ID { get; protected set; }

        public virtual bool IsNew
        {
            get { return ID == null; }
        }

        public virtual bool Modified
        {
            // True once any name has been registered, until ClearChanges runs.
            get { return changedProperties.Count > 0; }
        }

        public void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            RegisterChangedProperty(e.PropertyName);
        }

        public virtual void ClearChanges()
        {
            changedProperties.Clear();
        }

        public IEnumerable<string> GetChangedProperties()
        {
            // Returns the dictionary's live key view, not a copy, so registering a change while
            // enumerating it throws.
            return this.changedProperties.Keys;
        }

        public bool LookupChange( string propertyName )
        {
            return this.changedProperties.ContainsKey( propertyName );
        }


        /// <summary>
        /// A repeated name overwrites the same key, so each property appears once.
        /// </summary>
        protected void RegisterChangedProperty(string propertyName)
        {
            // use the dictonary to emulate a set, we only need to know which properties are changed
            this.changedProperties[propertyName] = null; 
        }


        protected readonly Dictionary<string, string> changedProperties = new Dictionary<string, string>(); 

    }
}
