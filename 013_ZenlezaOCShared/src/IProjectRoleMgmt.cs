namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Used for adding/removing a IOCUSer to/from an IProjectRole.
	/// </summary>
	public interface IProjectRoleMgmt
	{
		/// <summary>
		/// Adds a user to a specific role.
		/// </summary>
		/// <param name="user"></param>
		/// <param name="role"></param>
		void AddUserToRole(IOCUser user, IProjectRole role);
		/// <summary>
		/// Removes a user from a specific role.
		/// </summary>
		/// <param name="user"></param>
		/// <param name="role"></param>
		void RemoveUserFromRole(IOCUser user, IProjectRole role);
		/// <summary>
		/// Adda a user defined by the logon ID to a specific role
		/// </summary>
		/// <param name="logonId"></param>
		/// <param name="role"></param>
		void AddUserToRole (string logonId, IProjectRole role);   
		/// <summary>
		/// Removes a user defined by the logon ID from a specific role
		/// </summary>
		/// <param name="logonId"></param>
		/// <param name="role"></param>
		void RemoveUserFromRole (string logonId, IProjectRole role); 
		/// <summary>
		/// Adds a user defined by the logon ID to a specific role identified by the role name
		/// </summary>
		/// <param name="project"></param>
		/// <param name="loginId"></param>
		/// <param name="roleName"></param>
		void AddUserToRole (IProject project, string loginId, string roleName); 
		/// <summary>
		/// Removes a user defined by the logon ID from a specific role identified by the role name
		/// </summary>
		/// <param name="project"></param>
		/// <param name="loginId"></param>
		/// <param name="roleName"></param>
		void RemoveUserFromRole (IProject project, string loginId, string roleName); 
	}
}
