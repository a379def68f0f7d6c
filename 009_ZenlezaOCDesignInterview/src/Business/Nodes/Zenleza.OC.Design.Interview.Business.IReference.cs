namespace Zenleza.OC.Design.Interview.Business.Nodes
{
	/// <summary>
	/// Defines properties you can get from a reference
	/// </summary>
    public interface IReference
	{
		/// <summary>
		/// Removes the reference for to referenced object
		/// </summary>
		void RemoveReference();

		/// <summary>
		/// Binds this reference to the given object; RemoveReference drops that binding again.
		/// </summary>
		void AddReference(IReferencedObject node);

		/// <summary>
        /// gets the node that is referenced
		/// </summary>
        IReferencedObject GetReferencedObject();
	}
}
