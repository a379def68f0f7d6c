/*
 * Designer layout for the Options dialog: a tab control with general and language tabs above a
 * button panel. Text and positions are loaded from resources. OK is wired to cmdOK_Click and Load
 * to Options_Load, while Cancel closes through its DialogResult alone.
 */
using System.ComponentModel;
using System.Windows.Forms;


namespace Zenleza.OC.OCMS.Plugins.Dialogs
{
  partial class Options
  {
    private Button cmdCancel;
    private Button cmdOK;
    private Label currentLanguageLabel;
    private TabPage generalSettingsTab;
    private Label label1;
    private Panel pnlButtons;
    private RadioButton useMdiRadio;
    private RadioButton useTabsRadio;
    private TabControl tabOptions;
    private GroupBox windowLayoutOptionsGroup;
    private TabPage languageSettingsTab;
    private ComboBox _activeLanguageCombo;
    private Label _languageSettingsNoteLabel;

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof (Options));
      pnlButtons = new Panel();
      cmdCancel = new Button();
      cmdOK = new Button();
      tabOptions = new TabControl();
      generalSettingsTab = new TabPage();
      windowLayoutOptionsGroup = new GroupBox();
      label1 = new Label();
      useTabsRadio = new RadioButton();
      useMdiRadio = new RadioButton();
      languageSettingsTab = new TabPage();
      _languageSettingsNoteLabel = new Label();
      _activeLanguageCombo = new ComboBox();
      currentLanguageLabel = new Label();
      pnlButtons.SuspendLayout();
      tabOptions.SuspendLayout();
      generalSettingsTab.SuspendLayout();
      windowLayoutOptionsGroup.SuspendLayout();
      languageSettingsTab.SuspendLayout();
      SuspendLayout();
      // 
      // pnlButtons
      // 
      pnlButtons.Controls.Add(cmdCancel);
      pnlButtons.Controls.Add(cmdOK);
      resources.ApplyResources(pnlButtons, "pnlButtons");
      pnlButtons.Name = "pnlButtons";
      // 
      // cmdCancel
      // 
      cmdCancel.DialogResult = DialogResult.Cancel;
      resources.ApplyResources(cmdCancel, "cmdCancel");
      cmdCancel.Name = "cmdCancel";
      // 
      // cmdOK
      // 
      resources.ApplyResources(cmdOK, "cmdOK");
      cmdOK.Name = "cmdOK";
      cmdOK.Click += cmdOK_Click;
      // 
      // tabOptions
      // 
      tabOptions.Controls.Add(generalSettingsTab);
      tabOptions.Controls.Add(languageSettingsTab);
      resources.ApplyResources(tabOptions, "tabOptions");
      tabOptions.Name = "tabOptions";
      tabOptions.SelectedIndex = 0;
      // 
      // generalSettingsTab
      // 
      generalSettingsTab.Controls.Add(windowLayoutOptionsGroup);
      resources.ApplyResources(generalSettingsTab, "generalSettingsTab");
      generalSettingsTab.Name = "generalSettingsTab";
      // 
      // windowLayoutOptionsGroup
      // 
      resources.ApplyResources(windowLayoutOptionsGroup, "windowLayoutOptionsGroup");
      windowLayoutOptionsGroup.Controls.Add(label1);
      windowLayoutOptionsGroup.Controls.Add(useTabsRadio);
      windowLayoutOptionsGroup.Controls.Add(useMdiRadio);
      windowLayoutOptionsGroup.FlatStyle = FlatStyle.System;
      windowLayoutOptionsGroup.Name = "windowLayoutOptionsGroup";
      windowLayoutOptionsGroup.TabStop = false;
      // 
      // label1
      // 
      resources.ApplyResources(label1, "label1");
      label1.Name = "label1";
      // 
      // useTabsRadio
      // 
      resources.ApplyResources(useTabsRadio, "useTabsRadio");
      useTabsRadio.Name = "useTabsRadio";
      // 
      // useMdiRadio
      // 
      resources.ApplyResources(useMdiRadio, "useMdiRadio");
      useMdiRadio.Checked = true;
      useMdiRadio.Name = "useMdiRadio";
      useMdiRadio.TabStop = true;
      // 
      // languageSettingsTab
      // 
      languageSettingsTab.Controls.Add(_languageSettingsNoteLabel);
      languageSettingsTab.Controls.Add(_activeLanguageCombo);
      languageSettingsTab.Controls.Add(currentLanguageLabel);
      resources.ApplyResources(languageSettingsTab, "languageSettingsTab");
      languageSettingsTab.Name = "languageSettingsTab";
      // 
      // _languageSettingsNoteLabel
      // 
      _languageSettingsNoteLabel.FlatStyle = FlatStyle.System;
      resources.ApplyResources(_languageSettingsNoteLabel, "_languageSettingsNoteLabel");
      _languageSettingsNoteLabel.Name = "_languageSettingsNoteLabel";
      // 
      // _activeLanguageCombo
      // 
      _activeLanguageCombo.DropDownStyle = ComboBoxStyle.DropDownList;
      resources.ApplyResources(_activeLanguageCombo, "_activeLanguageCombo");
      _activeLanguageCombo.Name = "_activeLanguageCombo";
      // 
      // currentLanguageLabel
      // 
      currentLanguageLabel.FlatStyle = FlatStyle.System;
      resources.ApplyResources(currentLanguageLabel, "currentLanguageLabel");
      currentLanguageLabel.Name = "currentLanguageLabel";
      // 
      // Options
      // 
      resources.ApplyResources(this, "$this");
      AcceptButton = cmdOK;
      CancelButton = cmdCancel;
      ControlBox = false;
      Controls.Add(tabOptions);
      Controls.Add(pnlButtons);
      Name = "Options";
      Load += Options_Load;
      pnlButtons.ResumeLayout(false);
      tabOptions.ResumeLayout(false);
      generalSettingsTab.ResumeLayout(false);
      windowLayoutOptionsGroup.ResumeLayout(false);
      languageSettingsTab.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
