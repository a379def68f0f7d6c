/*
 * Gives LINQ to SQL queries over the WorkflowRole table through a connection that the caller
 * supplies.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Reflection;
	using System;

	/// <summary>
	/// The project roles of the workflow templates.
	/// </summary>
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="OC")]
	public class RolesDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// This is static, so every instance of the context shares one attribute-based mapping.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		public RolesDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		public System.Data.Linq.Table<WorkflowRole> WorkflowRoles
		{
			get
			{
				// Each call returns the context's table, whose queries run only when they are
				// enumerated.
				return this.GetTable<WorkflowRole>();
			}
		}
	}
}
#pragma warning restore 1591
