using System;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.OCMS.InterviewEditor.Properties;

namespace Zenleza.OC.OCMS.InterviewEditor.Controls
{
    /// <summary>
    /// The questionnaire editor's page of the Options dialog: the editor settings in a property
    /// grid; OK saves them.
    /// </summary>
    public class ConfigurationControl : UserControl, IPersistableControl
    {
        private readonly PropertyGrid _settingsGrid;

        public ConfigurationControl()
        {
            _settingsGrid = new PropertyGrid();
            _settingsGrid.Dock = DockStyle.Fill;
            _settingsGrid.Name = "_settingsGrid";
            _settingsGrid.ToolbarVisible = false;
            _settingsGrid.SelectedObject = SettingsFacade.Instance;
            Controls.Add(_settingsGrid);
            Name = "ConfigurationControl";
            Text = Resources.OptionsPageTitle;
        }

        /// <summary>
        /// Writes the settings to the editor's settings file; a failure is reported in the status.
        /// </summary>
        public StatusInfo Persist()
        {
            StatusInfo status = new StatusInfo();
            try
            {
                SettingsFacade.Instance.Save();
            }
            catch (Exception ex)
            {
                status.ErrorMessages.Add(ex.GetType() + ": " + ex.Message);
            }
            return status;
        }
    }
}
