/*
 * Defines how new users are created on behalf of a caller identified by a security token.
 * UserCreationErrorCode names the outcomes a creation can have. Success is the first member, so it
 * is also the enum's default value 0.
 */
namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Lists the possible errors that can occur when creating a new user.
	/// </summary>
	public enum UserCreationErrorCode
	{
		/// <summary>
		/// The user or anonymous user was created succesfully
		/// </summary>
		Success,
		/// <summary>
		/// A user with the same username already exists
		/// </summary>
		UsernameExist,
		/// <summary>
		/// The specified security token wasn't valid
		/// </summary>
		SecurityTokenInvalid,
		/// <summary>
		/// The specified security token don't have the propper security rights
		/// </summary>
		InsufficientRights
	}

	/// <summary>
	/// CreateUser reports its outcome through the out errorCode and also returns a security token.
	/// CreateAnonymousUser takes only the caller's token and has no error-code channel.
	/// </summary>
	public interface IUserStorage
	{
		/// <summary>
		/// Creates a new user.
		/// </summary>
		/// <param name="securityToken">Security token of the caller.</param>
		/// <param name="username">The username.</param>
		/// <param name="password">The password.</param>
		/// <param name="serverRoles">Array of roles/groups the user needs to have.</param>
		/// <param name="errorCode">The error code (if any).</param>
		/// <returns>The coresponding analyst's security token.</returns>
		string CreateUser(string securityToken, string username, string password, string[] serverRoles, out UserCreationErrorCode errorCode);

		/// <summary>
		/// Creates a new temporary analyst account that cannot login as a normal user.
		/// </summary>
		/// <param name="securityToken">The security token.</param>
		/// <returns>The coresponding analyst's security token.</returns>
		string CreateAnonymousUser(string securityToken);
	}
}
