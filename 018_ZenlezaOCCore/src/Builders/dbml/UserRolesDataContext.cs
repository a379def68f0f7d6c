/*
 * Gives LINQ to SQL access to dbo.UserRoles over a connection the caller supplies. The static
 * AttributeMappingSource is shared by every instance, so the attribute mapping is built once.
 * UserRoles returns the context's table for queries, inserts and deletes.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Reflection;
	using System;

	/// <summary>
	/// The role memberships of users in workflow instances.
	/// </summary>
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="OC")]
	public class UserRolesDataContext : System.Data.Linq.DataContext
	{
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		public UserRolesDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		public System.Data.Linq.Table<UserRole> UserRoles
		{
			get
			{
				return this.GetTable<UserRole>();
			}
		}
	}
}
#pragma warning restore 1591
