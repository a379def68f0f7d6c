using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Xml;
using System.IO;
using System.Reflection;

using Zenleza.OC.OCMS.InterviewEditor.Configuration;

using Microsoft.Win32;

using Zenleza.OC.OCMS.Domain;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Common.Configuration;

namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
	/// <summary>
	/// A singleton threadsafe class that will load and validate the settings from the registry
	/// on construction.
	/// </summary>
	public class SettingsFacade
	{
		/// <summary>
		/// Created once by the static initializer, so the constructor runs on first use of the type
		/// and reads the config file and registry at that moment.
		/// </summary>
		public static readonly SettingsFacade Instance = new SettingsFacade();
        private const string LINKS_REGISTRY_SUB_KEY = "Links";
        private static RegistryKey _registryConfigurationKey = null;

		private InterviewSettings _interviewSettings = new InterviewSettings();
		private InterviewSettings.SettingsRow _settings;
        private InterviewSettings.LayoutWindowRow _layoutWindow;
        private InterviewSettings.TaskListWindowRow _taskListWindow;
        private InterviewSettings.ScriptWindowRow _scriptWindow;
        private InterviewSettings.ToolBoxRow _toolBoxWindow;
        private string _HTMLElementSchemas;
		#region private constructor
		// Guard the constructor in case someone tries to publicly construct it
		private SettingsFacade()
		{
			//populate the instance variables
			bool recreate = false;
			// _LoadSettings returns false when there is no file or it could not be read; the flag
			// is then set to true so the Servers, Files and Interviews tables are rebuilt from the
			// registry.
			if (!_LoadSettings()) 
			{
				recreate = true;
				// Clear drops any rows a partial ReadXml left behind, so EnsureSettings adds
				// defaults to empty tables rather than mixing them with half-read data.
				_interviewSettings.Clear();
			}
			// Must run before the row lookups below: each table is given one default row when
			// empty, so index 0 always exists afterwards.
			EnsureSettings(recreate);
			_settings = _interviewSettings.Settings[0];
			_layoutWindow = _interviewSettings.LayoutWindow[0];
			_scriptWindow = _interviewSettings.ScriptWindow[0];
            _taskListWindow = _interviewSettings.TaskListWindow[0];
            _toolBoxWindow = _interviewSettings.ToolBox[0];
		}
		#endregion

		/// <summary>
		/// This method is responsible for checking that the resulting settings that have been read or created
		/// are insofar as possible valid, all errors detected cause either an error to be raised, or an overwriting of the
		/// problem settings with working values to be sure that the rest of the application will work.
		/// </summary>
		private  void EnsureSettings(bool recreate)
		{
			bool showAllFilestoreProperties = false;

			#region Settings Table
			// An empty Settings table means nothing was loaded; one default row is added, with -1
			// undo levels, matching the DefaultValue on UndoLevels.
			if (_interviewSettings.Settings.Rows.Count == 0) //if there are no rows then the file was never saved so create appropriate.
			{
				string parentFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
					"projecttemplates", "express_6.0");
				string stylesheet = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Default Styles.css");
				_interviewSettings.Settings.AddSettingsRow(-1, 5 , "SharkTeeth",ResourceLocationType.Server.ToString(),string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,stylesheet,parentFolder,showAllFilestoreProperties);
			}
			#endregion

			#region Servers Table, Files Table, Interviews Table
			// Only runs when the file was not loaded; a loaded file already holds these lists, and
			// filling them again would duplicate rows.
			if (recreate) //restore these tables from the registry...
			{
				_FillDataTableFromRegistryKey("Servers", _interviewSettings.Servers);
				_FillDataTableFromRegistryKey("Files", _interviewSettings.Files);
                _FillDataTableFromRegistryKey("Interviews", _interviewSettings.Interviews);
			}
			#endregion

			#region Calculated Values (Layout Tables)

			// Sizes below are computed with ulong; a working area narrower than 5 or shorter than
			// 105 pixels would wrap round to a huge value instead of going negative.
			Rectangle s = Screen.PrimaryScreen.WorkingArea; //this is the size of the screen excluding toolbars, scrollbars etc.
			ulong winBufferSpace = 5;
			ulong usableScreenWidth = (ulong)s.Width - winBufferSpace;
			ulong usableScreenHeight = (ulong)s.Height - 105;

			//create default settings for the two sizeable treewindows
            if (_interviewSettings.TreeWindow.Rows.Count == 0)
            {
                // Tree and property windows each take half the usable height and stack: the
                // property window's top is the tree window's top plus that half. With a height of
                // 1000 usable, the tree gets 500 at Top and the property window 500 at Top+500.
                ulong width = usableScreenHeight / 2;
                ulong top = (ulong)s.Top;
                // The left value is a quarter of the usable width, the same offset used as the
                // left edge of the layout and script windows, so these sit beside them.
                ulong left = (ulong)(0.25 * usableScreenWidth);
                _interviewSettings.TreeWindow.AddTreeWindowRow(width, left, (ulong)s.Left, top);
                
            }
            if (_interviewSettings.PropertyWindow.Rows.Count == 0)
            {
                ulong width = usableScreenHeight / 2;
                ulong top = ((ulong)s.Top + width);
                ulong left = (ulong)(0.25 * usableScreenWidth);
                _interviewSettings.PropertyWindow.AddPropertyWindowRow(width, left, (ulong)s.Left, top, true);

            }
			//toolbox: full height x 10% screen width, anchored right
			if (_interviewSettings.ToolBox.Rows.Count == 0)
			{
				ulong width = (ulong)(0.1 * usableScreenWidth);
                // Right-anchored: left is usable width minus its own width. For a usable width of
                // 1915 the toolbox is 191 wide at left 1724.
                _interviewSettings.ToolBox.AddToolBoxRow(usableScreenHeight, width, usableScreenWidth - width, (ulong)s.Top, true);
			}

			//layout win default: 65% width by full height
			if (_interviewSettings.LayoutWindow.Rows.Count == 0)
			{
				ulong width = (ulong)(0.65 * usableScreenWidth);
				// Starts after the 25% band for the tree windows and is 65% wide, so together with
				// the 10% toolbox the three bands fill the usable width.
				ulong left = (ulong)s.Left + (ulong)(0.25 * usableScreenWidth);
				_interviewSettings.LayoutWindow.AddLayoutWindowRow(usableScreenHeight, width, left, (ulong)s.Top,true);
			}

			//scriptwin default: 65% width by full height
			if (_interviewSettings.ScriptWindow.Rows.Count == 0)
			{
				ulong width = (ulong)(0.65 * usableScreenWidth);
				ulong left = (ulong)s.Left + (ulong)(0.25 * usableScreenWidth);
				_interviewSettings.ScriptWindow.AddScriptWindowRow(usableScreenHeight, width, left, (ulong)s.Top, false);
			}

			if (_interviewSettings.TaskListWindow.Rows.Count == 0)
			{
				// Fixed pixel values, not scaled to the screen like the other windows.
				_interviewSettings.TaskListWindow.AddTaskListWindowRow(140, 530 , 100, 450, false);
			}

			if (_interviewSettings.Layout.Rows.Count == 0)
			{
				_interviewSettings.Layout.AddLayoutRow(20, 20);
			}
			#endregion
		}

		/// <summary>
		/// A convenience method that encapsulates the reading of a specified key of data from the registry into the appropriate table.
		/// </summary>
		private static void _FillDataTableFromRegistryKey(string subkey, DataTable dataTable)
		{
			// A missing subkey yields null and leaves the table unchanged; each non-empty value
			// name becomes one row whose first column is the name, and values themselves are
			// ignored.
			using (RegistryKey regsettings2 = RegistryConfigurationKey.OpenSubKey(subkey))
			{
				if (regsettings2 != null)
				{
					string[] valNames = regsettings2.GetValueNames();
					foreach (string valName in valNames)
					{
						if ((valName != null) && (valName != string.Empty))
						{
							dataTable.Rows.Add(new object[]{valName});
						}
					}
				}
			}
		}

		/// <summary>
		/// Opened read-only on first use and cached for the process; the assert fires if the key is
		/// absent, and callers then dereference a null key.
		/// </summary>
		private static RegistryKey RegistryConfigurationKey
		{
			get
			{
				if (_registryConfigurationKey == null)
				{
					// The opened key is kept open and closed only by the finalizer.
					_registryConfigurationKey = RegistryFacade.OcmsRegistryKey.OpenSubKey(@"Plugins\InterviewEditor", false);
					Trace.Assert(_registryConfigurationKey != null, string.Format("Could not find the registry key: {0}", @"software\Zenleza\OC\OCMS 3.2\Plugins\InterviewEditor"));
				}
				return _registryConfigurationKey;
			}
		}

		private static string _configFilePath
		{
			get
			{
				return LocationStaticClass.CombinePathForSetting(@"InterviewEditorConfig.xml");
			}
		}

		[Browsable(false)]
		private bool _LoadSettings()
		{
			try
			{
				//default to starting the settings from the registry, this is what will be used if we have no file or a readin error
				if (!File.Exists(_configFilePath))
				{
					return false;
				}
				// ReadXml adds to whatever rows the dataset already holds, so calling Load again
				// on a filled instance can raise ConstraintException or duplicate rows.
				_interviewSettings.ReadXml(_configFilePath);
			}
			catch (XmlException)
			{
				return false;
			}
			catch (FileNotFoundException)
			{
				return false;//start from scratch from the registry values
			}
			catch (ConstraintException)
			{
				return false;
			}
			catch (DirectoryNotFoundException)
			{
				string dirName = Path.GetDirectoryName(_configFilePath);
				Directory.CreateDirectory(dirName);
				return false;
			}
			return true;
		}

		private void _SaveSettings()
		{
			// make sure that the dataset is "nested" so that the info is persisted
			foreach (DataRelation relation in _interviewSettings.Relations)
			{
				relation.Nested = true;
			}

			// ensure the directory exists before writing config file

			string dirName = Path.GetDirectoryName(_configFilePath);
			if (!Directory.Exists(dirName))
			{
				Directory.CreateDirectory(dirName);
			}

			_interviewSettings.WriteXml(_configFilePath);
		}

        #region Public Properties
		[LocalizedName("txtUndoLevels", typeof (SettingsFacade)), LocalizedDescription("txtUndoLevelsDescription", typeof(SettingsFacade))]
		[DefaultValue(-1)]
		public int UndoLevels
		{
			get
			{
				return _settings.UndoLevels;
			}
			set
			{
				_settings.UndoLevels = value;
			}
		}

        public string DefaultStyleSheet
        {
            get
            {
                // An empty or missing stored value falls back to the stylesheet beside the entry
                // assembly, the same path the default Settings row stores.
                if (!String.IsNullOrEmpty(_settings.DefaultStyleSheet))
                {
                    return _settings.DefaultStyleSheet;
                }
                else
                {
                    return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Default Styles.css");
                }
            }
            set 
            {
                _settings.DefaultStyleSheet = value;
            }
        }

        public string TemplateLocation
        {
            get
            {
                if (!String.IsNullOrEmpty(_settings.DefaultTemplate))
                {
                    return _settings.DefaultTemplate;
                }
                else
                {
                    // Uses the executing assembly, whereas the default row in EnsureSettings uses
                    // the entry assembly; the two agree only when this code runs from the entry
                    // assembly's folder.
                    return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "projecttemplates", "express_6.0");
                }
            }
            set
            {
                _settings.DefaultTemplate = value;
            }
        }

		public bool ShowAllFilestoreProperties
		{
			get
			{
				// Older files may lack this column value; null is read as false.
				if (_settings.IsShowAllFilestorePropertiesNull())
				{
					return false;
				}
				else
				{
					return _settings.ShowAllFilestoreProperties;
				}
			}
			set
			{
				_settings.ShowAllFilestoreProperties = value;
			}
		}

		public string HTMLElementSchemas
		{
			get
			{
				//this only changes the value from the internal schemas.
				if (_HTMLElementSchemas == null)
				{
					Stream xmlstream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Zenleza.OC.OCMS.InterviewEditor.HtmlElement.xsd");
					XmlDocument doc = new XmlDocument();
					doc.Load(xmlstream);
					_HTMLElementSchemas = doc.OuterXml;
				}
				return _HTMLElementSchemas; 
			}
		}

		public string[] GetStylesheets()
        {
            // Names come out in table row order.
            string[] array = new string[Stylesheets.Rows.Count];
            int count = 0;
            foreach (InterviewSettings.StylesheetsRow row in Stylesheets)
            {
                array[count++] = row.Name;
            }
            return array;
        }

        public InterviewSettings.ScriptWindowRow ScriptWindow
        {
            get { return _scriptWindow; }
        }
        public InterviewSettings.LayoutWindowRow LayoutWindow
        {
            get { return _layoutWindow; }
        }

        public InterviewSettings.TaskListWindowRow TaskListWindow
        {
            get { return _taskListWindow; }
        }

        public InterviewSettings.ToolBoxRow ToolBoxWindow
        {
            get { return _toolBoxWindow; }
        }

        public InterviewSettings.StylesheetsDataTable Stylesheets
        {
            get { return _interviewSettings.Stylesheets; }
        }
        #endregion  
        #region Help Links
        /// <summary>
        /// The place for the help file (CHM).
        /// </summary>
        public string HelpFileLocation
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                return Path.Combine(dir, "OCMS_Online_Help.chm");
            }
        }

        #endregion
		#region public methods
		/// <summary>
		/// Overload method to show that the reading of the settings is done with the reading of the instance (ie. we just read it in)
		/// </summary>
		public void Load()
		{
			// Clears the dataset before reading, then refreshes the cached row fields as the
			// constructor does.
			_interviewSettings.Clear();
			bool recreate = !_LoadSettings();
			if (recreate)
			{
				_interviewSettings.Clear();
			}
			EnsureSettings(recreate);
			_settings = _interviewSettings.Settings[0];
			_layoutWindow = _interviewSettings.LayoutWindow[0];
			_scriptWindow = _interviewSettings.ScriptWindow[0];
			_taskListWindow = _interviewSettings.TaskListWindow[0];
			_toolBoxWindow = _interviewSettings.ToolBox[0];
		}

		public void Save()
		{
			_SaveSettings();
		}
		#endregion

        #region Links
        public string FaqLink
        {
            get
            {
                return _GetStringValueFromRegistry("FaqLink", "http://www.zenleza.com/PP/PD/V6.0/FAQ", LINKS_REGISTRY_SUB_KEY);
            }
        }
        public string FeaturesLink
        {
            get
            {
                return _GetStringValueFromRegistry("FeaturesLink", "http://www.zenleza.com/PP/6.0/Features", LINKS_REGISTRY_SUB_KEY);
            }
        }
        public string ReportBugLink
        {
            get
            {
                return _GetStringValueFromRegistry("ReportBugLink", "http://www.zenleza.com/PP/6.0/ReportForm", LINKS_REGISTRY_SUB_KEY);
            }
        }
        public string TrainingLink
        {
            get
            {
                return _GetStringValueFromRegistry("TrainingLink", "http://www.zenleza.com/Training", LINKS_REGISTRY_SUB_KEY);
            }
        }
        public string DocumentationOnlineLink
        {
            get
            {
                return _GetStringValueFromRegistry("DocumentationOnline", "http://www.zenleza.com/PP/PD/V6.0/OnlineDoc", LINKS_REGISTRY_SUB_KEY);
            }
        }
        #endregion

        #region OC Preview DLL Location

        //OC's install path
        public static string OcFrontEndPath
        {
            get
            {
                return (string)RegistryConfigurationKey.GetValue("OCFrontendPath");
            }
        }

        // Method is carried over from StudioSettings
        private static string _GetStringValueFromRegistry(string valueName, string defaultValue, string registrySubKey)
        {
            try
            {
                // Values are read from the registry on every access, with the given default when
                // the subkey or value is missing or access is refused.
                if (registrySubKey != null)
                {
                    using (RegistryKey subKey = RegistryConfigurationKey.OpenSubKey(registrySubKey))
                    {
                        if (subKey != null)
                        {
                            return (string)subKey.GetValue(valueName, defaultValue);
                        }
                        else
                        {
                            return defaultValue;
                        }
                    }
                }
                else
                {
                    return (string)RegistryConfigurationKey.GetValue(valueName, defaultValue);
                }
            }
            catch (System.Security.SecurityException s)
            {
                Trace.Write("exception while trying to get link");
                Trace.Write(s);
                return defaultValue;
            }
            catch (System.ArgumentException a)
            {
                Trace.Write("exception while trying to get link");
                Trace.Write(a);
                return defaultValue;
            }
        }
        #endregion

        #region initialization and finalization
        /// <summary>
        /// The registry key is static but closed here when this instance is finalized; as the
        /// instance is a static singleton that happens only at process exit.
        /// </summary>
        ~SettingsFacade()
        {
            if (_registryConfigurationKey != null)
            {
                _registryConfigurationKey.Close();
            }
        }
		#endregion
	}
}
