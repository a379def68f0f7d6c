/*
 * Sets up the shared resource selector for projects. The constructor passes the server and file
 * delegates and the configuration to the base class, then Init applies the caption, group header
 * and search label from the Project strings in Resources. The MultiSelect override calls
 * UpdateTitle after every assignment, so the caption always matches the current selection mode.
 */
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Properties;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.Controls.ResourceSelector
{
    public sealed class ProjectSelector : ResourceSelector
    {
        public ProjectSelector(GetResourcesFromServerDelegate getResourceFromServerDelegate, GetResourcesFromFilesDelegate getResourceFromFilesDelegate, IConfigurationSection configuration)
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
                // The mode must be stored before UpdateTitle runs, or the caption would show the
                // previous mode.
                base.MultiSelect = value;
                UpdateTitle();
            }
        }

        private void Init()
        {
            UpdateTitle();

            ResourceInformationGroupHeader = Resources.ProjectSelectorResourceInformationGroupHeader;
            SearchBoxLabelText = Resources.ProjectSelectorSearchBoxLabelText;
        }

        private void UpdateTitle()
        {
            // Chooses between the two Project captions based on the current MultiSelect value.
            Text = MultiSelect ? Resources.ProjectSelectorTitleMultiselect : Resources.ProjectSelectorTitleSingleselect;
        }
    }
}
