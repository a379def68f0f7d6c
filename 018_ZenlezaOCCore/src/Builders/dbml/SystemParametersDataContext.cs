/*
 * Gives LINQ to SQL access to the System_Parameter table and to the stored procedure that returns
 * all parameters, over a connection that the caller supplies.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Reflection;
	using System;

	/// <summary>
	/// The server parameters stored in the database.
	/// </summary>
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="OC")]
	public class SystemParametersDataContext : System.Data.Linq.DataContext
	{
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		public SystemParametersDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		public System.Data.Linq.Table<System_Parameter> System_Parameters
		{
			get
			{
				return this.GetTable<System_Parameter>();
			}
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.System_ParameterGetAll")]
		public ISingleResult<System_ParameterGetAllResult> System_ParameterGetAll()
		{
			// GetCurrentMethod passes this method, with its Function attribute, to
			// ExecuteMethodCall, which runs dbo.System_ParameterGetAll. The returned result can be
			// enumerated only once.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
			return ((ISingleResult<System_ParameterGetAllResult>)(result.ReturnValue));
		}
	}
}
#pragma warning restore 1591
