/*
 * Holds the state shared by simple interview proxies: a display name, a name-value property set
 * and a collection of purpose names. Both collections are created once and never replaced.
 * Renaming raises PropertyChanged for DisplayName and also for InterviewRef, so listeners bound to
 * the subclass's InterviewRef read it again after a rename. Serialization stores the three fields
 * under fixed keys, and the serialization constructor reads the same keys back.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Zenleza.OC.Design.Common
{
    /// <summary>
    /// Shared state of the simple proxies: a display name, the flat properties and the purpose
    /// names. The subclasses say how the proxy is referenced (InterviewRef).
    /// </summary>
    [Serializable]
    public abstract class AbstractSimpleInterviewProxy : IInterviewProxy, ISerializable
    {
        private string _displayName;
        private readonly NameValueCollection _properties;
        private readonly EventFullStringCollection _purposeNames;

        /// <summary>
        /// Not serialized, so a deserialized proxy starts with no listeners.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected AbstractSimpleInterviewProxy(string name)
        {
            _displayName = name;
            _properties = new NameValueCollection();
            _purposeNames = new EventFullStringCollection();
        }

        /// <summary>
        /// Subclasses call this from their own serialization constructor; the keys must match those
        /// written in GetObjectData.
        /// </summary>
        protected AbstractSimpleInterviewProxy(SerializationInfo info, StreamingContext context)
        {
            _displayName = info.GetString("displayName");
            _properties = (NameValueCollection)info.GetValue("properties", typeof(NameValueCollection));
            _purposeNames = (EventFullStringCollection)info.GetValue("purposeNames", typeof(EventFullStringCollection));
        }

        /// <summary>
        /// Setting a new name raises PropertyChanged for DisplayName and InterviewRef.
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // Assigning an equal name raises nothing, so listeners are not woken when nothing
                // changed. String equality here compares by value.
                if (_displayName == value)
                {
                    return;
                }
                _displayName = value;
                OnPropertyChanged("DisplayName");
                OnPropertyChanged("InterviewRef");
            }
        }

        public abstract string InterviewRef { get; }

        public NameValueCollection Properties
        {
            // Returned directly, so callers edit the proxy's own collection, and those edits raise
            // no PropertyChanged.
            get { return _properties; }
        }

        public EventFullStringCollection PurposeNames
        {
            get { return _purposeNames; }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("displayName", _displayName);
            info.AddValue("properties", _properties);
            info.AddValue("purposeNames", _purposeNames);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
