namespace Zenleza.OC.Shared
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Xml.XPath;

	#region Summary
	/// <summary>
	/// Keeps track of the properties of an Entity that have changed during its life
	/// time.
	/// </summary>
	/// <remarks>
	/// From within the Entity, whenever a property is about to change,
	/// its original value is stored in this class. Later while saving, you can call 
	/// LookupChange() to check if a specific property has been modified.
	/// You can also call GetChangedProperties() to get a collection of
	/// properties that have been modified.
	/// </remarks>
	#endregion
	public interface IObjectChangedMonitor
	{
		/// <summary>
		/// True while the monitored object has not been saved yet.
		/// </summary>
		bool IsNew { get; }

		/// <summary>
		/// True once any property change has been registered and not yet cleared by ClearChanges().
		/// </summary>
		bool Modified { get; }

		/// <summary>
		/// The ID of the object monitored
		/// </summary>
		object ID { get; }

		/// <summary>
		/// Call this from an objects property setter to register that an change
		/// in the property has occurred
		/// </summary>
		void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e);
		
		/// <summary>
		/// Removes all changes that have been registered.
		/// </summary>
		/// <remarks>
		/// Call this when an object has been saved to the database
		/// </remarks>
		void ClearChanges();

		/// <summary>
		/// Get a list of the properties modified so far
		/// </summary>
		/// <returns>
		/// List of property names
		/// </returns>
		IEnumerable<string> GetChangedProperties();

		/// <summary>
		/// Returns true if the specific property has been modified
		/// </summary>
		/// <param name="propertyName">
		/// The property name to check.
		/// </param>
		bool LookupChange(string propertyName);
	}
}
