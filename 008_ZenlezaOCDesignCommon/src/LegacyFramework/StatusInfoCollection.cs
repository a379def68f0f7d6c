using System.Collections.ObjectModel;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
    /// <summary>
    /// A list of status infos, such as a plug-in's log of what it reported.
    /// </summary>
    public class StatusInfoCollection : Collection<StatusInfo>
    {
    }
}
