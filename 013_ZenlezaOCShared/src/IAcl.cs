namespace Zenleza.OC.Shared
{
    /// <summary>
    /// Contains permission settings for an object
    /// </summary>
    /// <remarks>
    /// Is fairly bare bones and does not contain functionality for changing
    /// the permissions or setting the master list.
    /// </remarks>
    public interface IAcl : IEntity
    {
        /// <summary>
        /// Checks whether a user has a specific permission
        /// </summary>
        /// <param name="user">
        /// the user to check
        /// </param>
        /// <param name="permission">
        /// the permission to check
        /// </param>
        /// <returns>
        /// ALLOW, DENY or UNRESOLVED
        /// </returns>
        SecurityResult CheckPermission(IOCUser user, string permission);

        /// <summary>
        /// The entries.
        /// </summary>
        /// <remarks>
        /// All acl entries in a specific acl.
        /// </remarks>
        EntityCollection Entries { get; }

        /// <summary>
        /// Use this if you've used InitNew() or you won't be able to save
        /// </summary>
        /// <param name="id"></param>
        new void Init(object id);

        /// <summary>
        /// Initializes the Entries property
        /// </summary>
        /// <param name="entries"></param>
        void InitEntries(EntityCollection entries);

        /// <summary>
        /// Initializes a new ACL
        /// </summary>
        /// <param name="owner">
        /// The project this ACL belongs to
        /// </param>
        void InitNew(IProject owner);

        /// <summary>
        /// Initializes from XML
        /// </summary>
        void InitProject(IProject owner);

        /// <summary>
        /// OnInitEntries event
        /// </summary>
        event InitEntityCollectionHandler OnInitEntries;

        /// <summary>
        ///  OnInitProject event.
        /// </summary>
        event InitProjectHandler OnInitProject;

        /// <summary>
        /// The project this ACL belongs to
        /// </summary>
        IProject Owner { get; }

        /// <summary>
        /// The target item that this Acl is controlling access to.
        /// </summary>
        object Target { get; set; }
    }
}
