namespace Zenleza.OC.Design.Common.Permission
{
    /// <summary>
    /// The access a role is exported with when it holds no permission binding on an item.
    /// </summary>
    public enum AccessType
    {
        None = 0
    }
}
