/*
 * Keeps the workflow editor's user settings in a typed DataSet saved as XML under the settings
 * location: one settings row plus server, recent-file and recent-project lists. A single shared
 * instance loads the file when first used, fills in defaults, drops recent files that no longer
 * exist on disk, and writes the file straight back. Callers read or change the settings row and
 * the lists, and nothing is written until SaveSettings. SaveSettings also sets the visibility of
 * the menu items registered through MenuItems from the advanced-workflow flag. Each list returns
 * its names newest first, and adding a name that is already present only refreshes its date
 * instead of adding a duplicate.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.WorkflowEditor.Editors;

using System.Data;
using Zenleza.OC.OCMS.Plugins;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
    public class SettingsFacade
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the path is already set when the
        /// constructor copies it.
        /// </summary>
        private string SETTINGS_FILE = LocationStaticClass.CombinePathForSetting("WorkflowEditorSettings.xml");
        private string _settingsFilePath;
        private WorkflowEditorSettings _settings;
        private List<ToolStripMenuItem> _menuItems = new List<ToolStripMenuItem>();

        static public readonly SettingsFacade Instance = new SettingsFacade();

        /// <summary>
        /// The order matters: clearInvalidFiles works on the data that loadData reads and then
        /// saves it, so creating the instance rewrites the settings file.
        /// </summary>
        private SettingsFacade()
        {
            _settingsFilePath = SETTINGS_FILE;
            loadData();
            clearInvalidFiles();
        }

        /// <summary>
        /// Expects at least one Settings row. loadData adds a default row when the file is missing;
        /// otherwise the row comes from the file.
        /// </summary>
        public WorkflowEditorSettings.SettingsRow GetSettings()
        {
            return _settings.Settings[0];
        }

        /// <summary>
        /// Only turns the preview warning back on in memory; SaveSettings is needed to persist it.
        /// </summary>
        public void ClearDialogSettings()
        {
            _settings.Settings[0].ShowPreviewWarning = true;
        }

        public void SaveSettings()
        {
            System.Diagnostics.Trace.Assert(_settingsFilePath != null);
            // The folder may not exist yet; CreateDirectory does nothing if it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(_settingsFilePath));
            _settings.WriteXml(_settingsFilePath);
            // AcceptChanges marks all rows unchanged after the write, and the menu visibility is
            // then refreshed from the saved flag.
            _settings.AcceptChanges();
            EnableAdvanced();
        }

        /// <summary>
        /// Menu items added to MenuItems after a save keep their visibility until this method or
        /// SaveSettings runs again.
        /// </summary>
        public void EnableAdvanced()
        {
            foreach (ToolStripMenuItem mnuItem in this._menuItems)
                mnuItem.Visible = _settings.Settings[0].EnableAdvancedWorkflow;
        }

        private void loadData()
        {
            if (_settings != null)
                _settings.Dispose();

            _settings = new WorkflowEditorSettings();
            if (File.Exists(_settingsFilePath))
            {
                _settings.ReadXml(_settingsFilePath);
            }
            else
            {
                // Defaults when no file exists: UndoLevels -1, preview warning shown, advanced
                // workflow off.
                WorkflowEditorSettings.SettingsRow row = _settings.Settings.NewSettingsRow();
                row.UndoLevels = -1;
                row.ShowPreviewWarning = true;
                row.EnableAdvancedWorkflow = false;
                _settings.Settings.AddSettingsRow(row);
            }

            //Set Value For EnableAdvanceWorkflow If Null
            if (!(_settings.Settings[0][_settings.Settings.EnableAdvancedWorkflowColumn] as bool?).HasValue)
                _settings.Settings[0].EnableAdvancedWorkflow = false;
        }

        private void clearInvalidFiles()
        {
            if (_settings == null)
                return;

            // Rows to drop are collected first because rows cannot be removed from the same
            // collection while it is being enumerated.
            ArrayList stack = new ArrayList();

            foreach (WorkflowEditorSettings.RecentFileListRow row in _settings.RecentFileList.Rows)
                if (!File.Exists(row.FileName))
                    stack.Add(row);

            foreach (WorkflowEditorSettings.RecentFileListRow row in stack)
                _settings.RecentFileList.RemoveRecentFileListRow(row);

            // Saves even when nothing was removed, so the file is written every time the instance
            // is created.
            SaveSettings();
        }

        public string[] GetServerList()
        {
            if (_settings.ServerList.Rows.Count < 1)
                return new string[0];

            ArrayList list = new ArrayList();
            // The view sorts by Date descending, so the server added or reused most recently comes
            // first. The empty filter keeps all current rows.
            DataView view = new DataView(_settings.ServerList, "", "Date desc", DataViewRowState.CurrentRows);

            foreach (DataRowView row in view)
                list.Add(row["ServerName"]);

            return list.ToArray(typeof(string)) as string[];
        }

        public void AddServer(string name)
        {
            if (name == null || name.Length < 1)
                return;

            if (_settings.ServerList.Rows.Count < 1)
            {
                addServerRow(name);
                return;
            }

            // Single quotes are doubled so the name stays inside the filter's string literal; for
            // example, a'b becomes ServerName = 'a''b'.
            DataRow[] rows = _settings.ServerList.Select("ServerName = '" + name.Replace("'", "''") + "'", "", DataViewRowState.CurrentRows);

            if (rows.Length < 1)
            {
                addServerRow(name);
                return;
            }

            // An existing name only gets a new date, which moves it to the front of GetServerList.
            // Adds, updates and Clear all stay in memory until SaveSettings.
            rows[0]["Date"] = DateTime.Now;
        }

        public void ClearServerList()
        {
            _settings.ServerList.Clear();
        }

        private void addServerRow(string name)
        {
            WorkflowEditorSettings.ServerListRow row = _settings.ServerList.NewServerListRow();
            row.ServerName = name;
            row.Date = DateTime.Now;
            _settings.ServerList.AddServerListRow(row);
        }

        /// <summary>
        /// Reads newest first in the same way as GetServerList, but over the FileName column.
        /// </summary>
        public string[] GetRecentFileList()
        {
            if (_settings.RecentFileList.Rows.Count < 1)
                return new string[0];

            ArrayList list = new ArrayList();
            DataView view = new DataView(_settings.RecentFileList, "", "Date desc", DataViewRowState.CurrentRows);

            foreach (DataRowView row in view)
                list.Add(row["FileName"]);

            return list.ToArray(typeof(string)) as string[];
        }

        /// <summary>
        /// Uses the same add-or-refresh rule as AddServer, matched on the FileName column.
        /// </summary>
        public void AddFile(string path)
        {
            if (path == null || path.Length < 1)
                return;

            if (_settings.RecentFileList.Rows.Count < 1)
            {
                addFileRow(path);
                return;
            }

            DataRow[] rows = _settings.RecentFileList.Select("FileName = '" + path.Replace("'", "''") + "'", "", DataViewRowState.CurrentRows);

            if (rows.Length < 1)
            {
                addFileRow(path);
                return;
            }

            rows[0]["Date"] = DateTime.Now;
        }

        public void ClearRecentFileList()
        {
            _settings.RecentFileList.Clear();
        }

        private void addFileRow(string name)
        {
            WorkflowEditorSettings.RecentFileListRow row = _settings.RecentFileList.NewRecentFileListRow();
            row.FileName = name;
            row.Date = DateTime.Now;
            _settings.RecentFileList.AddRecentFileListRow(row);
        }

        /// <summary>
        /// Repeats the same read, add and clear pattern for projects, matched on ProjectName and
        /// sorted by Date.
        /// </summary>
        public string[] GetRecentProjectList()
        {
            if (_settings.RecentProjectList.Rows.Count < 1)
                return new string[0];

            ArrayList list = new ArrayList();
            DataView view = new DataView(_settings.RecentProjectList, "", "Date desc", DataViewRowState.CurrentRows);

            foreach (DataRowView row in view)
                list.Add(row["ProjectName"]);

            return list.ToArray(typeof(string)) as string[];
        }

        public void AddProject(string name)
        {
            if (name == null || name.Length < 1)
                return;

            if (_settings.RecentProjectList.Rows.Count < 1)
            {
                addProjectRow(name);
                return;
            }

            DataRow[] rows = _settings.RecentProjectList.Select("ProjectName = '" + name.Replace("'", "''") + "'", "", DataViewRowState.CurrentRows);

            if (rows.Length < 1)
            {
                addProjectRow(name);
                return;
            }

            rows[0]["Date"] = DateTime.Now;
        }

        public void ClearRecentProjectList()
        {
            _settings.RecentProjectList.Clear();
        }

        private void addProjectRow(string name)
        {
            WorkflowEditorSettings.RecentProjectListRow row = _settings.RecentProjectList.NewRecentProjectListRow();
            row.ProjectName = name;
            row.Date = DateTime.Now;
            _settings.RecentProjectList.AddRecentProjectListRow(row);
        }

        #region properties
        /// <summary>
        /// Callers register menu items here. Their Visible flag follows EnableAdvancedWorkflow each
        /// time EnableAdvanced or SaveSettings runs.
        /// </summary>
        public IList<ToolStripMenuItem> MenuItems { get { return _menuItems; } } 
        #endregion
    }
}
