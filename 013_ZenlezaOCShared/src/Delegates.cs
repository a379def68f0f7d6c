namespace Zenleza.OC.Shared
{
    using System;

    /// <summary>
    /// Notifies of a change in an entity collection.
    /// </summary>
    public delegate void EntityCollectionEventHandler(EntityCollection sender, EntityCollectionEventArgs e);

    /// <summary>
    /// Notifies of a change in a named entity collection.
    /// </summary>
    public delegate void NamedEntityCollectionEventHandler(NamedEntityCollection sender, NamedEntityCollectionEventArgs e);

    /// <summary>
    /// Supplies the Acl of an entity on demand.
    /// </summary>
    public delegate IAcl InitAclHandler(IEntity sender);

    /// <summary>
    /// Supplies an entity collection on demand.
    /// </summary>
    public delegate EntityCollection InitEntityCollectionHandler(IEntity sender);

    /// <summary>
    /// Supplies an item on demand.
    /// </summary>
    public delegate IItemBase InitItemHandler(object sender, EventArgs e);

    /// <summary>
    /// Supplies a named entity collection of an item on demand.
    /// </summary>
    public delegate NamedEntityCollection InitNamedEntityCollectionHandler(IItemBase sender);

    /// <summary>
    /// Supplies the owner project of an entity on demand.
    /// </summary>
    public delegate IProject InitProjectHandler(IEntity sender, EventArgs e);
}
