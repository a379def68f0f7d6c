/*
 * Maps a row of dbo.UserRoles, which links a user to a workflow role within one workflow instance.
 * The three ids together form the composite primary key, so LINQ to SQL identifies a row only by
 * all three. Every setter that changes a value raises PropertyChanging before the store and
 * PropertyChanged after it. This lets a DataContext record original values at the moment of change
 * instead of copying each loaded object.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Membership of a user in a role of one workflow instance.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.UserRoles")]
	public class UserRole : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One static args object is reused for every PropertyChanging raise, so a change doesn't
		/// allocate one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _UserId;
		
		private long _WorkflowRoleId;
		
		private long _WorkflowInstanceId;
		
		public UserRole()
		{
		}
		
		/// <summary>
		/// The equality test makes assigning the current value a no-op that raises neither event.
		/// </summary>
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
					this.SendPropertyChanging();
					this._UserId = value;
					this.SendPropertyChanged("UserId");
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
					this.SendPropertyChanging();
					this._WorkflowRoleId = value;
					this.SendPropertyChanged("WorkflowRoleId");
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
					this.SendPropertyChanging();
					this._WorkflowInstanceId = value;
					this.SendPropertyChanged("WorkflowInstanceId");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before the field changes, which gives a change tracker its chance to capture the
		/// old state; it is virtual so a subclass can intercept it.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates fresh args on each call because, unlike the changing event, this one carries
		/// the property name.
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
