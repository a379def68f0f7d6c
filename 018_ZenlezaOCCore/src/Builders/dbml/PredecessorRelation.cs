/*
 * Maps a row of dbo.PredecessorRelations, keyed by the pair of predecessor and successor template
 * ids, and ties it to both ActivityTemplate objects. Each id can be set directly only until its
 * EntityRef holds a loaded or assigned template. After that, the navigation property is the only
 * way to change it, and its setter moves the relation between the templates' collections and
 * copies the new template's id.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// A predecessor link between two activity templates. The workflow columns are filled by the database from the linked templates.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PredecessorRelations")]
	public class PredecessorRelation : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _PredecessorActivityTemplateId;
		
		private long _SuccessorActivityTemplateId;
		
		private bool _NestedReset;
		
		private System.Nullable<long> _WorkflowTemplateId;
		
		private System.Nullable<long> _WorkflowInstanceId;
		
		private EntityRef<ActivityTemplate> _PredecessorActivityTemplate;
		
		private EntityRef<ActivityTemplate> _SuccessorActivityTemplate;
		
		public PredecessorRelation()
		{
			// A default EntityRef has no loaded or assigned value, so on a new relation both id
			// properties can still be set directly.
			this._PredecessorActivityTemplate = default(EntityRef<ActivityTemplate>);
			this._SuccessorActivityTemplate = default(EntityRef<ActivityTemplate>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PredecessorActivityTemplateId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long PredecessorActivityTemplateId
		{
			get
			{
				return this._PredecessorActivityTemplateId;
			}
			set
			{
				if ((this._PredecessorActivityTemplateId != value))
				{
					// Once a template is loaded or assigned, changing the id alone would make it
					// disagree with that template, so the setter throws
					// ForeignKeyReferenceAlreadyHasValueException instead.
					if (this._PredecessorActivityTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PredecessorActivityTemplateId = value;
					this.SendPropertyChanged("PredecessorActivityTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SuccessorActivityTemplateId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long SuccessorActivityTemplateId
		{
			get
			{
				return this._SuccessorActivityTemplateId;
			}
			set
			{
				if ((this._SuccessorActivityTemplateId != value))
				{
					if (this._SuccessorActivityTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SuccessorActivityTemplateId = value;
					this.SendPropertyChanged("SuccessorActivityTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NestedReset", DbType="Bit NOT NULL")]
		public bool NestedReset
		{
			get
			{
				return this._NestedReset;
			}
			set
			{
				if ((this._NestedReset != value))
				{
					this.SendPropertyChanging();
					this._NestedReset = value;
					this.SendPropertyChanged("NestedReset");
				}
			}
		}
		
		/// <summary>
		/// Because this value is database generated with AutoSync.Always, it is left out of inserts
		/// and updates and refreshed from the row after each of them. UpdateCheck.Never keeps it
		/// out of the concurrency check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowTemplateId", DbType="BigInt", AutoSync=AutoSync.Always, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WorkflowTemplateId
		{
			get
			{
				return this._WorkflowTemplateId;
			}
			set
			{
				if ((this._WorkflowTemplateId != value))
				{
					this.SendPropertyChanging();
					this._WorkflowTemplateId = value;
					this.SendPropertyChanged("WorkflowTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowInstanceId", DbType="BigInt", AutoSync=AutoSync.Always, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WorkflowInstanceId
		{
			get
			{
				return this._WorkflowInstanceId;
			}
			set
			{
				if ((this._WorkflowInstanceId != value))
				{
					this.SendPropertyChanging();
					this._WorkflowInstanceId = value;
					this.SendPropertyChanged("WorkflowInstanceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_PredecessorRelation", Storage="_PredecessorActivityTemplate", ThisKey="PredecessorActivityTemplateId", OtherKey="ActivityTemplateId", IsForeignKey=true)]
		public ActivityTemplate PredecessorActivityTemplate
		{
			get
			{
				return this._PredecessorActivityTemplate.Entity;
			}
			set
			{
				ActivityTemplate previousValue = this._PredecessorActivityTemplate.Entity;
				// The second test lets the first assignment through even when it is null, so that
				// assignment still marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._PredecessorActivityTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The entity is cleared before the relation leaves the old template's
						// collection. If that removal sets this property back to null, the nested
						// call finds nothing to change and returns.
						this._PredecessorActivityTemplate.Entity = null;
						previousValue.PredecessorRelations.Remove(this);
					}
					this._PredecessorActivityTemplate.Entity = value;
					if ((value != null))
					{
						value.PredecessorRelations.Add(this);
						// The field is written directly because the id property would throw now
						// that the reference holds a value. For example, moving from a template
						// with id 5 to one with id 9 removes this relation from the first
						// template's PredecessorRelations, adds it to the second's and sets the id
						// to 9.
						this._PredecessorActivityTemplateId = value.ActivityTemplateId;
					}
					else
					{
						// With no template, the id falls back to 0.
						this._PredecessorActivityTemplateId = default(long);
					}
					this.SendPropertyChanged("PredecessorActivityTemplate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_PredecessorRelation1", Storage="_SuccessorActivityTemplate", ThisKey="SuccessorActivityTemplateId", OtherKey="ActivityTemplateId", IsForeignKey=true)]
		public ActivityTemplate SuccessorActivityTemplate
		{
			get
			{
				return this._SuccessorActivityTemplate.Entity;
			}
			set
			{
				ActivityTemplate previousValue = this._SuccessorActivityTemplate.Entity;
				if (((previousValue != value) 
							|| (this._SuccessorActivityTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SuccessorActivityTemplate.Entity = null;
						// The successor side works the same way but uses the templates'
						// PredecessorRelations1 collection. A template therefore lists the
						// relations where it is predecessor separately from those where it is
						// successor.
						previousValue.PredecessorRelations1.Remove(this);
					}
					this._SuccessorActivityTemplate.Entity = value;
					if ((value != null))
					{
						value.PredecessorRelations1.Add(this);
						this._SuccessorActivityTemplateId = value.ActivityTemplateId;
					}
					else
					{
						this._SuccessorActivityTemplateId = default(long);
					}
					this.SendPropertyChanged("SuccessorActivityTemplate");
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
}
#pragma warning restore 1591
