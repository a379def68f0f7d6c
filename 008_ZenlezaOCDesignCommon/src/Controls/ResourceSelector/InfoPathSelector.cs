/*
 * Sets up the shared resource selector for InfoPath items. It passes the server and file delegates
 * and the configuration to the base class, then sets the caption, group header and search label
 * from the InfoPath strings in Resources. Because the class is sealed, its MultiSelect override is
 * the final one, and it refreshes the caption each time the mode is set.
 */
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Properties;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.Controls.ResourceSelector
{
    public sealed class InfoPathSelector : ResourceSelector
    {
        public InfoPathSelector(GetResourcesFromServerDelegate getResourceFromServerDelegate, GetResourcesFromFilesDelegate getResourceFromFilesDelegate, IConfigurationSection configuration)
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
                // The base is updated before the caption so that UpdateTitle sees the new value.
                base.MultiSelect = value;
                UpdateTitle();
            }
        }

        private void Init()
        {
            // The caption depends only on MultiSelect, so it is set here once and then again on
            // every change.
            UpdateTitle();

            ResourceInformationGroupHeader = Resources.InfoPathSelectorResourceInformationGroupHeader;
            SearchBoxLabelText = Resources.InfoPathSelectorSearchBoxLabelText;
        }

        private void UpdateTitle()
        {
            Text = MultiSelect ? Resources.InfoPathSelectorTitleMultiselect : Resources.InfoPathSelectorTitleSingleselect;
        }
    }
}
