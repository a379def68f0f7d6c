namespace Zenleza.OC.Shared
{
    using System;

    using System.ComponentModel;
   
	#region Summary
	/// <summary>
	/// Abstract object that can be saved and loaded from a database.
	/// </summary>
	#endregion
	public interface IEntity
	{
		/// <summary>
		/// Markes the object to be deleted during next Save().
		/// </summary>
		void Delete();

		/// <summary>
		/// True if the object is marked to be deleted
		/// </summary>
		bool Deleted { get; }

		/// <summary>
		/// ID of the object. It is a primary key in most cases but it doesn't have to be.
		/// </summary>
		object ID { get; }

		/// <summary>
		/// True if the object has been modified.
		/// </summary>
		bool Modified { get; }

		/// <summary>
		/// True if the object has never been saved.
		/// </summary>
		bool NewObject { get; }
		
		/// <summary>
		/// OnChange event.
		/// </summary>
		event EventHandler OnChange;

		/// <summary>
		/// OnDelete event.
		/// </summary>
		/// <summary>
		/// Notifies object consumers that object is deleted
		/// </summary>
		event EventHandler OnDelete;

		/// <summary>
		/// OnPropertyChanged event.
		/// </summary>
		event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Posts any changes to the entity to the database
		/// </summary>
		void Save();

		/// <summary>
		/// Posts any changes to the entity to the database
		/// </summary>
		/// <param name="id"></param>
		void Save(object id);

		/// <summary>
		/// Used for creating new entities
		/// </summary>
		void InitNew();

		/// <summary>
		/// Monitors the properties of the Entity & stores which properties are modified,
		/// the ID, if this is a new object that hasn't been saved yet.
		/// </summary>
		IObjectChangedMonitor ChangeMonitor { get; set; }

	}
	
}
