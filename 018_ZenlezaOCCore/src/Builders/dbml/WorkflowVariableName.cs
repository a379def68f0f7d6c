/*
 * Maps a row of dbo.WorkflowVariableNames: one variable name whose id is an identity assigned by
 * the database. It exposes the WorkflowVariable rows that use the name as the "one" side of the
 * association. The EntitySet is created with attach and detach callbacks. Adding a variable to the
 * set, or removing one from it, therefore also sets or clears that variable's WorkflowVariableName
 * reference, which keeps both directions of the link consistent.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The name of a project variable, shared by all workflow instances.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WorkflowVariableNames")]
	public class WorkflowVariableName : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _WorkflowVariableNameId;
		
		private string _Name;
		
		private EntitySet<WorkflowVariable> _WorkflowVariables;
		
		public WorkflowVariableName()
		{
			// The set has to exist from construction because the variable's reference setter calls
			// Add and Remove on it directly.
			this._WorkflowVariables = new EntitySet<WorkflowVariable>(new Action<WorkflowVariable>(this.attach_WorkflowVariables), new Action<WorkflowVariable>(this.detach_WorkflowVariables));
		}
		
		/// <summary>
		/// Identity column: it is 0 on a new object and is filled in by AutoSync after the insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowVariableNameId", DbType="BigInt NOT NULL IDENTITY", AutoSync=AutoSync.OnInsert, IsPrimaryKey=true, IsDbGenerated=true)]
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
					this.SendPropertyChanging();
					this._WorkflowVariableNameId = value;
					this.SendPropertyChanged("WorkflowVariableNameId");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(1000) caps a name at 1000 characters in the database; the setter checks neither
		/// length nor null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(1000) NOT NULL", CanBeNull=false)]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WorkflowVariableName_WorkflowVariable", Storage="_WorkflowVariables", ThisKey="WorkflowVariableNameId", OtherKey="WorkflowVariableNameId")]
		public EntitySet<WorkflowVariable> WorkflowVariables
		{
			get
			{
				return this._WorkflowVariables;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than swapping the field,
				// so the callbacks wired in the constructor stay in force.
				this._WorkflowVariables.Assign(value);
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
		
		/// <summary>
		/// Runs when a variable enters the set. Pointing the variable back at this name also copies
		/// this name's id into its key.
		/// </summary>
		private void attach_WorkflowVariables(WorkflowVariable entity)
		{
			this.SendPropertyChanging();
			entity.WorkflowVariableName = this;
		}
		
		/// <summary>
		/// Runs when a variable leaves the set. Clearing its reference also resets its
		/// WorkflowVariableNameId to 0.
		/// </summary>
		private void detach_WorkflowVariables(WorkflowVariable entity)
		{
			this.SendPropertyChanging();
			entity.WorkflowVariableName = null;
		}
	}
}
#pragma warning restore 1591
