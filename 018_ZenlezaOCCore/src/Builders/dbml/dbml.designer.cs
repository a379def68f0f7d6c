#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.AclEntry")]
	public class AclEntry : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _ActivityTemplateId;

		private long _Id;

		private long _WorkflowRoleId;

		private int _Permission;

		private bool _Allow;

		private EntityRef<ActivityTemplate> _ActivityTemplate;

		public AclEntry()
		{
			this._ActivityTemplate = default(EntityRef<ActivityTemplate>);
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActivityTemplateId", DbType="BigInt NOT NULL")]
		public long ActivityTemplateId
		{
			get
			{
				return this._ActivityTemplateId;
			}
			set
			{
				if ((this._ActivityTemplateId != value))
				{
					if (this._ActivityTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ActivityTemplateId = value;
					this.SendPropertyChanged("ActivityTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public long Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowRoleId", DbType="BigInt NOT NULL")]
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
					this.SendPropertyChanging();
					this._WorkflowRoleId = value;
					this.SendPropertyChanged("WorkflowRoleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Permission", DbType="Int NOT NULL")]
		public int Permission
		{
			get
			{
				return this._Permission;
			}
			set
			{
				if ((this._Permission != value))
				{
					this.SendPropertyChanging();
					this._Permission = value;
					this.SendPropertyChanged("Permission");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Allow", DbType="Bit NOT NULL")]
		public bool Allow
		{
			get
			{
				return this._Allow;
			}
			set
			{
				if ((this._Allow != value))
				{
					this.SendPropertyChanging();
					this._Allow = value;
					this.SendPropertyChanged("Allow");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_AclEntry", Storage="_ActivityTemplate", ThisKey="ActivityTemplateId", OtherKey="ActivityTemplateId", IsForeignKey=true)]
		public ActivityTemplate ActivityTemplate
		{
			get
			{
				return this._ActivityTemplate.Entity;
			}
			set
			{
				ActivityTemplate previousValue = this._ActivityTemplate.Entity;
				if (((previousValue != value) 
							|| (this._ActivityTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ActivityTemplate.Entity = null;
						previousValue.AclEntries.Remove(this);
					}
					this._ActivityTemplate.Entity = value;
					if ((value != null))
					{
						value.AclEntries.Add(this);
						this._ActivityTemplateId = value.ActivityTemplateId;
					}
					else
					{
						this._ActivityTemplateId = default(long);
					}
					this.SendPropertyChanged("ActivityTemplate");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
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



	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PurposeReferences")]
	public class PurposeReference : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _ActivityTemplateId;
		
		private long _PurposeNameId;

		private EntityRef<PurposeName> _PurposeName;

		private EntityRef<ActivityTemplate> _ActivityTemplate;

		public PurposeReference()
		{
			this._PurposeName = default(EntityRef<PurposeName>);
			this._ActivityTemplate = default(EntityRef<ActivityTemplate>);
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActivityTemplateId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long ActivityTemplateId
		{
			get
			{
				return this._ActivityTemplateId;
			}
			set
			{
				if ((this._ActivityTemplateId != value))
				{
					if (this._ActivityTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ActivityTemplateId = value;
					this.SendPropertyChanged("ActivityTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurposeNameId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long PurposeNameId
		{
			get
			{
				return this._PurposeNameId;
			}
			set
			{
				if ((this._PurposeNameId != value))
				{
					if (this._PurposeName.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PurposeNameId = value;
					this.SendPropertyChanged("PurposeNameId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PurposeName_PurposeReference", Storage="_PurposeName", ThisKey="PurposeNameId", OtherKey="PurposeNameId", IsForeignKey=true)]
		public PurposeName PurposeName
		{
			get
			{
				return this._PurposeName.Entity;
			}
			set
			{
				PurposeName previousValue = this._PurposeName.Entity;
				if (((previousValue != value) 
							|| (this._PurposeName.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._PurposeName.Entity = null;
						previousValue.PurposeReferences.Remove(this);
					}
					this._PurposeName.Entity = value;
					if ((value != null))
					{
						value.PurposeReferences.Add(this);
						this._PurposeNameId = value.PurposeNameId;
					}
					else
					{
						this._PurposeNameId = default(long);
					}
					this.SendPropertyChanged("PurposeName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_PurposeReference", Storage="_ActivityTemplate", ThisKey="ActivityTemplateId", OtherKey="ActivityTemplateId", IsForeignKey=true, DeleteRule="CASCADE", DeleteOnNull=true)]
		public ActivityTemplate ActivityTemplate
		{
			get
			{
				return this._ActivityTemplate.Entity;
			}
			set
			{
				ActivityTemplate previousValue = this._ActivityTemplate.Entity;
				if (((previousValue != value) 
							|| (this._ActivityTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ActivityTemplate.Entity = null;
						previousValue.PurposeReferences.Remove(this);
					}
					this._ActivityTemplate.Entity = value;
					if ((value != null))
					{
						value.PurposeReferences.Add(this);
						this._ActivityTemplateId = value.ActivityTemplateId;
					}
					else
					{
						this._ActivityTemplateId = default(long);
					}
					this.SendPropertyChanged("ActivityTemplate");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Purposes")]
	public class Purpose : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _WorkflowInstanceId;
		
		private long _PurposeNameId;
		
		private bool _Value;

		private EntityRef<PurposeName> _PurposeName;

		private EntityRef<WorkflowInstance2> _WorkflowInstance2;

		public Purpose()
		{
			this._PurposeName = default(EntityRef<PurposeName>);
			this._WorkflowInstance2 = default(EntityRef<WorkflowInstance2>);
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
					this.SendPropertyChanging();
					this._WorkflowInstanceId = value;
					this.SendPropertyChanged("WorkflowInstanceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurposeNameId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long PurposeNameId
		{
			get
			{
				return this._PurposeNameId;
			}
			set
			{
				if ((this._PurposeNameId != value))
				{
					if (this._PurposeName.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PurposeNameId = value;
					this.SendPropertyChanged("PurposeNameId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="Bit NOT NULL")]
		public bool Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this.SendPropertyChanging();
					this._Value = value;
					this.SendPropertyChanged("Value");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PurposeName_Purpose", Storage="_PurposeName", ThisKey="PurposeNameId", OtherKey="PurposeNameId", IsForeignKey=true)]
		public PurposeName PurposeName
		{
			get
			{
				return this._PurposeName.Entity;
			}
			set
			{
				PurposeName previousValue = this._PurposeName.Entity;
				if (((previousValue != value) 
							|| (this._PurposeName.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._PurposeName.Entity = null;
						previousValue.Purposes.Remove(this);
					}
					this._PurposeName.Entity = value;
					if ((value != null))
					{
						value.Purposes.Add(this);
						this._PurposeNameId = value.PurposeNameId;
					}
					else
					{
						this._PurposeNameId = default(long);
					}
					this.SendPropertyChanged("PurposeName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WorkflowInstance2_Purpose", Storage="_WorkflowInstance2", ThisKey="WorkflowInstanceId", OtherKey="WorkflowInstanceId", IsForeignKey=true, DeleteRule="CASCADE", DeleteOnNull=true)]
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
						previousValue.Purposes.Remove(this);
					}
					this._WorkflowInstance2.Entity = value;
					if ((value != null))
					{
						value.Purposes.Add(this);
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PurposeNames")]
	public class PurposeName : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _PurposeNameId;
		
		private string _Name;

		private EntitySet<PurposeReference> _PurposeReferences;

		private EntitySet<Purpose> _Purposes;

		private EntitySet<DefaultPurpose> _DefaultPurposes;

		public PurposeName()
		{
			this._PurposeReferences = new EntitySet<PurposeReference>(new Action<PurposeReference>(this.attach_PurposeReferences), new Action<PurposeReference>(this.detach_PurposeReferences));
			this._Purposes = new EntitySet<Purpose>(new Action<Purpose>(this.attach_Purposes), new Action<Purpose>(this.detach_Purposes));
			this._DefaultPurposes = new EntitySet<DefaultPurpose>(new Action<DefaultPurpose>(this.attach_DefaultPurposes), new Action<DefaultPurpose>(this.detach_DefaultPurposes));
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurposeNameId", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public long PurposeNameId
		{
			get
			{
				return this._PurposeNameId;
			}
			set
			{
				if ((this._PurposeNameId != value))
				{
					this.SendPropertyChanging();
					this._PurposeNameId = value;
					this.SendPropertyChanged("PurposeNameId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(250) NOT NULL", CanBeNull=false)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PurposeName_PurposeReference", Storage="_PurposeReferences", ThisKey="PurposeNameId", OtherKey="PurposeNameId")]
		public EntitySet<PurposeReference> PurposeReferences
		{
			get
			{
				return this._PurposeReferences;
			}
			set
			{
				this._PurposeReferences.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PurposeName_Purpose", Storage="_Purposes", ThisKey="PurposeNameId", OtherKey="PurposeNameId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PurposeName_DefaultPurpose", Storage="_DefaultPurposes", ThisKey="PurposeNameId", OtherKey="PurposeNameId")]
		public EntitySet<DefaultPurpose> DefaultPurposes
		{
			get
			{
				return this._DefaultPurposes;
			}
			set
			{
				this._DefaultPurposes.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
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
		
		private void attach_PurposeReferences(PurposeReference entity)
		{
			this.SendPropertyChanging();
			entity.PurposeName = this;
		}
		
		private void detach_PurposeReferences(PurposeReference entity)
		{
			this.SendPropertyChanging();
			entity.PurposeName = null;
		}
		
		private void attach_Purposes(Purpose entity)
		{
			this.SendPropertyChanging();
			entity.PurposeName = this;
		}
		
		private void detach_Purposes(Purpose entity)
		{
			this.SendPropertyChanging();
			entity.PurposeName = null;
		}
		
		private void attach_DefaultPurposes(DefaultPurpose entity)
		{
			this.SendPropertyChanging();
			entity.PurposeName = this;
		}
		
		private void detach_DefaultPurposes(DefaultPurpose entity)
		{
			this.SendPropertyChanging();
			entity.PurposeName = null;
		}
	}
}
#pragma warning restore 1591
