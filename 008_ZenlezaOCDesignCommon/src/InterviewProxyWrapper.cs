using System;
using System.ComponentModel;
using Zenleza.OC.Design.Common.Properties;
using System.Runtime.Serialization;

namespace Zenleza.OC.Design.Common
{
    /// <summary>
    /// Wrapper around IInterviewProxy acting as IInterviewProxy view 
    /// of a specific view of generated data.
    /// </summary>
    /// <remarks>Listens to property change events of inner proxy to propagate it to the outer proxy.</remarks>
    [Serializable]
    public class InterviewProxyWrapper : IInterviewProxy, ISerializable
    {
        [NonSerialized] private IInterviewProxy _inner;
        
        public InterviewProxyWrapper(IInterviewProxy inner)
        {
            InnerProxy = inner;
        }

        /// <summary>
        /// Restores the proxy saved by GetObjectData; going through InnerProxy re-attaches the
        /// change handler after deserialization.
        /// </summary>
        internal InterviewProxyWrapper(SerializationInfo info, StreamingContext context)
        {
            InnerProxy = (IInterviewProxy)info.GetValue("_inner", typeof (IInterviewProxy));
        }

        /// <summary>
        /// Gets or sets an inner proxy instance.
        /// </summary>
        public IInterviewProxy InnerProxy
        {
            get { return _inner; }
            set
            {
                // Detach from the previous proxy so its changes are no longer forwarded.
                if (_inner != null)
                {
                    _inner.PropertyChanged -= _inner_PropertyChanged;                    
                }

                _inner = value;
                // Value must not be null, because the handler is attached to it at once.
                _inner.PropertyChanged += _inner_PropertyChanged;
            }
        }

        public string DisplayName
        {
            get { return _inner.DisplayName; }
        }

        public string InterviewRef
        {
            get { return _inner.InterviewRef; }
        }

        public System.Collections.Specialized.NameValueCollection Properties
        {
            get { return _inner.Properties; }
        }

        public EventFullStringCollection PurposeNames
        {
            get { return _inner.PurposeNames; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only the inner proxy is saved; PropertyChanged subscribers are not, so listeners must
        /// subscribe again after deserialization.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("_inner", _inner);
        }

        #region Event Handlers

        /// <summary>
        /// Propagates PropertyChanged event from the inner proxy to the wrapping proxy.
        /// </summary>
        void _inner_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                // The wrapper becomes the sender; the event args pass through unchanged.
                PropertyChanged(this, e);
            }            
        }
        #endregion
    }
}
