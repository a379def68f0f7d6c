using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
    /// <summary>
    /// Picks one form data export from the server for ExportTypeUIEditor.
    /// </summary>
    public class ExportTypeSelector : FormdataSelector
    {
        public ExportTypeSelector(GetResourcesFromServerDelegate getResourcesFromServerDelegate, IConfigurationSection configuration)
            : base(getResourcesFromServerDelegate, null, configuration)
        {
            MultiSelect = false;
        }
    }
}
