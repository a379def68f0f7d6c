/*
 * Maps a row of dbo.ActivityClasses for LINQ to SQL and keeps its one-to-many link to
 * ActivityTemplate consistent in both directions. Every scalar setter raises PropertyChanging
 * before it stores a new value and PropertyChanged after. It does so only when the value differs,
 * so the data context's change tracking marks the object as modified only on real changes.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The item kind of an activity template, such as "Core.Root" for a project.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ActivityClasses")]
	public class ActivityClass : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is sent for every PropertyChanging call.
		/// A listener therefore learns that the object is about to change, but not which member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Name;
		
		private EntitySet<ActivityTemplate> _ActivityTemplates;
		
		public ActivityClass()
		{
			// The two callbacks run whenever a template is added to or removed from the set.
			// Adding points that template's ActivityClass at this object, and removing clears it.
			this._ActivityTemplates = new EntitySet<ActivityTemplate>(new Action<ActivityTemplate>(this.attach_ActivityTemplates), new Action<ActivityTemplate>(this.detach_ActivityTemplates));
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int Id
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityClass_ActivityTemplate", Storage="_ActivityTemplates", ThisKey="Id", OtherKey="ActivityClassId")]
		public EntitySet<ActivityTemplate> ActivityTemplates
		{
			get
			{
				return this._ActivityTemplates;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than the field, so the
				// attach and detach callbacks stay wired to every template it takes in.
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
		
		private void attach_ActivityTemplates(ActivityTemplate entity)
		{
			this.SendPropertyChanging();
			entity.ActivityClass = this;
		}
		
		private void detach_ActivityTemplates(ActivityTemplate entity)
		{
			this.SendPropertyChanging();
			entity.ActivityClass = null;
		}
	}
}
#pragma warning restore 1591
