#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WorkflowInstances")]
	public partial class WorkflowInstance2 : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _WorkflowInstanceId;
		
		private long _WorkflowTemplateId;
		
		private System.DateTime _DateCreated;
		
		private System.Nullable<System.Guid> _WorkflowToken;
		
		private System.DateTime _DateModified;
		
		private bool _Done;
		
		private EntitySet<Purpose> _Purposes;
		
		private EntitySet<ActivityInstance> _ActivityInstances;
		
		private EntitySet<UserRole2> _UserRole2s;
		
    #region Extensibility Method Definitions
    partial void OnCreated();
    partial void OnWorkflowInstanceIdChanging(long value);
    partial void OnWorkflowInstanceIdChanged();
    partial void OnWorkflowTemplateIdChanging(long value);
    partial void OnWorkflowTemplateIdChanged();
    partial void OnDateCreatedChanging(System.DateTime value);
    partial void OnDateCreatedChanged();
    partial void OnWorkflowTokenChanging(System.Nullable<System.Guid> value);
    partial void OnWorkflowTokenChanged();
    partial void OnDateModifiedChanging(System.DateTime value);
    partial void OnDateModifiedChanged();
    partial void OnDoneChanging(bool value);
    partial void OnDoneChanged();
    #endregion
		
    public event PropertyChangingEventHandler PropertyChanging;
		
    public event PropertyChangedEventHandler PropertyChanged;
		
		public WorkflowInstance2()
		{
			this._Purposes = new EntitySet<Purpose>(new Action<Purpose>(this.attach_Purposes), new Action<Purpose>(this.detach_Purposes));
			this._ActivityInstances = new EntitySet<ActivityInstance>(new Action<ActivityInstance>(this.attach_ActivityInstances), new Action<ActivityInstance>(this.detach_ActivityInstances));
			this._UserRole2s = new EntitySet<UserRole2>(new Action<UserRole2>(this.attach_UserRole2s), new Action<UserRole2>(this.detach_UserRole2s));
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowInstanceId", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public long WorkflowInstanceId
		{
			get
			{
				return this._WorkflowInstanceId;
			}
			set
			{
				if ((this._WorkflowInstanceId != value))
				{
					this.OnWorkflowInstanceIdChanging(value);
					this.SendPropertyChanging();
					this._WorkflowInstanceId = value;
					this.SendPropertyChanged("WorkflowInstanceId");
					this.OnWorkflowInstanceIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowTemplateId", DbType="BigInt NOT NULL")]
		public long WorkflowTemplateId
		{
			get
			{
				return this._WorkflowTemplateId;
			}
			set
			{
				if ((this._WorkflowTemplateId != value))
				{
					this.OnWorkflowTemplateIdChanging(value);
					this.SendPropertyChanging();
					this._WorkflowTemplateId = value;
					this.SendPropertyChanged("WorkflowTemplateId");
					this.OnWorkflowTemplateIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateCreated", DbType="DateTime NOT NULL")]
		public System.DateTime DateCreated
		{
			get
			{
				return this._DateCreated;
			}
			set
			{
				if ((this._DateCreated != value))
				{
					this.OnDateCreatedChanging(value);
					this.SendPropertyChanging();
					this._DateCreated = value;
					this.SendPropertyChanged("DateCreated");
					this.OnDateCreatedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowToken", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> WorkflowToken
		{
			get
			{
				return this._WorkflowToken;
			}
			set
			{
				if ((this._WorkflowToken != value))
				{
					this.OnWorkflowTokenChanging(value);
					this.SendPropertyChanging();
					this._WorkflowToken = value;
					this.SendPropertyChanged("WorkflowToken");
					this.OnWorkflowTokenChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateModified", DbType="DateTime NOT NULL")]
		public System.DateTime DateModified
		{
			get
			{
				return this._DateModified;
			}
			set
			{
				if ((this._DateModified != value))
				{
					this.OnDateModifiedChanging(value);
					this.SendPropertyChanging();
					this._DateModified = value;
					this.SendPropertyChanged("DateModified");
					this.OnDateModifiedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Done", DbType="Bit NOT NULL")]
		public bool Done
		{
			get
			{
				return this._Done;
			}
			set
			{
				if ((this._Done != value))
				{
					this.OnDoneChanging(value);
					this.SendPropertyChanging();
					this._Done = value;
					this.SendPropertyChanged("Done");
					this.OnDoneChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WorkflowInstance2_Purpose", Storage="_Purposes", ThisKey="WorkflowInstanceId", OtherKey="WorkflowInstanceId")]
		public EntitySet<Purpose> Purposes
		{
			get
			{
				return this._Purposes;
			}
			set
			{
				this._Purposes.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WorkflowInstance2_ActivityInstance", Storage="_ActivityInstances", ThisKey="WorkflowInstanceId", OtherKey="WorkflowInstanceId")]
		public EntitySet<ActivityInstance> ActivityInstances
		{
			get
			{
				return this._ActivityInstances;
			}
			set
			{
				this._ActivityInstances.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WorkflowInstance2_UserRole2", Storage="_UserRole2s", ThisKey="WorkflowInstanceId", OtherKey="WorkflowInstanceId")]
		public EntitySet<UserRole2> UserRole2s
		{
			get
			{
				return this._UserRole2s;
			}
			set
			{
				this._UserRole2s.Assign(value);
			}
		}

		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_Purposes(Purpose entity)
		{
			this.SendPropertyChanging();
			entity.WorkflowInstance2 = this;
		}
		
		private void detach_Purposes(Purpose entity)
		{
			this.SendPropertyChanging();
			entity.WorkflowInstance2 = null;
		}
		
		private void attach_ActivityInstances(ActivityInstance entity)
		{
			this.SendPropertyChanging();
			entity.WorkflowInstance2 = this;
		}
		
		private void detach_ActivityInstances(ActivityInstance entity)
		{
			this.SendPropertyChanging();
			entity.WorkflowInstance2 = null;
		}
		
		private void attach_UserRole2s(UserRole2 entity)
		{
			this.SendPropertyChanging();
			entity.WorkflowInstance2 = this;
		}
		
		private void detach_UserRole2s(UserRole2 entity)
		{
			this.SendPropertyChanging();
			entity.WorkflowInstance2 = null;
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.UserRoles")]
	public partial class UserRole2 : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _UserId;
		
		private long _WorkflowRoleId;
		
		private long _WorkflowInstanceId;
		
		private EntityRef<WorkflowInstance2> _WorkflowInstance2;

    #region Extensibility Method Definitions
    partial void OnCreated();
    partial void OnUserIdChanging(long value);
    partial void OnUserIdChanged();
    partial void OnWorkflowRoleIdChanging(long value);
    partial void OnWorkflowRoleIdChanged();
    partial void OnWorkflowInstanceIdChanging(long value);
    partial void OnWorkflowInstanceIdChanged();
    #endregion

    public event PropertyChangingEventHandler PropertyChanging;
		
    public event PropertyChangedEventHandler PropertyChanged;
		
		public UserRole2()
		{
			this._WorkflowInstance2 = default(EntityRef<WorkflowInstance2>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long UserId
		{
			get
			{
				return this._UserId;
			}
			set
			{
				if ((this._UserId != value))
				{
					this.OnUserIdChanging(value);
					this.SendPropertyChanging();
					this._UserId = value;
					this.SendPropertyChanged("UserId");
					this.OnUserIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowRoleId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long WorkflowRoleId
		{
			get
			{
				return this._WorkflowRoleId;
			}
			set
			{
				if ((this._WorkflowRoleId != value))
				{
					this.OnWorkflowRoleIdChanging(value);
					this.SendPropertyChanging();
					this._WorkflowRoleId = value;
					this.SendPropertyChanged("WorkflowRoleId");
					this.OnWorkflowRoleIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowInstanceId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long WorkflowInstanceId
		{
			get
			{
				return this._WorkflowInstanceId;
			}
			set
			{
				if ((this._WorkflowInstanceId != value))
				{
					if (this._WorkflowInstance2.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnWorkflowInstanceIdChanging(value);
					this.SendPropertyChanging();
					this._WorkflowInstanceId = value;
					this.SendPropertyChanged("WorkflowInstanceId");
					this.OnWorkflowInstanceIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WorkflowInstance2_UserRole2", Storage="_WorkflowInstance2", ThisKey="WorkflowInstanceId", OtherKey="WorkflowInstanceId", IsForeignKey=true, DeleteOnNull=true, DeleteRule="CASCADE")]
		public WorkflowInstance2 WorkflowInstance2
		{
			get
			{
				return this._WorkflowInstance2.Entity;
			}
			set
			{
				WorkflowInstance2 previousValue = this._WorkflowInstance2.Entity;
				if (((previousValue != value) 
							|| (this._WorkflowInstance2.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WorkflowInstance2.Entity = null;
						previousValue.UserRole2s.Remove(this);
					}
					this._WorkflowInstance2.Entity = value;
					if ((value != null))
					{
						value.UserRole2s.Add(this);
						this._WorkflowInstanceId = value.WorkflowInstanceId;
					}
					else
					{
						this._WorkflowInstanceId = default(long);
					}
					this.SendPropertyChanged("WorkflowInstance2");
				}
			}
		}

		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	public partial class InsertFormReferenceResult
	{
		
		private System.Nullable<decimal> _Column1;
		
		public InsertFormReferenceResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Column1", DbType="Decimal(0,0)")]
		public System.Nullable<decimal> Column1
		{
			get
			{
				return this._Column1;
			}
			set
			{
				if ((this._Column1 != value))
				{
					this._Column1 = value;
				}
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="OC")]
	public partial class OCDataContext : System.Data.Linq.DataContext
	{
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
    #region Extensibility Method Definitions
    partial void OnCreated();
    #endregion
		
		public OCDataContext() : 
				base(global::Zenleza.OC.Core.Properties.Settings.Default.OCConnectionString, mappingSource)
		{
			OnCreated();
		}
		
		public OCDataContext(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public OCDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public OCDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public OCDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public System.Data.Linq.Table<WorkflowInstance> WorkflowInstances
		{
			get
			{
				return this.GetTable<WorkflowInstance>();
			}
		}
		
		public System.Data.Linq.Table<WorkflowTemplate> WorkflowTemplates
		{
			get
			{
				return this.GetTable<WorkflowTemplate>();
			}
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.DeleteWorkflowInstance")]
		public int DeleteWorkflowInstance([global::System.Data.Linq.Mapping.ParameterAttribute(Name="WorkflowInstanceId", DbType="BigInt")] System.Nullable<long> workflowInstanceId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), workflowInstanceId);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetPrivateWorkflowList")]
		public ISingleResult<GetPrivateWorkflowListResult> GetPrivateWorkflowList([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(500)")] string searchString)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), searchString);
			return ((ISingleResult<GetPrivateWorkflowListResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetScripts")]
		public ISingleResult<GetScriptsResult> GetScripts()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
			return ((ISingleResult<GetScriptsResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetUserWorkflows")]
		public ISingleResult<GetUserWorkflowsResult> GetUserWorkflows([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="BigInt")] System.Nullable<long> userId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId);
			return ((ISingleResult<GetUserWorkflowsResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetWorkflowForms")]
		public ISingleResult<GetWorkflowFormsResult> GetWorkflowForms([global::System.Data.Linq.Mapping.ParameterAttribute(Name="WorkflowTemplateId", DbType="BigInt")] System.Nullable<long> workflowTemplateId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), workflowTemplateId);
			return ((ISingleResult<GetWorkflowFormsResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.Questionnaire_GetList")]
		public ISingleResult<Questionnaire_GetListResult> Questionnaire_GetList([global::System.Data.Linq.Mapping.ParameterAttribute(Name="Domain", DbType="NVarChar(50)")] string domain, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="SearchString", DbType="NVarChar(50)")] string searchString)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), domain, searchString);
			return ((ISingleResult<Questionnaire_GetListResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.SetActiveWorkflowTemplate")]
		public int SetActiveWorkflowTemplate([global::System.Data.Linq.Mapping.ParameterAttribute(Name="WorkflowTemplateId", DbType="BigInt")] System.Nullable<long> workflowTemplateId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), workflowTemplateId);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.StartWorkflow")]
		public int StartWorkflow([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(250)")] string workflowName, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="BigInt")] ref System.Nullable<long> workflowInstanceId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), workflowName, workflowInstanceId);
			workflowInstanceId = ((System.Nullable<long>)(result.GetParameterValue(1)));
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetStartableProjects")]
		public ISingleResult<GetStartableProjectsResult> GetStartableProjects([global::System.Data.Linq.Mapping.ParameterAttribute(Name="Domain", DbType="NVarChar(50)")] string domain, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ProjectType", DbType="NVarChar(250)")] string projectType)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), domain, projectType);
			return ((ISingleResult<GetStartableProjectsResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.lib_getscript")]
		public ISingleResult<lib_getscriptResult> lib_getscript([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(50)")] string scriptname)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), scriptname);
			return ((ISingleResult<lib_getscriptResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.lib_ScriptInsert")]
		public int lib_ScriptInsert([global::System.Data.Linq.Mapping.ParameterAttribute(Name="Name", DbType="NVarChar(250)")] string name, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Language", DbType="NVarChar(250)")] string language, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Code", DbType="NText")] string code)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), name, language, code);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.lib_ScriptUpdate")]
		public int lib_ScriptUpdate([global::System.Data.Linq.Mapping.ParameterAttribute(Name="Name", DbType="NVarChar(250)")] string name, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Language", DbType="NVarChar(250)")] string language, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Code", DbType="NText")] string code)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), name, language, code);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.lib_ScriptExists")]
		public ISingleResult<lib_ScriptExistsResult> lib_ScriptExists([global::System.Data.Linq.Mapping.ParameterAttribute(Name="ScriptName", DbType="NVarChar(250)")] string scriptName)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), scriptName);
			return ((ISingleResult<lib_ScriptExistsResult>)(result.ReturnValue));
		}
	}
	
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="OC60")]
	public partial class ProjectVariablesDataContext : System.Data.Linq.DataContext
	{
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
    #region Extensibility Method Definitions
    partial void OnCreated();
    #endregion
		
		public ProjectVariablesDataContext() : 
				base(global::Zenleza.OC.Core.Properties.Settings.Default.OC60ConnectionString, mappingSource)
		{
			OnCreated();
		}
		
		public ProjectVariablesDataContext(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public ProjectVariablesDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public ProjectVariablesDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public ProjectVariablesDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public System.Data.Linq.Table<WorkflowVariable> WorkflowVariables
		{
			get
			{
				return this.GetTable<WorkflowVariable>();
			}
		}
		
		public System.Data.Linq.Table<WorkflowVariableName> WorkflowVariableNames
		{
			get
			{
				return this.GetTable<WorkflowVariableName>();
			}
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.InsertWorkflowVariable")]
		public int InsertWorkflowVariable([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(1000)")] string name, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="BigInt")] System.Nullable<long> workflowInstanceId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string value)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), name, workflowInstanceId, value);
			return ((int)(result.ReturnValue));
		}
	}
}
#pragma warning restore 1591
