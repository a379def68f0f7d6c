namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Interface to a server security inspector.
	/// </summary>
	public interface IServerSecurityInspector
	{
		/// <summary>
		/// Validate if a user has a role.
		/// </summary>
		/// <param name="securityToken">The security token.</param>
		/// <param name="serverRoleName">Name of the server role.</param>
		/// <returns>True in the user has the specified role, else false.</returns>
		bool IsInRole(string securityToken, string serverRoleName);
	}
}
