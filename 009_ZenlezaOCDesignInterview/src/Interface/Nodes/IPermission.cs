namespace Zenleza.OC.Design.Interview.Interface.Nodes
{
    /// <summary>
    /// One permission: a permission type that is allowed or denied.
    /// </summary>
    public interface IPermission
    {
        PermissionType PermissionType { get; }

        AccessType AccessType { get; }
    }
}
