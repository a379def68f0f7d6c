namespace Zenleza.OC.Core.ErrMsg
{
    /// <summary>
    /// This class lists error messages used in the element group.
    /// </summary>
    static class Item
    {
        /// <summary>
        /// The specified <see cref="Zenleza.OC.Shared.IAclEntries"/> cannot be null.
        /// </summary>
        public const string AclNull = "Item Error: Acl initialized to null. Acl must be defined.";

        /// <summary>
        /// The specified <see cref="Zenleza.OC.Shared.IItemCollection"/> cannot be null.
        /// </summary>
        public const string ChildrenNull = "Item Error: Children initialized to null. Children must be defined.";

        /// <summary>
        /// The specified type of parent property is not supported.
        /// </summary>
        public const string InvalidParentClass =
            "Item Error: Trying to pass a parent object of the wrong class.";

        /// <summary>
        /// The specified <see cref="Zenleza.OC.Shared.IItemBase"/> cannot be null.
        /// </summary>
        public const string ParentNull = "Item Error: Parent initialized to null. Parent must be defined.";

        /// <summary>
        /// The specified <see cref="Zenleza.OC.Shared.IItemBase"/> is not null but its
        /// <see cref="Zenleza.OC.Shared.IItemBase.Project"/> property value is not equal to the
        /// specified <see cref="Zenleza.OC.Shared.IOCUser"/>
        /// </summary>
        public const string OwnersNotEqual =
            "Item Error: Error tryig to initialize a new item. Parent's owner is not equal to ownere.";

        /// <summary>
        /// The specified <see cref="Zenleza.OC.Shared.IPredecessorRelationCollection"/> cannot be null.
        /// </summary>
        public const string PredecessorsNull =
            "Item Error: Predecessors initialised to null. Predecessors must be defined.";

        /// <summary>
        /// The specified <see cref="Zenleza.OC.Shared.Data.ItemData"/>'s <see cref="Zenleza.OC.Shared.IItemBase"/> is null,
        /// then its <see cref="Zenleza.OC.Shared.IItemBase.Project"/> cannot be null.
        /// </summary>
        public const string OwnerProjectNull =
            "Item Error: Error getting item owner. Initialized value was null.";

        /// <summary>
        /// The specified <see cref="Zenleza.OC.Shared.IPurposeCollection"/> cannot be null.
        /// </summary>
        public const string PurposesNull = "Item Error: Purposes initialised to null. Purposes must be defined.";

        /// <summary>
        /// The specified <see cref="Zenleza.OC.Shared.IPredecessorRelationCollection"/> cannot be null.
        /// </summary>
        public const string SuccessorsNull =
            "Item Error: Successors initialised to null. Successors must be defined.";
    }
}
