namespace Zenleza.OC.Shared
{    
	/// <summary>
	/// A named Entity with description and test.
	/// </summary>
	public interface INamedEntity : IEntity
	{			
		/// <summary>
		/// The description of the entity. 
		/// </summary>
		string Description
		{get;set;}

		/// <summary>
		/// The name of the entity. This has to be unique within the group of entities.
		/// </summary>
		string Name
		{get; set;}

		/// <summary>
		/// Text of the object
		/// </summary>
		string Text
		{get;set;}

		/// <summary>
		/// A string representation of the entity. Normally it returns the Name or Text.
		/// </summary>
		new string ToString();

		/// <summary>
		/// Copies all the property values from another object
		/// </summary>
		/// <param name="item"></param>
		void CopyFrom(INamedEntity item);
	}
}
