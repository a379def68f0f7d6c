/*
 * Signals that an external resource attached to an activity could not be found. The localized
 * title is filled with the resource name, and the description with the name, type and activity id.
 * All three values are kept for callers to read back.
 */
using System;

namespace Zenleza.OC.Design.Common.Exceptions
{
    public class AttachedExternalResourceNotFoundException : OnlineConsultantCommunicationException
    {        
        private readonly string _activityId;
        private readonly string _resourceName;
        private readonly string _resourceType;

        /// <summary>
        /// The description format receives resource name, type and activity id as placeholders 0, 1
        /// and 2, in that order.
        /// </summary>
        public AttachedExternalResourceNotFoundException(string resourceName, string resourceType, string activityId)            
            : base(String.Format(Properties.Resources.AttachedExternalResourceNotFoundExceptionTitle, resourceName), 
            String.Format(Properties.Resources.AttachedExternalResourceNotFoundExceptionDescription, resourceName, resourceType, activityId))
        {
            _resourceName = resourceName;
            _resourceType = resourceType;
            _activityId = activityId;            
        }

        public string ResourceName
        {
            get { return _resourceName; }
        }

        public string ResourceType
        {
            get { return _resourceType; }
        }

        public string ActivityId
        {
            get { return _activityId; }
        }
    }
}
