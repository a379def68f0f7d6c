/*
 * Maps a row of dbo.WorkflowVariables: the value of one named variable in one workflow instance,
 * keyed by the instance id and the variable-name id together. The WorkflowVariableName reference
 * and the WorkflowVariableNameId key describe the same link and are kept in step. Assigning the
 * reference copies its id and also updates the name's WorkflowVariables set. Changing the id
 * directly is refused once the reference has been loaded or assigned.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The value of one project variable of a workflow instance.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WorkflowVariables")]
	public class WorkflowVariable : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _WorkflowInstanceId;
		
		private long _WorkflowVariableNameId;
		
		private string _Value;
		
		/// <summary>
		/// Holds the WorkflowVariableName that has been loaded or assigned; it stays empty until
		/// one of those happens.
		/// </summary>
		private EntityRef<WorkflowVariableName> _WorkflowVariableName;
		
		public WorkflowVariable()
		{
			// A default EntityRef reports HasLoadedOrAssignedValue as false, so the id setter
			// accepts changes until the reference is first used.
			this._WorkflowVariableName = default(EntityRef<WorkflowVariableName>);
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
					this.SendPropertyChanging();
					this._WorkflowInstanceId = value;
					this.SendPropertyChanged("WorkflowInstanceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowVariableNameId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long WorkflowVariableNameId
		{
			get
			{
				return this._WorkflowVariableNameId;
			}
			set
			{
				if ((this._WorkflowVariableNameId != value))
				{
					// Once the reference is loaded or set, the id must follow the entity. Changing
					// the id alone would let the two disagree, so the setter throws instead.
					if (this._WorkflowVariableName.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WorkflowVariableNameId = value;
					this.SendPropertyChanged("WorkflowVariableNameId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="NVarChar(MAX)")]
		public string Value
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WorkflowVariableName_WorkflowVariable", Storage="_WorkflowVariableName", ThisKey="WorkflowVariableNameId", OtherKey="WorkflowVariableNameId", IsForeignKey=true)]
		public WorkflowVariableName WorkflowVariableName
		{
			get
			{
				return this._WorkflowVariableName.Entity;
			}
			set
			{
				WorkflowVariableName previousValue = this._WorkflowVariableName.Entity;
				// The second condition lets a first assignment through even when it equals the
				// unloaded Entity. For example, assigning null to a fresh object still runs, which
				// marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._WorkflowVariableName.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// Entity is cleared before Remove. Remove calls the name's detach callback,
					// which sets this property to null; at that point Entity is already null and
					// assigned, so the nested call does nothing instead of recursing.
					if ((previousValue != null))
					{
						this._WorkflowVariableName.Entity = null;
						previousValue.WorkflowVariables.Remove(this);
					}
					this._WorkflowVariableName.Entity = value;
					if ((value != null))
					{
						// Add calls the name's attach callback, which assigns this property again
						// with the same value. Because Entity already equals value, that nested
						// call is a no-op.
						value.WorkflowVariables.Add(this);
						// Copying the key keeps WorkflowVariableNameId equal to the assigned
						// entity's id.
						this._WorkflowVariableNameId = value.WorkflowVariableNameId;
					}
					else
					{
						// Clearing the reference resets this key part to 0.
						this._WorkflowVariableNameId = default(long);
					}
					this.SendPropertyChanged("WorkflowVariableName");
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
