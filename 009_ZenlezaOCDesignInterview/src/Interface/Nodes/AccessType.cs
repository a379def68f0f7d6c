using System;

namespace Zenleza.OC.Design.Interview.Interface.Nodes
{
    /// <summary>
    /// Whether a permission allows or denies; the values of Zenleza.OC.Shared.AccessType.
    /// </summary>
    [Serializable]
    public enum AccessType
    {
        Allow = 0,
        Deny = 1
    }
}
