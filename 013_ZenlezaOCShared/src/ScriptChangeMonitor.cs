/*
 * Tracks which properties of one ScriptReference have changed. It collects names from the
 * reference's PropertyChanged event and from explicit OnPropertyChanged calls into a dictionary
 * used as a set. Modified, LookupChange and GetChangedProperties read that set, and ClearChanges
 * empties it.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Zenleza.OC.Shared
{
	class ScriptChangeMonitor : IObjectChangedMonitor
	{
		private readonly ScriptReference _scriptReference;

        /// <summary>
        /// Only the keys matter; the values are always null.
        /// </summary>
        protected readonly Dictionary<string, string> ChangedProperties = new Dictionary<string, string>();

		public ScriptChangeMonitor(ScriptReference scriptReference)
		{
			_scriptReference = scriptReference;
			// A null scriptReference throws NullReferenceException here. The handler stays
			// attached for as long as the reference lives.
			_scriptReference.PropertyChanged += (sender, e) => { RegisterChangedProperty(e.PropertyName); };
		}

		public virtual bool IsNew
		{
			// A reference whose ID is still null is counted as new.
			get { return ID == null; }
		}

		public bool Modified
		{
			get { return ChangedProperties.Count > 0; }
		}

		public object ID
		{
			get { return _scriptReference.ID; }
		}

		public void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			RegisterChangedProperty(e.PropertyName);
		}

        public void ClearChanges()
        {
            ChangedProperties.Clear();
        }

        public IEnumerable<string> GetChangedProperties()
        {
            // The returned key collection is a live view, so a change registered while a caller is
            // enumerating it makes the enumeration throw.
            return ChangedProperties.Keys;
        }

        public bool LookupChange(string propertyName)
        {
            return ChangedProperties.ContainsKey(propertyName);
        }

        protected void RegisterChangedProperty(string propertyName)
		{
			// Indexer assignment, so a repeated name is stored once and never throws.
			ChangedProperties[propertyName] = null;
		}
	}
}
