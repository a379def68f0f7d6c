using System;

namespace Zenleza.OC.Design.Common
{
    /// <summary>
    /// Describes one recently opened server resource. All properties can be set freely and none are
    /// checked, so any of them may be null or default.
    /// </summary>
    public class RecentInfoItem
    {
        /// <summary>
        /// Get or set the universal identifier for this resource
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Get or set the name of this resource
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Get or set friendly name of this resource
        /// </summary>
        public string FriendlyName { get; set; }

        /// <summary>
        /// Get or set the location of the resource.
        /// This is the server postfix, eg /rm/r6.0/data/Purposemanagement for 
        /// http://localhost/rm/r6.0/data/Purposemanagement
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Get or set the server to load from
        /// </summary>
        public string ServerToLoad { get; set; }

        /// <summary>
        /// Get or set the credentials for connecting to the server to load from
        /// </summary>
        public Credentials Credentials { get; set; }

        /// <summary>
        /// Gets / sets the server's name - used to look up proper
        /// credentials prior to loading from it
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// Get or set the date and time that the resource was saved to the file system
        /// </summary>
        public DateTime TimeofSave { get; set; }
    }
}
