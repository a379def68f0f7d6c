/*
 * Maps a row of dbo.Forms for LINQ to SQL and uses the same change-notification pattern as the
 * other mapped entities. Setters notify only when the value differs. The ActivityTemplates set
 * points each added template's Form at this object and clears it on removal.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// A questionnaire form that activity templates plan with, named per form engine.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Forms")]
	public class Form : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _FormId;
		
		private string _Name;
		
		private int _FormEngineId;
		
		private EntitySet<ActivityTemplate> _ActivityTemplates;
		
		public Form()
		{
			this._ActivityTemplates = new EntitySet<ActivityTemplate>(new Action<ActivityTemplate>(this.attach_ActivityTemplates), new Action<ActivityTemplate>(this.detach_ActivityTemplates));
		}
		
		/// <summary>
		/// The database assigns FormId as an identity. The column is left out of inserts and read
		/// back into _FormId afterwards, so a value set on a new Form is never stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FormId", DbType="Int NOT NULL IDENTITY", AutoSync=AutoSync.OnInsert, IsPrimaryKey=true, IsDbGenerated=true)]
		public int FormId
		{
			get
			{
				return this._FormId;
			}
			set
			{
				if ((this._FormId != value))
				{
					this.SendPropertyChanging();
					this._FormId = value;
					this.SendPropertyChanged("FormId");
				}
			}
		}
		
		/// <summary>
		/// Its 200-character limit matches the Name parameter of InsertFormReference in
		/// ActivityDataContext.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(200) NOT NULL", CanBeNull=false)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FormEngineId", DbType="Int NOT NULL")]
		public int FormEngineId
		{
			get
			{
				return this._FormEngineId;
			}
			set
			{
				if ((this._FormEngineId != value))
				{
					this.SendPropertyChanging();
					this._FormEngineId = value;
					this.SendPropertyChanged("FormEngineId");
				}
			}
		}
		
		/// <summary>
		/// Holds every ActivityTemplate whose FormId equals this form's FormId. When the form is
		/// tracked by a data context with deferred loading on, the set is loaded on first use.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Form_ActivityTemplate", Storage="_ActivityTemplates", ThisKey="FormId", OtherKey="FormId")]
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
		/// Runs for each template added to the set, including each one taken in through Assign, so
		/// a template's Form always matches the set that holds it.
		/// </summary>
		private void attach_ActivityTemplates(ActivityTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Form = this;
		}
		
		private void detach_ActivityTemplates(ActivityTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Form = null;
		}
	}
}
#pragma warning restore 1591
