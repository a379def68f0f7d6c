namespace Zenleza.OC.Shared.Util
{
    /// <summary>
    /// Summary description for IAttachmentProvider.
    /// </summary>
    public interface IRessourceProvider
    {
        /// <summary>
        /// The string representation of the server logic used for providing
        /// this attachment.
        /// </summary>
        string RessourceType
        { get; }

        /// <summary>
        /// The string representation of the storage type used for maintaining
        /// the physical files.
        /// </summary>
        /// <remarks>
        /// The attachment provider is allowed to use as many fields as it
        /// takes to store/retrieve it's data but should guarantee a 1:1
        /// relationship between StorageType and RessourceType to provide
        /// referential integrity between the RestoreAttachment and the
        /// selected attachment provider.
        /// A good exercise here could be to turn the code into something more
        /// generic where the server logic can support more than one RessourceType.
        /// </remarks>
        string StorageType
        { get; }

        /// <summary>
        /// Restores the actual ressource from the ressourceIdentifier
        /// </summary>
        object GetRessouce(object ressourceIdentifier);

        /// <summary>
        /// Stores the resource and returns the identifier that GetRessouce takes.
        /// </summary>
        object StoreRessource(object ressource);
    }
}
