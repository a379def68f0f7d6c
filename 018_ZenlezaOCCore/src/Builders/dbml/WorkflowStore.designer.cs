namespace Zenleza.OC.Core.Builders.dbml {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WorkflowInstances")]
	public class WorkflowInstance : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _WorkflowInstanceId;
		
		private long _WorkflowTemplateId;

		private System.DateTime _DateCreated;

		private System.Nullable<System.Guid> _WorkflowToken;

		private System.DateTime _DateModified;
		
		private bool _Done;
		
		private EntityRef<WorkflowTemplate> _WorkflowTemplate;

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		public WorkflowInstance()
		{
			this._WorkflowTemplate = default(EntityRef<WorkflowTemplate>);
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
                    SendPropertyChanging();
					this._WorkflowInstanceId = value;
                    SendPropertyChanged("WorkflowInstanceId");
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
					if (this._WorkflowTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
                    SendPropertyChanging();
					this._WorkflowTemplateId = value;
                    SendPropertyChanged("WorkflowTemplateId");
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
                    SendPropertyChanging();
					this._DateCreated = value;
                    SendPropertyChanged("DateCreated");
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
                    SendPropertyChanging();
					this._WorkflowToken = value;
                    SendPropertyChanged("WorkflowToken");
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
                    SendPropertyChanging();
					this._DateModified = value;
                    SendPropertyChanged("DateModified");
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
                    SendPropertyChanging();
					this._Done = value;
                    SendPropertyChanged("Done");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WorkflowTemplate_WorkflowInstance", Storage="_WorkflowTemplate", ThisKey="WorkflowTemplateId", OtherKey="WorkflowTemplateId", IsForeignKey=true)]
		public WorkflowTemplate WorkflowTemplate
		{
			get
			{
				return this._WorkflowTemplate.Entity;
			}
			set
			{
				WorkflowTemplate previousValue = this._WorkflowTemplate.Entity;
				if (((previousValue != value) 
							|| (this._WorkflowTemplate.HasLoadedOrAssignedValue == false)))
				{
                    SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WorkflowTemplate.Entity = null;
						previousValue.WorkflowInstances.Remove(this);
					}
					this._WorkflowTemplate.Entity = value;
					if ((value != null))
					{
						value.WorkflowInstances.Add(this);
						this._WorkflowTemplateId = value.WorkflowTemplateId;
					}
					else
					{
						this._WorkflowTemplateId = default(long);
					}
                    SendPropertyChanged("WorkflowTemplate");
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
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WorkflowTemplates")]
	public class WorkflowTemplate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _WorkflowTemplateId;
		
		private string _WorkflowName;
		
		private string _WelcomeText;
		
		private System.DateTime _DateCreated;
		
		private bool _PublicWorkflow;
		
		private bool _ShowWelcomeScreen;

		private bool _AdvancedOptions;
		
		private string _Language;
		
		private string _VariableMappings;
		
		private string _MappingDetails;

        private bool _Active;

        private bool _IsPreview;

		private EntitySet<WorkflowInstance> _WorkflowInstances;

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		public WorkflowTemplate()
		{
			this._WorkflowInstances = new EntitySet<WorkflowInstance>(new Action<WorkflowInstance>(this.attach_WorkflowInstances), new Action<WorkflowInstance>(this.detach_WorkflowInstances));
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowTemplateId", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
                    SendPropertyChanging();
					this._WorkflowTemplateId = value;
                    SendPropertyChanged("WorkflowTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowName", DbType="NVarChar(250) NOT NULL", CanBeNull=false)]
		public string WorkflowName
		{
			get
			{
				return this._WorkflowName;
			}
			set
			{
				if ((this._WorkflowName != value))
				{
                    SendPropertyChanging();
					this._WorkflowName = value;
                    SendPropertyChanged("WorkflowName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WelcomeText", DbType="NVarChar(MAX)")]
		public string WelcomeText
		{
			get
			{
				return this._WelcomeText;
			}
			set
			{
				if ((this._WelcomeText != value))
				{
                    SendPropertyChanging();
					this._WelcomeText = value;
                    SendPropertyChanged("WelcomeText");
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
                    SendPropertyChanging();
					this._DateCreated = value;
                    SendPropertyChanged("DateCreated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PublicWorkflow", DbType="Bit NOT NULL")]
		public bool PublicWorkflow
		{
			get
			{
				return this._PublicWorkflow;
			}
			set
			{
				if ((this._PublicWorkflow != value))
				{
                    SendPropertyChanging();
					this._PublicWorkflow = value;
                    SendPropertyChanged("PublicWorkflow");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowWelcomeScreen", DbType="Bit NOT NULL")]
		public bool ShowWelcomeScreen
		{
			get
			{
				return this._ShowWelcomeScreen;
			}
			set
			{
				if ((this._ShowWelcomeScreen != value))
				{
                    SendPropertyChanging();
					this._ShowWelcomeScreen = value;
                    SendPropertyChanged("ShowWelcomeScreen");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AdvancedOptions", DbType="Bit NOT NULL")]
		public bool AdvancedOptions
		{
			get
			{
				return this._AdvancedOptions;
			}
			set
			{
				if ((this._AdvancedOptions != value))
				{
                    SendPropertyChanging();
					this._AdvancedOptions = value;
                    SendPropertyChanged("AdvancedOptions");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Language", DbType="NVarChar(MAX)")]
		public string Language
		{
			get
			{
				return this._Language;
			}
			set
			{
				if ((this._Language != value))
				{
                    SendPropertyChanging();
					this._Language = value;
                    SendPropertyChanged("Language");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VariableMappings", DbType="NVarChar(MAX)")]
		public string VariableMappings
		{
			get
			{
				return this._VariableMappings;
			}
			set
			{
				if ((this._VariableMappings != value))
				{
                    SendPropertyChanging();
					this._VariableMappings = value;
                    SendPropertyChanged("VariableMappings");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MappingDetails", DbType="NVarChar(MAX)")]
		public string MappingDetails
		{
			get
			{
				return this._MappingDetails;
			}
			set
			{
				if ((this._MappingDetails != value))
				{
                    SendPropertyChanging();
					this._MappingDetails = value;
                    SendPropertyChanged("MappingDetails");
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Active", DbType = "Bit NOT NULL")]
        public bool Active
        {
            get
            {
                return this._Active;
            }
            set
            {
                if ((this._Active != value))
                {
                    SendPropertyChanging();
                    this._Active = value;
                    SendPropertyChanged("Active");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_IsPreview", DbType = "Bit NOT NULL")]
        public bool IsPreview
        {
            get
            {
                return this._IsPreview;
            }
            set
            {
                if ((this._IsPreview != value))
                {
                    SendPropertyChanging();
                    this._IsPreview = value;
                    SendPropertyChanged("IsPreview");
                }
            }
        }
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WorkflowTemplate_WorkflowInstance", Storage="_WorkflowInstances", ThisKey="WorkflowTemplateId", OtherKey="WorkflowTemplateId")]
		public EntitySet<WorkflowInstance> WorkflowInstances
		{
			get
			{
				return this._WorkflowInstances;
			}
			set
			{
				this._WorkflowInstances.Assign(value);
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
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
		}

		private void attach_WorkflowInstances(WorkflowInstance entity)
		{
			this.SendPropertyChanging();
			entity.WorkflowTemplate = this;
		}
		
		private void detach_WorkflowInstances(WorkflowInstance entity)
		{
			this.SendPropertyChanging();
			entity.WorkflowTemplate = null;
		}
	}
}
#pragma warning restore 1591
