/*
 * Maps three LINQ to SQL entity classes onto the tables dbo.Scripts, dbo.ActivityTemplateScripts
 * and dbo.ActivityInstances. Every scalar setter follows the same steps: skip when the value is
 * unchanged, call the partial Changing hook, raise PropertyChanging, store the field, raise
 * PropertyChanged with the property name, then call the partial Changed hook. The Script and
 * ActivityTemplateScript classes keep their one-to-many link consistent from both ends: the
 * parent's EntitySet callbacks set the child's Script reference, and the child's Script setter
 * adds itself to or removes itself from the parent's set. Foreign-key id setters refuse changes
 * once the matching reference has been loaded or assigned, so such links must be changed through
 * the reference property.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Scripts")]
	public partial class Script : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is reused for every PropertyChanging
		/// event, so listeners learn only that the object is about to change, not which member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ScriptID;
		
		private string _ScriptName;
		
		private string _ScriptLanguage;
		
		private string _Script1;
		
		private System.Data.Linq.Binary _Stamp;
		
		/// <summary>
		/// Holds the child rows whose ScriptId matches this ScriptID; created once in the
		/// constructor and never replaced, so its attach/detach callbacks stay wired.
		/// </summary>
		private EntitySet<ActivityTemplateScript> _ActivityTemplateScripts;
		
    #region Extensibility Method Definitions
    /// <summary>
    /// Partial hooks; any that no other part of the class implements are removed by the C# compiler
    /// along with their calls. LINQ to SQL itself invokes OnLoaded after materializing a row and
    /// OnValidate before submitting it.
    /// </summary>
    partial void OnLoaded();
    partial void OnValidate(System.Data.Linq.ChangeAction action);
    partial void OnCreated();
    partial void OnScriptIDChanging(int value);
    partial void OnScriptIDChanged();
    partial void OnScriptNameChanging(string value);
    partial void OnScriptNameChanged();
    partial void OnScriptLanguageChanging(string value);
    partial void OnScriptLanguageChanged();
    partial void OnScript1Changing(string value);
    partial void OnScript1Changed();
    partial void OnStampChanging(System.Data.Linq.Binary value);
    partial void OnStampChanged();
    #endregion
		
		public Script()
		{
			// The set is built with callbacks before OnCreated runs, so an OnCreated
			// implementation already sees a usable collection.
			this._ActivityTemplateScripts = new EntitySet<ActivityTemplateScript>(new Action<ActivityTemplateScript>(this.attach_ActivityTemplateScripts), new Action<ActivityTemplateScript>(this.detach_ActivityTemplateScripts));
			OnCreated();
		}
		
		/// <summary>
		/// Identity column: the database assigns the value, and AutoSync.OnInsert copies it back
		/// into this property after an insert, so a new Script reads 0 until changes are submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScriptID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public int ScriptID
		{
			get
			{
				return this._ScriptID;
			}
			set
			{
				// The inequality check means assigning the current value raises no events and
				// calls no hooks.
				if ((this._ScriptID != value))
				{
					this.OnScriptIDChanging(value);
					this.SendPropertyChanging();
					this._ScriptID = value;
					this.SendPropertyChanged("ScriptID");
					this.OnScriptIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScriptName", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string ScriptName
		{
			get
			{
				return this._ScriptName;
			}
			set
			{
				if ((this._ScriptName != value))
				{
					this.OnScriptNameChanging(value);
					this.SendPropertyChanging();
					this._ScriptName = value;
					this.SendPropertyChanged("ScriptName");
					this.OnScriptNameChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScriptLanguage", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string ScriptLanguage
		{
			get
			{
				return this._ScriptLanguage;
			}
			set
			{
				if ((this._ScriptLanguage != value))
				{
					this.OnScriptLanguageChanging(value);
					this.SendPropertyChanging();
					this._ScriptLanguage = value;
					this.SendPropertyChanged("ScriptLanguage");
					this.OnScriptLanguageChanged();
				}
			}
		}
		
		/// <summary>
		/// The property is named Script1 but maps to the database column named Script, which is
		/// given explicitly here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Script", Storage="_Script1", DbType="Text NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Script1
		{
			get
			{
				return this._Script1;
			}
			set
			{
				if ((this._Script1 != value))
				{
					this.OnScript1Changing(value);
					this.SendPropertyChanging();
					this._Script1 = value;
					this.SendPropertyChanged("Script1");
					this.OnScript1Changed();
				}
			}
		}
		
		/// <summary>
		/// Rowversion column used as the concurrency token: it is generated by the database and
		/// refreshed after every insert and update, and because all other columns use
		/// UpdateCheck.Never, only this value is compared when an update or delete is checked for
		/// conflicts.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Stamp", AutoSync=AutoSync.Always, DbType="rowversion", CanBeNull=true, IsDbGenerated=true, IsVersion=true, UpdateCheck=UpdateCheck.Never)]
		public System.Data.Linq.Binary Stamp
		{
			get
			{
				return this._Stamp;
			}
			set
			{
				if ((this._Stamp != value))
				{
					this.OnStampChanging(value);
					this.SendPropertyChanging();
					this._Stamp = value;
					this.SendPropertyChanged("Stamp");
					this.OnStampChanged();
				}
			}
		}
		
		/// <summary>
		/// One-to-many link from this script's ScriptID to the children's ScriptId; this side has
		/// no foreign key, so changes are driven through the child's Script property.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Script_ActivityTemplateScript", Storage="_ActivityTemplateScripts", ThisKey="ScriptID", OtherKey="ScriptId")]
		public EntitySet<ActivityTemplateScript> ActivityTemplateScripts
		{
			get
			{
				return this._ActivityTemplateScripts;
			}
			set
			{
				// Assign replaces the contents of the existing set instead of swapping the
				// instance, so items still pass through attach_ActivityTemplateScripts and
				// detach_ActivityTemplateScripts.
				this._ActivityTemplateScripts.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before any field changes so a subscriber, such as a change tracker, can capture
		/// the values as they were.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raises PropertyChanged only when someone is subscribed; a new event-args object carries
		/// each property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a child is added to ActivityTemplateScripts; setting entity.Script makes the
		/// child's side agree, and the child's setter sees this script already stored and does
		/// nothing further.
		/// </summary>
		private void attach_ActivityTemplateScripts(ActivityTemplateScript entity)
		{
			this.SendPropertyChanging();
			entity.Script = this;
		}
		
		/// <summary>
		/// Runs when a child is removed from the set; clearing entity.Script also resets its
		/// ScriptId to null through the child's setter.
		/// </summary>
		private void detach_ActivityTemplateScripts(ActivityTemplateScript entity)
		{
			this.SendPropertyChanging();
			entity.Script = null;
		}
	}

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.ActivityTemplateScripts")]
    public partial class ActivityTemplateScript : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _ExecOrder;

        private long _ActivityTemplateId;

        /// <summary>
        /// Nullable, so a row may exist with no script attached; the Script setter writes null here
        /// when the reference is cleared.
        /// </summary>
        private System.Nullable<int> _ScriptId;

        private string _ClassString;

        private bool _PropagateToChildren;

        private EntityRef<ActivityTemplate> _ActivityTemplate;

        private EntityRef<Script> _Script;

        #region Extensibility Method Definitions
        partial void OnLoaded();
        partial void OnValidate(System.Data.Linq.ChangeAction action);
        partial void OnCreated();
        partial void OnExecOrderChanging(int value);
        partial void OnExecOrderChanged();
        partial void OnActivityTemplateIdChanging(long value);
        partial void OnActivityTemplateIdChanged();
        partial void OnScriptIdChanging(System.Nullable<int> value);
        partial void OnScriptIdChanged();
        partial void OnClassStringChanging(string value);
        partial void OnClassStringChanged();
        partial void OnPropagateToChildrenChanging(bool value);
        partial void OnPropagateToChildrenChanged();
        #endregion

        public ActivityTemplateScript()
        {
            // Default EntityRef values start empty and report no loaded or assigned value, which
            // lets the id setters below accept a value until a reference is set or loaded.
            this._ActivityTemplate = default(EntityRef<ActivityTemplate>);
            this._Script = default(EntityRef<Script>);
            OnCreated();
        }

        /// <summary>
        /// ExecOrder and ActivityTemplateId together form the primary key, so one template cannot
        /// hold two rows with the same ExecOrder.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ExecOrder", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int ExecOrder
        {
            get
            {
                return this._ExecOrder;
            }
            set
            {
                if ((this._ExecOrder != value))
                {
                    this.OnExecOrderChanging(value);
                    this.SendPropertyChanging();
                    this._ExecOrder = value;
                    this.SendPropertyChanged("ExecOrder");
                    this.OnExecOrderChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ActivityTemplateId", DbType = "BigInt NOT NULL", IsPrimaryKey = true)]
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
                    // Once the ActivityTemplate reference is loaded or assigned, the id can only
                    // change through that property; setting it here throws
                    // ForeignKeyReferenceAlreadyHasValueException.
                    if (this._ActivityTemplate.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.OnActivityTemplateIdChanging(value);
                    this.SendPropertyChanging();
                    this._ActivityTemplateId = value;
                    this.SendPropertyChanged("ActivityTemplateId");
                    this.OnActivityTemplateIdChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ScriptId", DbType = "Int")]
        public System.Nullable<int> ScriptId
        {
            get
            {
                return this._ScriptId;
            }
            set
            {
                if ((this._ScriptId != value))
                {
                    // Same rule for the script link: after the Script reference is loaded or
                    // assigned, changing ScriptId directly throws, and Script must be set instead.
                    if (this._Script.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.OnScriptIdChanging(value);
                    this.SendPropertyChanging();
                    this._ScriptId = value;
                    this.SendPropertyChanged("ScriptId");
                    this.OnScriptIdChanged();
                }
            }
        }

        /// <summary>
        /// Fixed-length nchar column, so strings read back from SQL Server are padded with trailing
        /// spaces up to 4000 characters.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ClassString", DbType = "NChar(4000)")]
        public string ClassString
        {
            get
            {
                return this._ClassString;
            }
            set
            {
                if ((this._ClassString != value))
                {
                    this.OnClassStringChanging(value);
                    this.SendPropertyChanging();
                    this._ClassString = value;
                    this.SendPropertyChanged("ClassString");
                    this.OnClassStringChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PropagateToChildren", DbType = "Bit NOT NULL")]
        public bool PropagateToChildren
        {
            get
            {
                return this._PropagateToChildren;
            }
            set
            {
                if ((this._PropagateToChildren != value))
                {
                    this.OnPropagateToChildrenChanging(value);
                    this.SendPropertyChanging();
                    this._PropagateToChildren = value;
                    this.SendPropertyChanged("PropagateToChildren");
                    this.OnPropagateToChildrenChanged();
                }
            }
        }

        /// <summary>
        /// DeleteOnNull makes LINQ to SQL delete this row on submit when ActivityTemplate is set to
        /// null; the DeleteRule only describes the database's cascade rule.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "ActivityTemplate_ActivityTemplateScript", Storage = "_ActivityTemplate", ThisKey = "ActivityTemplateId", OtherKey = "ActivityTemplateId", IsForeignKey = true, DeleteOnNull = true, DeleteRule = "CASCADE")]
        public ActivityTemplate ActivityTemplate
        {
            get
            {
                return this._ActivityTemplate.Entity;
            }
            set
            {
                ActivityTemplate previousValue = this._ActivityTemplate.Entity;
                // The second condition lets the first assignment go through even when the value is
                // null, so an unloaded reference can be marked as explicitly set to nothing.
                if (((previousValue != value)
                            || (this._ActivityTemplate.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before removing this row from the old parent's
                        // collection, so if that removal sets this property back to null, the
                        // setter finds null already stored and returns without recursion.
                        this._ActivityTemplate.Entity = null;
                        previousValue.ActivityTemplateScripts.Remove(this);
                    }
                    this._ActivityTemplate.Entity = value;
                    if ((value != null))
                    {
                        value.ActivityTemplateScripts.Add(this);
                        // The id field is written directly, skipping the id setter's guard and its
                        // hooks and events.
                        this._ActivityTemplateId = value.ActivityTemplateId;
                    }
                    else
                    {
                        // Clearing the template leaves ActivityTemplateId at 0, and DeleteOnNull
                        // then deletes the row on submit.
                        this._ActivityTemplateId = default(long);
                    }
                    this.SendPropertyChanged("ActivityTemplate");
                }
            }
        }

        /// <summary>
        /// Unlike ActivityTemplate, this link has no DeleteOnNull, so setting Script to null
        /// detaches the row but keeps it.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Script_ActivityTemplateScript", Storage = "_Script", ThisKey = "ScriptId", OtherKey = "ScriptID", IsForeignKey = true)]
        public Script Script
        {
            get
            {
                return this._Script.Entity;
            }
            set
            {
                Script previousValue = this._Script.Entity;
                if (((previousValue != value)
                            || (this._Script.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // Example: moving a row from script A to script B first clears the stored
                        // entity, then A's set removes the row and detach_ActivityTemplateScripts
                        // sets Script to null; the setter sees previous null equal to null with a
                        // value assigned, and returns.
                        this._Script.Entity = null;
                        previousValue.ActivityTemplateScripts.Remove(this);
                    }
                    // The new script is stored before it is added to B's set, so
                    // attach_ActivityTemplateScripts sets Script to B, finds B already stored, and
                    // does nothing.
                    this._Script.Entity = value;
                    if ((value != null))
                    {
                        value.ActivityTemplateScripts.Add(this);
                        // Copies the parent's key, for example ScriptId becomes 7 for a script
                        // whose ScriptID is 7; a new script not yet inserted still has 0 here.
                        this._ScriptId = value.ScriptID;
                    }
                    else
                    {
                        // Clearing the script sets ScriptId to null rather than 0, because the
                        // column is nullable.
                        this._ScriptId = default(Nullable<int>);
                    }
                    this.SendPropertyChanged("Script");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Same pattern as in Script: the shared empty event args are sent only when a handler is
        /// attached.
        /// </summary>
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

    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ActivityInstances")]
	public partial class ActivityInstance : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _WorkflowInstanceId;
		
		private long _ActivityInstanceId;
		
		private string _Text;
		
		private long _ActivityTemplateId;
		
		private bool _Active;
		
		private int _Status;
		
		private string _DynamicData;
		
		private System.Nullable<System.Guid> _ActivityInstanceUid;
		
		private EntityRef<ActivityTemplate> _ActivityTemplate;
		
		private EntityRef<WorkflowInstance2> _WorkflowInstance2;
		
    #region Extensibility Method Definitions
    partial void OnLoaded();
    partial void OnValidate(System.Data.Linq.ChangeAction action);
    partial void OnCreated();
    partial void OnWorkflowInstanceIdChanging(long value);
    partial void OnWorkflowInstanceIdChanged();
    partial void OnActivityInstanceIdChanging(long value);
    partial void OnActivityInstanceIdChanged();
    partial void OnTextChanging(string value);
    partial void OnTextChanged();
    partial void OnActivityTemplateIdChanging(long value);
    partial void OnActivityTemplateIdChanged();
    partial void OnActiveChanging(bool value);
    partial void OnActiveChanged();
    partial void OnStatusChanging(int value);
    partial void OnStatusChanged();
    partial void OnDynamicDataChanging(string value);
    partial void OnDynamicDataChanged();
    partial void OnActivityInstanceUidChanging(System.Nullable<System.Guid> value);
    partial void OnActivityInstanceUidChanged();
    #endregion
		
		/// <summary>
		/// Both references start empty, so WorkflowInstanceId and ActivityTemplateId may be set
		/// directly until either reference is loaded or assigned.
		/// </summary>
		public ActivityInstance()
		{
			this._ActivityTemplate = default(EntityRef<ActivityTemplate>);
			this._WorkflowInstance2 = default(EntityRef<WorkflowInstance2>);
			OnCreated();
		}
		
		/// <summary>
		/// Foreign key to WorkflowInstance2; it is kept in step with that reference by the
		/// WorkflowInstance2 setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowInstanceId", DbType="BigInt NOT NULL")]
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
					// After WorkflowInstance2 has been loaded or assigned, the id must be changed
					// through that property; setting it here throws.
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
		
		/// <summary>
		/// Database-generated identity and primary key, copied back into this property after
		/// insert; unlike ScriptID it has no UpdateCheck setting, so it uses the default conflict
		/// check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActivityInstanceId", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public long ActivityInstanceId
		{
			get
			{
				return this._ActivityInstanceId;
			}
			set
			{
				if ((this._ActivityInstanceId != value))
				{
					this.OnActivityInstanceIdChanging(value);
					this.SendPropertyChanging();
					this._ActivityInstanceId = value;
					this.SendPropertyChanged("ActivityInstanceId");
					this.OnActivityInstanceIdChanged();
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
					this.OnTextChanging(value);
					this.SendPropertyChanging();
					this._Text = value;
					this.SendPropertyChanged("Text");
					this.OnTextChanged();
				}
			}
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
					this.OnActivityTemplateIdChanging(value);
					this.SendPropertyChanging();
					this._ActivityTemplateId = value;
					this.SendPropertyChanged("ActivityTemplateId");
					this.OnActivityTemplateIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Active", DbType="Bit NOT NULL")]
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
					this.OnActiveChanging(value);
					this.SendPropertyChanging();
					this._Active = value;
					this.SendPropertyChanged("Active");
					this.OnActiveChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="Int NOT NULL")]
		public int Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this.OnStatusChanging(value);
					this.SendPropertyChanging();
					this._Status = value;
					this.SendPropertyChanged("Status");
					this.OnStatusChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DynamicData", DbType="NVarChar(MAX)")]
		public string DynamicData
		{
			get
			{
				return this._DynamicData;
			}
			set
			{
				if ((this._DynamicData != value))
				{
					this.OnDynamicDataChanging(value);
					this.SendPropertyChanging();
					this._DynamicData = value;
					this.SendPropertyChanged("DynamicData");
					this.OnDynamicDataChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable, so the lifted comparison treats two nulls as equal and assigning null over
		/// null raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActivityInstanceUid", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> ActivityInstanceUid
		{
			get
			{
				return this._ActivityInstanceUid;
			}
			set
			{
				if ((this._ActivityInstanceUid != value))
				{
					this.OnActivityInstanceUidChanging(value);
					this.SendPropertyChanging();
					this._ActivityInstanceUid = value;
					this.SendPropertyChanged("ActivityInstanceUid");
					this.OnActivityInstanceUidChanged();
				}
			}
		}
		
		/// <summary>
		/// No DeleteOnNull here: setting ActivityTemplate to null removes this row from the
		/// template's ActivityInstances and sets ActivityTemplateId to 0, but does not delete the
		/// row.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityTemplate_ActivityInstance", Storage="_ActivityTemplate", ThisKey="ActivityTemplateId", OtherKey="ActivityTemplateId", IsForeignKey=true)]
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
						// The reference is cleared before removal from the old template's
						// ActivityInstances, so a callback that sets this property back to null
						// finds null stored and stops.
						this._ActivityTemplate.Entity = null;
						previousValue.ActivityInstances.Remove(this);
					}
					this._ActivityTemplate.Entity = value;
					if ((value != null))
					{
						value.ActivityInstances.Add(this);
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
		
		/// <summary>
		/// Setting WorkflowInstance2 to null deletes this instance on submit because of
		/// DeleteOnNull, whereas clearing ActivityTemplate does not.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WorkflowInstance2_ActivityInstance", Storage="_WorkflowInstance2", ThisKey="WorkflowInstanceId", OtherKey="WorkflowInstanceId", IsForeignKey=true, DeleteOnNull=true, DeleteRule="CASCADE")]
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
						// Same order as the other reference setters: clear the stored entity
						// before removing this row from the old parent's ActivityInstances.
						this._WorkflowInstance2.Entity = null;
						previousValue.ActivityInstances.Remove(this);
					}
					this._WorkflowInstance2.Entity = value;
					if ((value != null))
					{
						value.ActivityInstances.Add(this);
						// The workflow's key is copied directly into the field, so
						// WorkflowInstanceId changes without its own events or hooks; only
						// WorkflowInstance2 is reported below.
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
		
		/// <summary>
		/// PropertyChanging always carries the shared empty-name args, so the changed member is
		/// named only by the later PropertyChanged event.
		/// </summary>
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
