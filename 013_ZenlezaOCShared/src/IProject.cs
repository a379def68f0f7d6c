namespace Zenleza.OC.Shared
{
    using System;
	using System.Collections;
	using System.Collections.Generic;	
	using Zenleza.OC.Shared.Util;
	using Zenleza.OC.Shared.Eventing;

	/// <summary>
	/// The top level item of a workflow; it owns the purposes, roles and variables that its items
	/// use.
	/// </summary>
	public interface IProject : IItemBase
    {
		/// <summary>
		/// The database ID of the project, kept separate from the GUID Token.
		/// </summary>
		long ProjectId	
		{get;}

        /// <summary>
        /// Globally unique ID of the project in the database.
        /// </summary>
        Guid Token
                
        {get;
            set;
        }

		/// <summary>
		/// The date this project was created
		/// </summary>
		DateTime DateCreated
		{ get; set; }


		/// <summary>
		/// The date this Project was last modified
		/// </summary>
		DateTime DateModified
		{ get; set; }

        /// <summary>
        /// True if the project is over (i.e. it has ended/been completed).
        /// </summary>
        bool Done
        {get;set;}

		/// <summary>
		/// Whether the project is open to users beyond its roles.
		/// </summary>
		bool PublicProject
		{ get; set; }

		/// <summary>
		/// The purposes that the project defines for other Items to use.
		/// </summary>
		NamedEntityCollection ProjectPurposes
		{ get; }

        /// <summary>
        /// The initial purposes automatically added when this project is started
        /// </summary>
        string DefaultPurposes
        { get; set; }

        /// <summary>
        /// Project Roles.
        /// </summary>
        NamedEntityCollection Roles
		{ get; }

		/// <summary>
        /// Get variable
        /// </summary>
        IDictionary<string, string> Variables { get; }

		/// <summary>
		/// Return a list of activity-items that are visible to the current user
		/// </summary>
		/// <returns></returns>
		IEnumerable<IItemBase> GetVisibleActivityActivities();
	}
}
