namespace Zenleza.OC.Shared
{
    using Zenleza.OC.Shared.Util;


    /// <summary>
    /// Summary description for IPurpose.
    /// </summary>
	public interface IPurpose : INamedEntity
    {
        #region Abstract methods and properties
        /// <summary>
		/// True if the item is active.
		/// </summary>
		bool Active
		{get;}

		/// <summary>
		/// Adds the purpose to the project.
		/// </summary>
		void Add();
		
		/// <summary>
		/// Initializes an new object from another.
		/// </summary>
		void InitNew(IProject owner);

        /// <summary>
		/// OnInitProject event.
		/// </summary>
		/// <summary>
		/// Notifies object consumers that project object be requested
		/// </summary>
		void InitProject(IProject owner);
		
		/// <summary>
		/// Collection of items that are members of this purpose.
		/// </summary>
		EntityCollection Items
		{ get; }

		/// <summary>
		/// The project that defines this purpose.
		/// </summary>
		IProject Owner 
		{get;}	
			
		/// <summary>
		/// Removes the item from the project.
		/// </summary>
		void Remove();

		/// <summary>
		/// Resets all items registered to this purpose.
		/// </summary>
		void Reset();
		#endregion
	}
}
