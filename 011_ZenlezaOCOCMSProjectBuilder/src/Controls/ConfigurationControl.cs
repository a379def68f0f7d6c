/*
 * Lets the user choose an XSLT template path and store it in the shared SettingsFacade instance.
 * The constructor fills the text box from the saved setting, and the browse button can replace
 * that text. Persist writes the text back only if it names an existing file, and reports any
 * problems in a StatusInfo instead of throwing.
 */
namespace Zenleza.OC.OCMS.ProjectBuilder.Controls
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using Zenleza.OC.Design.Common.LegacyFramework;
    using Zenleza.OC.OCMS.ProjectBuilder.Properties;

    /// <summary>
    /// The project builder settings configuration dialog.
    /// </summary>
    public partial class ConfigurationControl : UserControl, IPersistableControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationControl"/> class.
        /// </summary>
        public ConfigurationControl()
        {
            this.InitializeComponent();
            this.Text = Resources.PluginName;

            // The box shows the setting as it was when this control was built; later changes
            // elsewhere do not appear here.
            this._txtTemplateLocation.Text = SettingsFacade.Instance.XsltTemplateLocation;
        }

        /// <summary>
        /// Persists tis instance.
        /// </summary>
        /// <returns>Returns the StatusInfo.</returns>
        public StatusInfo Persist()
        {
            StatusInfo infoAmbassadorConfig = new StatusInfo();

            try
            {
                // If the file is missing, the stored setting stays as it is and only an error
                // message is added.
                if (File.Exists(this._txtTemplateLocation.Text))
                {
                    SettingsFacade.Instance.XsltTemplateLocation = this._txtTemplateLocation.Text;
                    SettingsFacade.Instance.SaveSettings();
                }
                else
                {
                    infoAmbassadorConfig.ErrorMessages.Add("The xslt file does not exist.");
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as one raised while saving, is recorded as "TypeName:
                // message", so callers only need to check the returned errors.
                infoAmbassadorConfig.ErrorMessages.Add(ex.GetType() + ": " + ex.Message);
            }

            return infoAmbassadorConfig;
        }

        /// <summary>
        /// Brse buton click event.
        /// </summary>
        /// <param name="sender">The object</param>
        /// <param name="e">The EventArgs.</param>
        private void _btnTemplateLocation_Click(object sender, EventArgs e)
        {
            this._openFileDialog1.Filter = "Xslt File(*.xslt)|*.xslt";
            // If the dialog is cancelled, the box keeps its current text.
            if (this._openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                this._txtTemplateLocation.Text = this._openFileDialog1.FileName;
            }
        }
    }
}
