namespace Zenleza.OC.Shared
{        
	/// <summary>
	/// Summary description for IDataEntity.
	/// </summary>
	public interface IDataEntity : INamedEntity
	{
		/// <summary>
		/// Data that changes as the item runs, kept apart from StaticData.
		/// </summary>
		IDataRessource DynamicData {get;set;}
		/// <summary>
		/// Data fixed by the item's definition.
		/// </summary>
		IDataRessource StaticData {get;set;}			
	}
}
