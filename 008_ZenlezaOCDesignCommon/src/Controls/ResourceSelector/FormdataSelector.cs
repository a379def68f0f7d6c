/*
 * Sets up the shared resource selector for form data. The constructor hands both loading delegates
 * and the configuration to the base class, then Init fills in the Text caption, group header and
 * search label from the Resources strings. The MultiSelect override keeps that caption in step
 * with the selection mode whenever the mode changes.
 */
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Properties;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.Controls.ResourceSelector
{
    public class FormdataSelector : ResourceSelector
    {
        public FormdataSelector(GetResourcesFromServerDelegate getResourceFromServerDelegate, GetResourcesFromFilesDelegate getResourceFromFilesDelegate, IConfigurationSection configuration)
            : base(getResourceFromServerDelegate, getResourceFromFilesDelegate, configuration)
        {
            // Runs after the base constructor, so the caption reflects whatever MultiSelect value
            // the base left in place.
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
                // Stores the value first, so that UpdateTitle reads the new mode through the
                // getter.
                base.MultiSelect = value;
                UpdateTitle();
            }
        }

        private void Init()
        {
            UpdateTitle();

            ResourceInformationGroupHeader = Resources.FormdataSelectorResourceInformationGroupHeader;
            SearchBoxLabelText = Resources.FormdataSelectorSearchBoxLabelText;
        }

        private void UpdateTitle()
        {
            // For example, MultiSelect true yields FormdataSelectorTitleMultiselect, and false
            // yields the single-select string.
            Text = MultiSelect ? Resources.FormdataSelectorTitleMultiselect : Resources.FormdataSelectorTitleSingleselect;
        }
    }
}
