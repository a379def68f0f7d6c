/*
 * Builds the options dialog, which collects settings from plug-ins, language and window layout,
 * then saves them when OK is pressed. On load it adds one tab for each plug-in that supplies a
 * configuration editor, fills the language list from the localization facade, and hides or fills
 * the window-layout tab depending on dev mode. Editors that can persist themselves are kept by
 * plug-in name until OK. On OK, each of those editors saves in turn, an error can stop the close,
 * and then the culture and layout choices are applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Domain;

namespace Zenleza.OC.OCMS.Plugins.Dialogs
{
  public partial class Options : Form
  {
    /// <summary>
    /// Maps a plug-in name to its editor control; only editors that implement IPersistableControl
    /// are stored. Saving walks Hashtable key order, which need not match the order the tabs were
    /// added.
    /// </summary>
    private readonly Hashtable _persistables = new Hashtable();

    public Options()
    {
      InitializeComponent();
      // If no embedded resource matches the configured name, the form keeps its designer icon.
      Icon icon = GetEmbeddedIcon(ConfigurationManager.AppSettings["icon_note_1"]);

      if (icon != null)
      {
        this.Icon = icon;
      }
    }

    private static Icon GetEmbeddedIcon(string name)
    {
      System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
      // For an assembly named "A" and a setting "x.ico", this looks up "A.Icons.x.ico".
      string resourceName = assembly.GetName().Name + ".Icons." + name;
      Stream stream = assembly.GetManifestResourceStream(resourceName);

      if (stream == null)
      {
        return null;
      }

      return new Icon(stream);
    }

    private void loadPlugInOptionsPages()
    {
      string[] plugInNames = PlugInFacade.Instance.GetPlugInNames();

      foreach (string key in plugInNames)
      {
        // Plug-ins that do not implement IConfigurablePlugin, or whose editor is null, get no tab.
        IConfigurablePlugin plugIn = PlugInFacade.Instance.GetPlugIn(key) as IConfigurablePlugin;

        if (plugIn != null)
        {
          Control optionsPage = plugIn.GetConfigurationEditor();

          if (optionsPage != null)
          {
            // The tab title comes from the editor control's Text.
            TabPage page = new TabPage(optionsPage.Text);
            tabOptions.TabPages.Add(page);

            if (optionsPage is Form)
            {
              Form form = (Form) optionsPage;
              // A Form can only be hosted inside another control once TopLevel is false; removing
              // the border makes it blend into the tab page.
              form.TopLevel = false;
              form.FormBorderStyle = FormBorderStyle.None;
            }

            optionsPage.Dock = DockStyle.Fill;
            page.Controls.Add(optionsPage);

            if (optionsPage is IPersistableControl)
            {
              _persistables.Add(key, optionsPage);
            }

            optionsPage.Show();
          }
        }
      }
    }

    private void loadLanguages()
    {
      LanguageInformation[] supportedLanguages = LocalizationFacade.Instance.GetSupportedLanguages();

      // DisplayMember is set before DataSource so the combo shows DisplayName from the start
      // rather than each item's ToString.
      _activeLanguageCombo.DisplayMember = "DisplayName";
      _activeLanguageCombo.DataSource = supportedLanguages;

      System.Globalization.CultureInfo activeLanguage = LocalizationFacade.Instance.ActiveCulture;

      foreach (LanguageInformation info in supportedLanguages)
      {
        // Cultures are matched by name, not by instance, because the active culture object need
        // not be one held in the list.
        if (info.Culture.Name == activeLanguage.Name)
        {
          _activeLanguageCombo.SelectedItem = info;
          break;
        }
      }
    }

    private void Options_Load(object sender, System.EventArgs e)
    {
      loadPlugInOptionsPages();
      loadLanguages();

      // Outside dev mode the general tab is removed, so the layout radios are never shown and OK
      // never saves them.
      if (!OcmsFrameworkFacade.Instance.IsDevMode)
      {
        // Another tab is selected first: Mono leaves the next tab hidden when the selected one
        // is removed.
        tabOptions.SelectedTab = languageSettingsTab;
        tabOptions.TabPages.Remove(generalSettingsTab);
      }
      else if (Settings.Instance.UseMdiLayout)
      {
        useMdiRadio.Checked = true;
      }
      else
      {
        useTabsRadio.Checked = true;
      }
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
      foreach (string key in _persistables.Keys)
      {
        IPersistableControl control = (IPersistableControl) _persistables[key];
        StatusInfo status = control.Persist();

        if (status.HasErrors)
        {
          using (StatusInfoDialog dialog = new StatusInfoDialog(status, "The plug-in '" + key + "' has reported errors.\n\nPress Cancel to ignore, or OK to stop and correct any errors", "Errors in " + key))
          {
            // OK returns with the dialog still open so the user can fix errors; editors that
            // already saved stay saved. Cancel moves on to the next editor.
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
              return;
            }
          }
        }
      }

      // Uses the combo's selected item, which loadLanguages set to the matching active culture.
      LocalizationFacade.Instance.ActiveCulture = ((LanguageInformation) _activeLanguageCombo.SelectedItem).Culture;

      if (OcmsFrameworkFacade.Instance.IsDevMode)
      {
        Settings.Instance.UseMdiLayout = useMdiRadio.Checked;
      }

      // Setting DialogResult lets a modal caller read OK once Close runs.
      DialogResult = DialogResult.OK;
      Close();
    }
  }
}
