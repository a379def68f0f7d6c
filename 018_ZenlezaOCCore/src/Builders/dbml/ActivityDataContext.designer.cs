#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Reflection;
	using System;

	/// <summary>
	/// Activity templates and instances of the workflows with their ACLs, purposes, predecessors, forms and scripts.
	/// </summary>
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="OC")]
	public class ActivityDataContext : System.Data.Linq.DataContext
	{
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		public ActivityDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		public System.Data.Linq.Table<ActivityTemplate> ActivityTemplates
		{
			get
			{
				return this.GetTable<ActivityTemplate>();
			}
		}
		
		public System.Data.Linq.Table<ActivityInstance> ActivityInstances
		{
			get
			{
				return this.GetTable<ActivityInstance>();
			}
		}
		
		public System.Data.Linq.Table<AclEntry> AclEntries
		{
			get
			{
				return this.GetTable<AclEntry>();
			}
		}
		
		public System.Data.Linq.Table<PurposeReference> PurposeReferences
		{
			get
			{
				return this.GetTable<PurposeReference>();
			}
		}
		
		public System.Data.Linq.Table<Purpose> Purposes
		{
			get
			{
				return this.GetTable<Purpose>();
			}
		}
		
		public System.Data.Linq.Table<PurposeName> PurposeNames
		{
			get
			{
				return this.GetTable<PurposeName>();
			}
		}
		
		public System.Data.Linq.Table<DefaultPurpose> DefaultPurposes
		{
			get
			{
				return this.GetTable<DefaultPurpose>();
			}
		}
		
		public System.Data.Linq.Table<WorkflowInstance2> WorkflowInstances
		{
			get
			{
				return this.GetTable<WorkflowInstance2>();
			}
		}
		
		public System.Data.Linq.Table<PredecessorRelation> PredecessorRelations
		{
			get
			{
				return this.GetTable<PredecessorRelation>();
			}
		}
		
		public System.Data.Linq.Table<Form> Forms
		{
			get
			{
				return this.GetTable<Form>();
			}
		}
		
		public System.Data.Linq.Table<Script> Scripts
		{
			get
			{
				return this.GetTable<Script>();
			}
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.InsertFormReference")]
		public ISingleResult<InsertFormReferenceResult> InsertFormReference([global::System.Data.Linq.Mapping.ParameterAttribute(Name="FormEngineId", DbType="Int")] System.Nullable<int> formEngineId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Name", DbType="NVarChar(200)")] string name)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), formEngineId, name);
			return ((ISingleResult<InsertFormReferenceResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.InsertPurposeName")]
		public int InsertPurposeName([global::System.Data.Linq.Mapping.ParameterAttribute(Name="Name", DbType="NVarChar(250)")] string name)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), name);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetWorkflowForms")]
		public ISingleResult<GetWorkflowFormsResult> GetWorkflowForms([global::System.Data.Linq.Mapping.ParameterAttribute(Name="WorkflowTemplateId", DbType="BigInt")] System.Nullable<long> workflowTemplateId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), workflowTemplateId);
			return ((ISingleResult<GetWorkflowFormsResult>)(result.ReturnValue));
		}
	}
}
#pragma warning restore 1591
