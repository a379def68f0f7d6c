namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Summary description for IProjectRole.
	/// </summary>
	public interface IProjectRole : INamedEntity
	{
		// Abstract methods and properties.
		/// <summary>
		/// Initializes the item
		/// </summary>
		/// <param name="ownerProject"></param>
		void InitNew(IProject ownerProject);

		/// <summary>
		/// OnInitProject event.
		/// </summary>
		/// <summary>
		/// Notifies object consumers that project object is requested
		/// </summary>
		void InitProject(IProject owner);            
        /// <summary>
        /// Raised to supply the owner project on demand.
        /// </summary>
        event InitProjectHandler OnInitProject;

		/// <summary>
		/// The owner project.
		/// </summary>
		IProject Owner { get; }

		/// <summary>
		/// True if the role defines the admin for the project.
		/// </summary>
		bool IsProjectOwner
		{ get; set;}

		/// <summary>
		/// Provides access to role ID in the database
		/// </summary>
		long RoleId
		{ get; set;}


		/// <summary>
		/// Checks if a user is in this role.
		/// </summary>
		/// <param name="user">
		/// User to check group membership for
		/// NOTE that the user object is normally loaded from the user database,
		/// not from the project database, so the IDs will not correspond in 
		/// some cases. The null value is always treated as a non-logged in
		/// users, meaning that they are a member of the Anyone group only.
		/// </param>
		/// <returns></returns>
		bool IsUserInRole(IOCUser user);

		/// <summary>
		/// Adds a user to the role.
		/// </summary>
		/// <param name="user">
		/// User to add
		/// NOTE that the user object is normally loaded from the user database,
		/// not from the project database, so the IDs will not correspond in 
		/// some cases. The null value is always treated as a non-logged in
		/// users, meaning that they are a member of the Anyone group only.
		/// </param>
		void AddUserToRole(IOCUser user);

		/// <summary>
		/// Removes a user from the role.
		/// </summary>
		/// <param name="user">
		/// User to remove.
		/// NOTE that the user object is normally loaded from the user database,
		/// not from the project database, so the IDs will not correspond in 
		/// some cases. The null value is always treated as a non-logged in
		/// users, meaning that they are a member of the Anyone group only.
		/// </param>
		void RemoveUserFromRole(IOCUser user);
	}
}
