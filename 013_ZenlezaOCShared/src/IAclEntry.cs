namespace Zenleza.OC.Shared
{
	using System;
	using System.ComponentModel;

	#region PermissionType
	/// <summary>
	/// Ways to access a resource
	/// </summary>
	[Flags]
	public enum PermissionType
	{
		/// <summary>
		/// Allowed to read the item
		/// </summary>
		Read	= 0x01,

		/// <summary>
		/// Allowed to write to the item
		/// </summary>
		Write	= 0x02,

		/// <summary>
		/// Allowed to modify the item
		/// </summary>
		Modify	= 0x04,

		/// <summary>
		/// Allowed to answer the item's interview (the designer's Execute permission)
		/// </summary>
		Answer	= 0x08,

		/// <summary>
		/// Allowed to administer the item (the designer's View permission)
		/// </summary>
		Admin	= 0x10
	}
	#endregion

	#region AccessType
	/// <summary>
	/// ALLOW or DENY
	/// </summary>
	public enum AccessType
	{
		/// <summary>
		/// For granting permission
		/// </summary>
		Allow	= 0,

		/// <summary>
		/// For denying permission
		/// </summary>
		Deny	= 1
	}
	#endregion

	/// <summary>
	/// Contains a single permission setting 
	/// </summary>
	public interface IAclEntry
	{
		/// <summary>
		/// The project this ACL belongs to
		/// </summary>
		IProject Owner { get; }

		/// <summary>
		/// The right that is the entry controls access to
		/// </summary>
		PermissionType Permission { get; set; }

		/// <summary>
		/// The project role this entry is about
		/// </summary>
		IProjectRole Role { get; set; }

		/// <summary>
		/// The type of permission this entry gives
		/// </summary>
		AccessType Type { get; set; }

		/// <summary>
		/// The parent ACL
		/// </summary>
		IAcl Acl { get; }

		/// <summary>
		/// The database ID of the entry
		/// </summary>
		[Obsolete("Obsolete for some reason.")]
		object ID { get; }

		/// <summary>
		/// Monitors for changes to Properties.
		/// </summary>
		new IObjectChangedMonitor ChangeMonitor { get; set; }

		/// <summary>
		/// True if this ACL entry has been marked for deletion
		/// </summary>
		new bool Deleted { get; }

		/// <summary>
		/// True if any properties have been modified
		/// </summary>
		new bool Modified { get; }

		/// <summary>
		/// True if this object has not been saved
		/// </summary>
		new bool NewObject { get; }

		/// <summary>
		/// OnInitProject event.
		/// </summary>
		event InitProjectHandler OnInitProject;

		/// <summary>
		/// Initializes a new object
		/// </summary>
		/// <param name="acl">
		/// The account list entries to "drag in"
		/// </param>
		void InitNew(IAcl acl);

		/// <summary>
		/// Initializes an existing entry
		/// </summary>
		/// <param name="id">
		/// The database ID of the entry
		/// </param>
		/// <param name="acl">
		/// The account list entries to "drag in"
		/// </param>
		/// <param name="permission">
		/// The permission to be granted/denied
		/// </param>
		/// <param name="role">
		/// The user or group this is about
		/// </param>
		/// <param name="type">
		/// Whether access is granted or denied
		/// </param>
		void Init(object id, IAcl acl, PermissionType permission,
			IProjectRole role, AccessType type);

		/// <summary>
		/// Initializes the ID property
		/// </summary>
		void InitID(object id);

		/// <summary>
		/// Marks this object to be deleted by Save()
		/// </summary>
		void Delete();

		/// <summary>
		/// Indicates whether the ACL has been changed
		/// </summary>
		event EventHandler OnChange;

		/// <summary>
		/// Notifies object consumers that project object are deleted
		/// </summary>
		event EventHandler OnDelete;

		/// <summary>
		/// Saves the object
		/// </summary>
		void Save();

		/// <summary>
		/// Updates the database if this entry has been changed
		/// </summary>
		/// <param name="id">
		/// The ID of the entry in the ACL entries database
		/// </param>
		void Save(object id);

		/// <summary>
		/// Initializes an empty object
		/// </summary>
		new void InitNew();

		/// <summary>
		/// Raised with the name of the property that changed; it pairs with ChangeMonitor, which
		/// records changes for Save().
		/// </summary>
		event PropertyChangedEventHandler PropertyChanged;
	}
}
