/*
 * Maps one row of dbo.ActivityTemplates for LINQ to SQL and reports every property write through
 * INotifyPropertyChanging and INotifyPropertyChanged, which a DataContext uses to track changes.
 * Column properties store scalar values. The EntitySet collections hold dependent rows and use
 * attach/detach callbacks to point each child's back-reference at this template. The three
 * EntityRef references (ActivityClass, the parent template, Form) keep their foreign-key id fields
 * in step and add or remove this object in the other side's collection. Through
 * ParentActivityTemplateId, templates form a tree: ActivityTemplates holds the children, and
 * ActivityTemplate1 is the parent.
 */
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ActivityTemplates")]
	public class ActivityTemplate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One static instance is reused for every PropertyChanging event, so PropertyChanging
		/// listeners are never told which property is about to change; only PropertyChanged carries
		/// the name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Unlike the other id columns, this one has no matching reference in the class, so its
		/// setter has no foreign-key guard.
		/// </summary>
		private System.Nullable<long> _WorkflowTemplateId;
		
		/// <summary>
		/// Identity primary key. It is 0 on a new object until the database generates it on insert.
		/// </summary>
		private long _ActivityTemplateId;
		
		/// <summary>
		/// Mirrors the parent reference in _ActivityTemplate1. The ActivityTemplate1 setter writes
		/// this field directly, and the public setter refuses changes once that reference holds a
		/// value.
		/// </summary>
		private System.Nullable<long> _ParentActivityTemplateId;
		
		private int _ActivityClassId;
		
		private string _Name;
		
		private string _Text;
		
		private string _Description;
		
		private System.Nullable<int> _FormId;
		
		private int _Index;
		
		private string _PurposeRule;
		
		private string _CustomProperties;
		
		private string _StaticData;
		
		private System.Nullable<bool> _AutoCloseIfPossible;
		
		/// <summary>
		/// Relations in which this template is the predecessor, matched on
		/// PredecessorActivityTemplateId.
		/// </summary>
		private EntitySet<PredecessorRelation> _PredecessorRelations;
		
		/// <summary>
		/// Relations in which this template is the successor, matched on
		/// SuccessorActivityTemplateId.
		/// </summary>
		private EntitySet<PredecessorRelation> _PredecessorRelations1;
		
		private EntitySet<AclEntry> _AclEntries;
		
		private EntitySet<PurposeReference> _PurposeReferences;
		
		/// <summary>
		/// Child templates, whose ParentActivityTemplateId equals this template's
		/// ActivityTemplateId.
		/// </summary>
		private EntitySet<ActivityTemplate> _ActivityTemplates;
		
		private EntitySet<ActivityTemplateScript> _ActivityTemplateScripts;
		
		private EntitySet<ActivityInstance> _ActivityInstances;
		
		private EntityRef<ActivityClass> _ActivityClass;

		private EntityRef<ActivityTemplate> _ActivityTemplate1;
		
		private EntityRef<Form> _Form;
		
		public ActivityTemplate()
		{
			// Each EntitySet gets the matching attach/detach methods below, which it calls when an
			// item is added or removed, so both ends of the association stay in step.
			this._PredecessorRelations = new EntitySet<PredecessorRelation>(new Action<PredecessorRelation>(this.attach_PredecessorRelations), new Action<PredecessorRelation>(this.detach_PredecessorRelations));
			this._PredecessorRelations1 = new EntitySet<PredecessorRelation>(new Action<PredecessorRelation>(this.attach_PredecessorRelations1), new Action<PredecessorRelation>(this.detach_PredecessorRelations1));
			this._AclEntries = new EntitySet<AclEntry>(new Action<AclEntry>(this.attach_AclEntries), new Action<AclEntry>(this.detach_AclEntries));
			this._PurposeReferences = new EntitySet<PurposeReference>(new Action<PurposeReference>(this.attach_PurposeReferences), new Action<PurposeReference>(this.detach_PurposeReferences));
			this._ActivityTemplates = new EntitySet<ActivityTemplate>(new Action<ActivityTemplate>(this.attach_ActivityTemplates), new Action<ActivityTemplate>(this.detach_ActivityTemplates));
			this._ActivityTemplateScripts = new EntitySet<ActivityTemplateScript>(new Action<ActivityTemplateScript>(this.attach_ActivityTemplateScripts), new Action<ActivityTemplateScript>(this.detach_ActivityTemplateScripts));
			this._ActivityInstances = new EntitySet<ActivityInstance>(new Action<ActivityInstance>(this.attach_ActivityInstances), new Action<ActivityInstance>(this.detach_ActivityInstances));
			// A default EntityRef reports HasLoadedOrAssignedValue as false until it is loaded or
			// assigned, so the id setters may be changed freely on a new object.
			this._ActivityClass = default(EntityRef<ActivityClass>);
			this._ActivityTemplate1 = default(EntityRef<ActivityTemplate>);
			this._Form = default(EntityRef<Form>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowTemplateId", DbType="BigInt")]
		public System.Nullable<long> WorkflowTemplateId
		{
			get
			{
				return this._WorkflowTemplateId;
			}
			set
			{
				// An equal value skips both events, so rewriting the same value does not mark the
				// entity as changed. Two nulls compare equal here.
				if ((this._WorkflowTemplateId != value))
				{
					this.SendPropertyChanging();
					this._WorkflowTemplateId = value;
					this.SendPropertyChanged("WorkflowTemplateId");
				}
			}
		}
		
		/// <summary>
		/// Storage names the backing field, so LINQ to SQL reads and writes _ActivityTemplateId
		/// directly when it materializes rows and when AutoSync copies back the generated identity
		/// after insert. Those writes bypass this setter and its events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActivityTemplateId", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
					this.SendPropertyChanging();
					this._ActivityTemplateId = value;
					this.SendPropertyChanged("ActivityTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentActivityTemplateId", DbType="BigInt")]
		public System.Nullable<long> ParentActivityTemplateId
		{
			get
			{
				return this._ParentActivityTemplateId;
			}
			set
			{
				if ((this._ParentActivityTemplateId != value))
				{
					// Once the parent reference is loaded or assigned, the raw id can no longer be
					// changed independently, so the setter throws. To move the template, assign
					// ActivityTemplate1 instead.
					if (this._ActivityTemplate1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ParentActivityTemplateId = value;
					this.SendPropertyChanged("ParentActivityTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActivityClassId", DbType="Int NOT NULL")]
		public int ActivityClassId
		{
			get
			{
				return this._ActivityClassId;
			}
			set
			{
				if ((this._ActivityClassId != value))
				{
					// Same guard as the parent id: after ActivityClass is loaded or assigned,
					// change the reference, not the id.
					if (this._ActivityClass.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ActivityClassId = value;
					this.SendPropertyChanged("ActivityClassId");
				}
			}
		}
		
		/// <summary>
		/// Mapped as non-nullable, unlike Text and Description.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Text", DbType="NVarChar(MAX)")]
		public string Text
		{
			get
			{
				return this._Text;
			}
			set
			{
				if ((this._Text != value))
				{
					this.SendPropertyChanging();
					this._Text = value;
					this.SendPropertyChanged("Text");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(MAX)")]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FormId", DbType="Int")]
		public System.Nullable<int> FormId
		{
			get
			{
				return this._FormId;
			}
			set
			{
				if ((this._FormId != value))
				{
					// Same foreign-key guard, here tied to the Form reference.
					if (this._Form.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._FormId = value;
					this.SendPropertyChanged("FormId");
				}
			}
		}
		
		/// <summary>
		/// The column name is bracketed because INDEX is an SQL keyword.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[Index]", Storage="_Index", DbType="Int NOT NULL")]
		public int Index
		{
			get
			{
				return this._Index;
			}
			set
			{
				if ((this._Index != value))
				{
					this.SendPropertyChanging();
					this._Index = value;
					this.SendPropertyChanged("Index");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurposeRule", DbType="NVarChar(MAX)")]
		public string PurposeRule
		{
			get
			{
				return this._PurposeRule;
			}
			set
			{
				if ((this._PurposeRule != value))
				{
					this.SendPropertyChanging();
					this._PurposeRule = value;
					this.SendPropertyChanged("PurposeRule");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomProperties", DbType="NVarChar(MAX)")]
		public string CustomProperties
		{
			get
			{
				return this._CustomProperties;
			}
			set
			{
				if ((this._CustomProperties != value))
				{
					this.SendPropertyChanging();
					this._CustomProperties = value;
					this.SendPropertyChanged("CustomProperties");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StaticData", DbType="NVarChar(MAX)")]
		public string StaticData
		{
			get
			{
				return this._StaticData;
			}
			set
			{
				if ((this._StaticData != value))
				{
					this.SendPropertyChanging();
					this._StaticData = value;
					this.SendPropertyChanged("StaticData");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AutoCloseIfPossible", DbType="Bit")]
		public System.Nullable<bool> AutoCloseIfPossible
		{
			get
			{
				return this._AutoCloseIfPossible;
			}
			set
			{
				if ((this._AutoCloseIfPossible != value))
				{
					this.SendPropertyChanging();
					this._AutoCloseIfPossible = value;
					this.SendPropertyChanged("AutoCloseIfPossible");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_PredecessorRelation", Storage="_PredecessorRelations", ThisKey="ActivityTemplateId", OtherKey="PredecessorActivityTemplateId")]
		public EntitySet<PredecessorRelation> PredecessorRelations
		{
			get
			{
				return this._PredecessorRelations;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than the set itself. The
				// field keeps the same EntitySet, and the attach/detach callbacks run for the
				// items moved in and out.
				this._PredecessorRelations.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_PredecessorRelation1", Storage="_PredecessorRelations1", ThisKey="ActivityTemplateId", OtherKey="SuccessorActivityTemplateId")]
		public EntitySet<PredecessorRelation> PredecessorRelations1
		{
			get
			{
				return this._PredecessorRelations1;
			}
			set
			{
				this._PredecessorRelations1.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_AclEntry", Storage="_AclEntries", ThisKey="ActivityTemplateId", OtherKey="ActivityTemplateId")]
		public EntitySet<AclEntry> AclEntries
		{
			get
			{
				return this._AclEntries;
			}
			set
			{
				this._AclEntries.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_PurposeReference", Storage="_PurposeReferences", ThisKey="ActivityTemplateId", OtherKey="ActivityTemplateId")]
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
		
		/// <summary>
		/// Self-association: this template's id is the key, and the children's
		/// ParentActivityTemplateId is the other key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_ActivityTemplate", Storage="_ActivityTemplates", ThisKey="ActivityTemplateId", OtherKey="ParentActivityTemplateId")]
		public EntitySet<ActivityTemplate> ActivityTemplates
		{
			get
			{
				return this._ActivityTemplates;
			}
			set
			{
				this._ActivityTemplates.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_ActivityTemplateScript", Storage="_ActivityTemplateScripts", ThisKey="ActivityTemplateId", OtherKey="ActivityTemplateId")]
		public EntitySet<ActivityTemplateScript> ActivityTemplateScripts
		{
			get
			{
				return this._ActivityTemplateScripts;
			}
			set
			{
				this._ActivityTemplateScripts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_ActivityInstance", Storage="_ActivityInstances", ThisKey="ActivityTemplateId", OtherKey="ActivityTemplateId")]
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
		
		/// <summary>
		/// Foreign-key side of the link to ActivityClass; the reference and _ActivityClassId are
		/// kept in step by the setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityClass_ActivityTemplate", Storage="_ActivityClass", ThisKey="ActivityClassId", OtherKey="Id", IsForeignKey=true)]
		public ActivityClass ActivityClass
		{
			get
			{
				return this._ActivityClass.Entity;
			}
			set
			{
				ActivityClass previousValue = this._ActivityClass.Entity;
				// The second test lets the first assignment go through even when the new value
				// equals the current empty entity, for example null. That assignment marks the
				// reference as assigned, which arms the ActivityClassId guard.
				if (((previousValue != value) 
							|| (this._ActivityClass.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ActivityClass.Entity = null;
						previousValue.ActivityTemplates.Remove(this);
					}
					this._ActivityClass.Entity = value;
					if ((value != null))
					{
						value.ActivityTemplates.Add(this);
						// The field is written directly, because the public ActivityClassId setter
						// would throw now that the reference is assigned. No change event is
						// raised for ActivityClassId itself, only for ActivityClass.
						this._ActivityClassId = value.Id;
					}
					else
					{
						// Clearing the reference resets the id to 0, since this column is not
						// nullable.
						this._ActivityClassId = default(int);
					}
					this.SendPropertyChanged("ActivityClass");
				}
			}
		}
		
		/// <summary>
		/// Parent side of the template tree; the children list is ActivityTemplates on the parent.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_ActivityTemplate", Storage="_ActivityTemplate1", ThisKey="ParentActivityTemplateId", OtherKey="ActivityTemplateId", IsForeignKey=true)]
		public ActivityTemplate ActivityTemplate1
		{
			get
			{
				return this._ActivityTemplate1.Entity;
			}
			set
			{
				ActivityTemplate previousValue = this._ActivityTemplate1.Entity;
				if (((previousValue != value) 
							|| (this._ActivityTemplate1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing Entity before Remove stops the callbacks from recursing.
						// Suppose child C moves from parent P to Q. P.ActivityTemplates.Remove(C)
						// runs P's detach_ActivityTemplates, which sets C.ActivityTemplate1 =
						// null. In that nested call previousValue is already null and the
						// reference counts as assigned, so nothing happens. Likewise, Entity is
						// set to Q before Q.ActivityTemplates.Add(C), so the nested attach call
						// finds previousValue == Q and does nothing.
						this._ActivityTemplate1.Entity = null;
						previousValue.ActivityTemplates.Remove(this);
					}
					this._ActivityTemplate1.Entity = value;
					if ((value != null))
					{
						value.ActivityTemplates.Add(this);
						// The parent's id is copied at assignment time; the public
						// ParentActivityTemplateId setter is bypassed because its guard would
						// throw.
						this._ParentActivityTemplateId = value.ActivityTemplateId;
					}
					else
					{
						// Assigning null makes this a root template with no parent id.
						this._ParentActivityTemplateId = default(Nullable<long>);
					}
					this.SendPropertyChanged("ActivityTemplate1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Form_ActivityTemplate", Storage="_Form", ThisKey="FormId", OtherKey="FormId", IsForeignKey=true)]
		public Form Form
		{
			get
			{
				return this._Form.Entity;
			}
			set
			{
				Form previousValue = this._Form.Entity;
				if (((previousValue != value) 
							|| (this._Form.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Form.Entity = null;
						previousValue.ActivityTemplates.Remove(this);
					}
					this._Form.Entity = value;
					if ((value != null))
					{
						value.ActivityTemplates.Add(this);
						// The id is copied from the form at assignment time, bypassing the guarded
						// FormId setter.
						this._FormId = value.FormId;
					}
					else
					{
						this._FormId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Form");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Setters call this before writing a field, so a listener still sees the old value at that
		/// moment.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike PropertyChanging, each call builds new event args carrying the property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when an item is added to PredecessorRelations. Setting the relation's predecessor
		/// reference to this template makes the relation side match the collection.
		/// SendPropertyChanging first reports this template as changing too.
		/// </summary>
		private void attach_PredecessorRelations(PredecessorRelation entity)
		{
			this.SendPropertyChanging();
			entity.PredecessorActivityTemplate = this;
		}
		
		/// <summary>
		/// Runs on removal and clears the relation's predecessor reference, the reverse of the
		/// attach above.
		/// </summary>
		private void detach_PredecessorRelations(PredecessorRelation entity)
		{
			this.SendPropertyChanging();
			entity.PredecessorActivityTemplate = null;
		}
		
		/// <summary>
		/// The successor-side callbacks mirror the predecessor ones but set
		/// SuccessorActivityTemplate, since this set is matched on SuccessorActivityTemplateId.
		/// </summary>
		private void attach_PredecessorRelations1(PredecessorRelation entity)
		{
			this.SendPropertyChanging();
			entity.SuccessorActivityTemplate = this;
		}
		
		private void detach_PredecessorRelations1(PredecessorRelation entity)
		{
			this.SendPropertyChanging();
			entity.SuccessorActivityTemplate = null;
		}
		
		/// <summary>
		/// The AclEntries, PurposeReferences, ActivityTemplateScripts and ActivityInstances
		/// callbacks all follow the same pattern: on attach, set the child's ActivityTemplate to
		/// this template; on detach, set it to null.
		/// </summary>
		private void attach_AclEntries(AclEntry entity)
		{
			this.SendPropertyChanging();
			entity.ActivityTemplate = this;
		}
		
		private void detach_AclEntries(AclEntry entity)
		{
			this.SendPropertyChanging();
			entity.ActivityTemplate = null;
		}
		
		private void attach_PurposeReferences(PurposeReference entity)
		{
			this.SendPropertyChanging();
			entity.ActivityTemplate = this;
		}
		
		private void detach_PurposeReferences(PurposeReference entity)
		{
			this.SendPropertyChanging();
			entity.ActivityTemplate = null;
		}
		
		/// <summary>
		/// Adding to the children list sets the child's ActivityTemplate1, which in turn updates
		/// its ParentActivityTemplateId. The recursion check in that setter stops this from looping
		/// back.
		/// </summary>
		private void attach_ActivityTemplates(ActivityTemplate entity)
		{
			this.SendPropertyChanging();
			entity.ActivityTemplate1 = this;
		}
		
		private void detach_ActivityTemplates(ActivityTemplate entity)
		{
			this.SendPropertyChanging();
			entity.ActivityTemplate1 = null;
		}
		
		private void attach_ActivityTemplateScripts(ActivityTemplateScript entity)
		{
			this.SendPropertyChanging();
			entity.ActivityTemplate = this;
		}
		
		private void detach_ActivityTemplateScripts(ActivityTemplateScript entity)
		{
			this.SendPropertyChanging();
			entity.ActivityTemplate = null;
		}
		
		private void attach_ActivityInstances(ActivityInstance entity)
		{
			this.SendPropertyChanging();
			entity.ActivityTemplate = this;
		}
		
		private void detach_ActivityInstances(ActivityInstance entity)
		{
			this.SendPropertyChanging();
			entity.ActivityTemplate = null;
		}
	}
}
#pragma warning restore 1591
