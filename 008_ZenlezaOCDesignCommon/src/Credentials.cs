using System;

namespace Zenleza.OC.Design.Common {
    /// <summary>
    /// Marked serializable so credentials can be persisted or passed with the rest of the design
    /// data. SourceIdentifier is not set here and stays null until assigned, meaning the
    /// credentials apply to no particular source.
    /// </summary>
    [Serializable]
    public class Credentials {

        /// <summary>
        /// Initializes a new instance of the Credentials class.
        /// </summary>
        /// <param name="userName">A user name. Must not be null.</param>
        /// <param name="password">A password. Must not be null.</param>
        /// <param name="domain">A domain (optional).</param>
        /// <param name="useWindowsAuthentication">When true, use windows authentication instead of forms authentication</param>
        /// <param name="useCurrentWindowsUser">When true, use the current windows session user.</param>
        public Credentials(string userName, string password, string domain, bool useWindowsAuthentication, bool useCurrentWindowsUser) {
            // User name and password are checked only here; the public setters accept null later,
            // so code reading them cannot rely on this guard alone. An empty string passes.
            if (userName == null) {
                throw new ArgumentNullException("userName");
            }
            if (password == null) {
                throw new ArgumentNullException("password");
            }

            UserName = userName;
            Password = password;
            // Domain may be null and is kept as given.
            Domain = domain;
            // Both flags are stored independently; nothing here stops UseCurrentWindowsUser being
            // true while UseWindowsAuthentication is false.
            UseWindowsAuthentication = useWindowsAuthentication;
            UseCurrentWindowsUser = useCurrentWindowsUser;
        }

        /// <summary>
        /// A user name.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// A password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Domain (for windows authentication)
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// Use windows authentication instead of forms authentication?
        /// </summary>
        public bool UseWindowsAuthentication { get; set; }

        /// <summary>
        /// Use the current windows session user to authenticate?
        /// </summary>
        public bool UseCurrentWindowsUser { get; set; }

        /// <summary>
        /// The cms source that these credentials should be used for, if any, otherwise null.
        /// </summary>
        public string SourceIdentifier { get; set; }
    }
}
