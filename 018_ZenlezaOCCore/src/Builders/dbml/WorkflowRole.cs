/*
 * Maps a row of dbo.WorkflowRoles: a named role that belongs to one workflow template, with
 * optional Text and Description and a flag that marks the workflow owner's role. WorkflowRoleId is
 * an identity column that the database assigns. WorkflowTemplateId is a plain key value with no
 * association object here. Each setter that changes a value raises PropertyChanging, stores the
 * value, then raises PropertyChanged with the property name, which is the pattern LINQ to SQL
 * change tracking listens to.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// A project role of a workflow template.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WorkflowRoles")]
	public class WorkflowRole : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all instances and reused for every PropertyChanging raise, so no allocation
		/// happens per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _WorkflowRoleId;
		
		private long _WorkflowTemplateId;
		
		private string _Name;
		
		private string _Text;
		
		private string _Description;
		
		private bool _IsWorkflowOwner;
		
		public WorkflowRole()
		{
		}
		
		/// <summary>
		/// IsDbGenerated keeps this column out of the INSERT, and AutoSync.OnInsert reads the new
		/// identity back into the field after SubmitChanges. A new role therefore reads 0 until it
		/// has been submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowRoleId", DbType="BigInt NOT NULL IDENTITY", AutoSync=AutoSync.OnInsert, IsPrimaryKey=true, IsDbGenerated=true)]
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
		
		/// <summary>
		/// Only the key value is stored; no template object is attached, so nothing checks that the
		/// id exists before submit.
		/// </summary>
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
					this.SendPropertyChanging();
					this._WorkflowTemplateId = value;
					this.SendPropertyChanged("WorkflowTemplateId");
				}
			}
		}
		
		/// <summary>
		/// CanBeNull=false mirrors NOT NULL, but the setter still accepts null; the constraint only
		/// takes effect when the row is submitted.
		/// </summary>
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
		
		/// <summary>
		/// Bit NOT NULL maps to a non-nullable bool, so a new role starts as false until the flag
		/// is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsWorkflowOwner", DbType="Bit NOT NULL")]
		public bool IsWorkflowOwner
		{
			get
			{
				return this._IsWorkflowOwner;
			}
			set
			{
				if ((this._IsWorkflowOwner != value))
				{
					this.SendPropertyChanging();
					this._IsWorkflowOwner = value;
					this.SendPropertyChanged("IsWorkflowOwner");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before any field changes so a tracker can capture the old state first.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new args per call because they carry the property name.
		/// </summary>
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
