using System;

namespace Zenleza.OC.Design.Interview.Interface.Nodes
{
    /// <summary>
    /// The kinds of permission a role can have on a workflow node. Read and Write have the values
    /// of Zenleza.OC.Shared.PermissionType.
    /// </summary>
    [Serializable]
    public enum PermissionType
    {
        Read = 0x01,
        Write = 0x02,
        Execute = 0x08,
        View = 0x10,
        Signing = 0x20
    }
}
