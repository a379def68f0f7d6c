/*
 * Holds the settings in one shared instance backed by an XML settings file and turns selected
 * sections into typed values. LoadReload reads the file, fills the in-memory property-window
 * geometry and frontend path, and adds any missing sections with defaults. Save copies those
 * in-memory values back into their sections and commits. Both work on the provider's section
 * collection, so Save relies on LoadReload having run first, since only then are the
 * property-window and server-settings sections sure to exist.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.OCMS.Domain;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.Plugins.Services.Impl
{
    internal sealed class ConfigurationService
        : IConfigurationService, IServerConfigurationProvider
    {
        /// <summary>
        /// Single shared instance: the constructor is private, so every caller sees the same
        /// provider and in-memory values.
        /// </summary>
        public static readonly ConfigurationService Instance = new ConfigurationService();

        private const string CultureConfigSectionName = "Cultures";
        private readonly IConfigurationProvider _configurationProvider;
        private const string FrontendPathSettingName = "FrontEndPath";
        private const string HeightSettingName = "Height";
        /// <summary>
        /// _iconFolder and _ocFrontendPath stay null until LoadReload sets them.
        /// </summary>
        private string _iconFolder;
        private const string OpenOnStartSettingName = "OpenOnStart";
        /// <summary>
        /// In-memory geometry of the property window; LoadReload fills it and Save writes it out,
        /// so changes made by callers reach the settings file only through Save.
        /// </summary>
        private readonly PropertyWindowConfigurationSection _propertyWindow;
        private const string PropertyWindowConfigSectionName = "PropertyWindow";
        private const string ServerSettingsConfigSectionName = "ServerSettings";
        private const string WidthSettingName = "Width";
        private const string XPosSettingName = "XPos";
        private const string YPosSettingName = "YPos";
        private string _ocFrontendPath;

        private ConfigurationService()
        {
            // Only creates the provider for the settings file; nothing is read until LoadReload
            // calls loadReload.
            this._configurationProvider = new XmlFileConfigurationProvider(LocationStaticClass.CombinePathForSetting("Ocms.xml"));
            this._propertyWindow = new PropertyWindowConfigurationSection();
        }

        #region IConfigurationService Members

        public string IconFolder
        {
            get { return this._iconFolder; }
        }

        public string OcFrontendPath
        {
            get { return this._ocFrontendPath; }
        }

        public IWindowsSizeAndPositionConfigurationSection PropertyWindow
        {
            get { return this._propertyWindow; }
        }

        public String FormDataConfigurationFilePath
        {
            get { return LocationStaticClass.CombinePathForSetting("FormdataGeneratorConfig.xml"); }
        }

        /// <summary>
        /// Looks the section up by name; when it is missing, returns null unless create is true, in
        /// which case a new empty section is added to the provider and returned.
        /// </summary>
        public IConfigurationSection GetConfigurationSection(String sectionName,
                                                             Boolean create)
        {
            IConfigurationSection configurationSection = this._configurationProvider.Sections[sectionName];

            if (configurationSection == null)
            {
                if (create)
                {
                    configurationSection = new ConfigurationSection(null, sectionName);
                    this._configurationProvider.Sections.Add(configurationSection);
                }
            }

            return configurationSection;
        }

        public bool HasConfigurationSection(String sectionName)
        {
            return this._configurationProvider.Sections[sectionName] != null;
        }

        /// <summary>
        /// Passes straight through to ServerConfigurationProvider; nothing from the local settings
        /// file is used.
        /// </summary>
        public XmlNode GetConfigurationFromServer(string server, string configName,
                                                  Credentials credentials)
        {
            return ServerConfigurationProvider.GetConfigurationFromServer(server, configName,
                                                                          credentials);
        }

        public void LoadReload()
        {
            //load the configuration file
            this._configurationProvider.loadReload();

            IConfigurationSection configurationSection = this._configurationProvider.Sections[
                PropertyWindowConfigSectionName];

            if (configurationSection != null)
            {
                // Each setting is parsed strictly: a missing or non-numeric value makes
                // Int32.Parse or Boolean.Parse throw, which ends LoadReload before the server
                // settings, resource dialogs, cultures and icon folder are set.
                this._propertyWindow.Height = Int32.Parse(configurationSection.Settings[HeightSettingName]);

                this._propertyWindow.OpenOnStart = Boolean.Parse(
                    configurationSection.Settings[OpenOnStartSettingName]);

                this._propertyWindow.Width = Int32.Parse(configurationSection.Settings[WidthSettingName]);

                this._propertyWindow.XPos = Int32.Parse(configurationSection.Settings[XPosSettingName]);

                this._propertyWindow.YPos = Int32.Parse(configurationSection.Settings[YPosSettingName]);
            }
            else
            {
                // No stored geometry: an empty section is registered so Save has a target, and
                // defaults come from the primary screen's working area. For a 1920 by 1040 area at
                // (0, 0): width 1915, height 935, window height 935 / 2 = 467, YPos 0 + 467 = 467,
                // window width (int)(0.25 * 1915) = 478, XPos 0.
                this._configurationProvider.Sections.Add(
                    new ConfigurationSection(null, PropertyWindowConfigSectionName));

                Rectangle propertyWindowPosition = Screen.PrimaryScreen.WorkingArea;

                Int32 width = propertyWindowPosition.Width - 5;

                Int32 height = propertyWindowPosition.Height - 105;

                Int32 heightForm = height / 2;

                Int32 posY = propertyWindowPosition.Top + heightForm;

                Int32 widthForm = (Int32)(0.25 * width);

                this._propertyWindow.Height = heightForm;
                this._propertyWindow.OpenOnStart = true;
                this._propertyWindow.Width = widthForm;
                this._propertyWindow.XPos = propertyWindowPosition.Left;
                this._propertyWindow.YPos = posY;
            }

            IConfigurationSection serverSettings;

            serverSettings = this._configurationProvider.Sections[ServerSettingsConfigSectionName];

            if (serverSettings != null)
            {
                this._ocFrontendPath = serverSettings.Settings[FrontendPathSettingName];
            }
            else
            {
                // Missing server settings: the section is added empty and a fixed default frontend
                // path is used until Save stores it.
                this._configurationProvider.Sections.Add(
                    new ConfigurationSection(null, ServerSettingsConfigSectionName));

                this._ocFrontendPath = "/RmFrontEnd/Default.aspx";
            }

            // Seeds the resource-dialog section with a default server, user and location type only
            // when the section does not exist yet, so stored choices are not overwritten on
            // reload; the last server is the first entry of the recent list after the add.
            if (!HasConfigurationSection("ResourceDialogs"))
            {
                IConfigurationSection resourceDialogsSection =
                    GetConfigurationSection("ResourceDialogs", true);

                RecentUsedResourceConfigurationSection res = new RecentUsedResourceConfigurationSection(
                    resourceDialogsSection);

                res.AddServer("demo60.server.example");
                res.LastServer=res.RecentServers[0];
                res.LastUsername = "guest";
                res.LastPassword = "guest";
                res.LastResourceLocationType = ResourceLocationType.Server; 
            }

           // The as cast yields null both when the section is missing and when it is not a
           // ConfigurationSection, and in either case AddCultureSection registers a section built
           // from the current localization state; a section without an XML root leaves
           // localization untouched.
           ConfigurationSection culturesConfigurationSection = this._configurationProvider.Sections[CultureConfigSectionName] as ConfigurationSection;

            if (culturesConfigurationSection != null) {
                if (culturesConfigurationSection.XmlElementRoot != null) {
                    LocalizationFacade.Instance.createSupportedAndCurrentLanguages(culturesConfigurationSection.XmlElementRoot);
                }
            } else {
                AddCultureSection();
            }

            // Icons are looked up in an Icons folder beside the executing assembly, independent of
            // the settings file.
            this._iconFolder = Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Icons");
        }

        /// <summary>
        /// Copies the in-memory values into their sections and commits. A missing property-window
        /// or server-settings section makes the cast yield null and the following Settings access
        /// throw, which is why LoadReload has to run first.
        /// </summary>
        public void Save()
        {
            ConfigurationSection propertyWindowConfigurationSection =
                (ConfigurationSection)this._configurationProvider.Sections[PropertyWindowConfigSectionName];

            propertyWindowConfigurationSection.Settings[HeightSettingName] =
                this._propertyWindow.Height.ToString();

            propertyWindowConfigurationSection.Settings[WidthSettingName] =
                this._propertyWindow.Width.ToString();

            // Boolean.ToString writes True or False, which Boolean.Parse in LoadReload reads back.
            propertyWindowConfigurationSection.Settings[OpenOnStartSettingName] =
                this._propertyWindow.OpenOnStart.ToString();

            propertyWindowConfigurationSection.Settings[XPosSettingName] =
                this._propertyWindow.XPos.ToString();

            propertyWindowConfigurationSection.Settings[YPosSettingName] =
                this._propertyWindow.YPos.ToString();

            ConfigurationSection serverSettingsConfigurationSection =
                (ConfigurationSection)this._configurationProvider.Sections[ServerSettingsConfigSectionName];

            serverSettingsConfigurationSection.Settings[FrontendPathSettingName] = this._ocFrontendPath;

            ConfigurationSection cultureConfigSection = (ConfigurationSection)this._configurationProvider.Sections[CultureConfigSectionName];

            if (cultureConfigSection == null) {
                AddCultureSection();
            } else {
                // Replaces the stored cultures with the current localization state each time the
                // settings are saved; a section read from the file is written back as this element.
                cultureConfigSection.XmlElementRoot = LocalizationFacade.Instance.CreateXmlFileCulture();
                cultureConfigSection.IsUseXElement = true;
            }

            this._configurationProvider.Commit();
        }

        /// <summary>
        /// Builds the Cultures section from the current localization state with IsUseXElement set.
        /// </summary>
        private void AddCultureSection()
        {
            ConfigurationSection cultureConfigurationSection = new ConfigurationSection(null, CultureConfigSectionName)
                {
                    XmlElementRoot = LocalizationFacade.Instance.CreateXmlFileCulture(),
                    IsUseXElement=true
                    
                };

            
            this._configurationProvider.Sections.Add(cultureConfigurationSection);
            
        }

      
        #endregion

        #region Nested type: PropertyWindowConfigurationSection

        /// <summary>
        /// Plain holder of size, position and the open-on-start flag with no validation, so values
        /// set by callers are saved as given.
        /// </summary>
        private class PropertyWindowConfigurationSection
            : IWindowsSizeAndPositionConfigurationSection
        {
            #region IWindowsSizeAndPositionConfigurationSection Members

            public Int32 Width { get; set; }

            public Int32 Height { get; set; }

            public Int32 XPos { get; set; }

            public Int32 YPos { get; set; }

            public Boolean OpenOnStart { get; set; }

            #endregion
        }

        #endregion
    }
}
