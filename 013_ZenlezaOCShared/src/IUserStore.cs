namespace Zenleza.OC.Shared
{
    using System;
    /// <summary>
    /// Defines a provider for user objects.
    /// </summary>
	public interface IUserStore : IDisposable
	{
		/// <summary>
		/// Gets a user based on the user ID.
		/// </summary>
		/// <param name="userID">
		/// The user ID.
		/// </param>
		IOCUser GetUser(long userID);

		/// <summary>
		/// Gets a user based on the user's login ID.
		/// </summary>
		/// <param name="logonID">
		/// The logon ID
		/// </param>
		IOCUser GetUserFromLogonID(string logonID);

		/// <summary>
		/// Creates an empty user. That user attributes must then be set and the Save
		/// method called to create the user in the user database.
		/// </summary>
		IOCUser CreateNewUser();

		/// <summary>
		/// Saves changes to user objects created by the provider (or direct changes by the user).
		/// </summary>
		void Save();
	}
}
