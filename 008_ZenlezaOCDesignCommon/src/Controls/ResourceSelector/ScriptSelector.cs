/*
 * Sets up the shared resource selector for scripts. After the base constructor receives the server
 * and file delegates and the configuration, Init sets the caption, group header and search label
 * from the Script strings in Resources. The MultiSelect override keeps the caption aligned with
 * the selection mode whenever that mode is changed.
 */
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Properties;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.Controls.ResourceSelector
{
    public sealed class ScriptSelector : ResourceSelector
    {
        public ScriptSelector(GetResourcesFromServerDelegate getResourceFromServerDelegate, GetResourcesFromFilesDelegate getResourceFromFilesDelegate, IConfigurationSection configuration)
            : base(getResourceFromServerDelegate, getResourceFromFilesDelegate, configuration)
        {
            Init();
        }

        public override bool MultiSelect
        {
            get
            {
                return base.MultiSelect;
            }
            set
            {
                // Updates the base first; UpdateTitle then reads the new value through the getter.
                base.MultiSelect = value;
                UpdateTitle();
            }
        }

        private void Init()
        {
            UpdateTitle();

            ResourceInformationGroupHeader = Resources.ScriptSelectorResourceInformationGroupHeader;
            SearchBoxLabelText = Resources.ScriptSelectorSearchBoxLabelText;
        }

        private void UpdateTitle()
        {
            // For example, MultiSelect true yields ScriptSelectorTitleMultiselect.
            Text = MultiSelect ? Resources.ScriptSelectorTitleMultiselect : Resources.ScriptSelectorTitleSingleselect;
        }
    }
}
