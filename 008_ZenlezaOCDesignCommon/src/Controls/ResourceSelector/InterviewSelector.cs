/*
 * Sets up the shared resource selector for interviews. One constructor takes only a server
 * delegate and uses the base overload without a file delegate; the other takes both delegates.
 * Both then call Init, which sets the caption, group header and search label from the Interview
 * strings in Resources. Setting MultiSelect switches the caption between its single-select and
 * multi-select forms.
 */
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Properties;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.Controls.ResourceSelector
{
    public sealed class InterviewSelector : ResourceSelector
    {
        /// <summary>
        /// Takes no file delegate, so this instance is built through the base overload that
        /// receives only the server delegate and the configuration.
        /// </summary>
        public InterviewSelector(GetResourcesFromServerDelegate getResourceFromServerDelegate, IConfigurationSection configuration)
            : base(getResourceFromServerDelegate, configuration)
        {
            Init();
        }

        public InterviewSelector(GetResourcesFromServerDelegate getResourceFromServerDelegate, GetResourcesFromFilesDelegate getResourceFromFilesDelegate, IConfigurationSection configuration)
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
                // Assigns the base value before refreshing, because UpdateTitle reads MultiSelect
                // back through the getter.
                base.MultiSelect = value;
                UpdateTitle();
            }
        }

        private void Init()
        {
            UpdateTitle();

            ResourceInformationGroupHeader = Resources.InterviewSelectorResourceInformationGroupHeader;
            SearchBoxLabelText = Resources.InterviewSelectorSearchBoxLabelText;
        }

        private void UpdateTitle()
        {
            // For example, MultiSelect false yields InterviewSelectorTitleSingleselect.
            Text = MultiSelect ? Resources.InterviewSelectorTitleMultiselect : Resources.InterviewSelectorTitleSingleselect;
        }
    }
}
