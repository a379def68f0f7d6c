/*
 * Maps a row of dbo.System_Parameter for LINQ to SQL. Each setter raises PropertyChanging with an
 * empty name and then PropertyChanged, and only when the new string differs from the stored one.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// A server parameter stored in the database.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.System_Parameter")]
	public class System_Parameter : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _Parameter_Name;
		
		private string _Parameter_Value;
		
		private string _Parameter_Description;
		
		/// <summary>
		/// All three fields start as null. Parameter_Name must therefore be set before an insert,
		/// because its column is NOT NULL and is the primary key.
		/// </summary>
		public System_Parameter()
		{
		}
		
		/// <summary>
		/// The name is the primary key and identifies the parameter, so LINQ to SQL does not allow
		/// it to change on an object it already tracks.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Parameter_Name", DbType="NVarChar(250) NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public string Parameter_Name
		{
			get
			{
				return this._Parameter_Name;
			}
			set
			{
				// String != compares contents ordinally, so setting an equal string held in
				// another instance raises no events.
				if ((this._Parameter_Name != value))
				{
					this.SendPropertyChanging();
					this._Parameter_Name = value;
					this.SendPropertyChanged("Parameter_Name");
				}
			}
		}
		
		/// <summary>
		/// Value and Description are NVarChar(MAX) columns without NOT NULL, so a null is stored as
		/// a database null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Parameter_Value", DbType="NVarChar(MAX)")]
		public string Parameter_Value
		{
			get
			{
				return this._Parameter_Value;
			}
			set
			{
				if ((this._Parameter_Value != value))
				{
					this.SendPropertyChanging();
					this._Parameter_Value = value;
					this.SendPropertyChanged("Parameter_Value");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Parameter_Description", DbType="NVarChar(MAX)")]
		public string Parameter_Description
		{
			get
			{
				return this._Parameter_Description;
			}
			set
			{
				if ((this._Parameter_Description != value))
				{
					this.SendPropertyChanging();
					this._Parameter_Description = value;
					this.SendPropertyChanged("Parameter_Description");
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
