namespace Zenleza.OC.Design.Common.Permission
{
    /// <summary>
    /// Whether an exported permission grants or denies.
    /// </summary>
    public enum PermissionAllowType
    {
        Allow = 0
    }
}
