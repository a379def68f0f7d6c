namespace Zenleza.OC.Shared
{
    /// <summary>
    /// The outcome of a login attempt.
    /// </summary>
    public enum LoginResult
    {
        /// <summary>
        /// The returned token is meaningful only when errorCode is Success.
        /// </summary>
        Success = 0,
        /// <summary>
        /// Covers both a wrong user name and a wrong password.
        /// </summary>
        BadUsernameOrPassword = 1,
        /// <summary>
        /// The login failed for a reason other than the credentials.
        /// </summary>
        SystemError = 2
    }

    /// <summary>
    /// Logs users in with a user name and a password.
    /// </summary>
    public interface IPasswordLoginProvider
    {
        /// <summary>
        /// Returns a security token; check errorCode before using it.
        /// </summary>
        string Login(string userName, string password, out LoginResult errorCode);
    }
}
