using System;

namespace Zenleza.OC.Core.CustomProperties {
    /// <summary>
    /// Custom Properties for Activity Set's.
    /// </summary>
    public class ActivitySetCustomProperties : CustomProperties {
        /// <summary>
        /// Contructor. Loads the properties from an xml string.
        /// </summary>
        public ActivitySetCustomProperties(string Definition)
            : base(Definition) {
        }
        /// <summary>
        /// Contructor. Copies the properties of an existing definition.
        /// </summary>
        public ActivitySetCustomProperties(CustomProperties Definition)
            : base(Definition) {
        }
        /// <summary>
        /// Contructor. Use this for new projects 
        /// (e.g. not loading properties from an existing string).
        /// </summary>
        public ActivitySetCustomProperties()
            : base() {
        }

        /// <summary>
        /// showactivityset
        /// </summary>
        public bool ShowActivitySet {
            get {
                // This returns true only when the stored value is exactly "true", and a missing
                // property also reads as false. Reading creates the property if it is absent.
                return (bool.TrueString.ToLower() == this.GetCustomProperty("showactivityset").Value);
            }
            set {
                // Stored as "true" or "false" in lower case.
                this.GetCustomProperty("showactivityset").Value = value.ToString().ToLower();
            }
        }
    }
}
