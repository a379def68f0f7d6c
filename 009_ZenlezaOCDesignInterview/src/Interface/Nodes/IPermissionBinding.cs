namespace Zenleza.OC.Design.Interview.Interface.Nodes
{
    /// <summary>
    /// The permissions of one role on one resource.
    /// </summary>
    public interface IPermissionBinding
    {
        IRole Role { get; }

        IPermission[] GetPermissions();
    }
}
