/*
 * Reads plug-in registrations from three registry keys into a collection that is built once, in
 * the constructor. Each subkey of the plug-in key becomes a PlugInInfo named after the subkey,
 * with two names remapped, and pointing at the file named in the subkey's default value. Each
 * subkey of the editor and creator keys then names a type, and each value name under it that
 * matches a loaded plug-in adds that type to the plug-in's editable or creatable types.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Zenleza.OC.Design.Common.Properties;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
    public sealed class RegistryPluginAdapter : IPluginAdapter
    {
	    #region Instance Variables
        private readonly RegistryKey _pluginKey;
        private readonly RegistryKey _typeCreatorKey;
        private readonly RegistryKey _typeEditorKey;

        private readonly PlugInInfoCollection _plugIns = new PlugInInfoCollection();
	    #endregion

	    #region Interface Methods & Properties
        public RegistryPluginAdapter(RegistryKey pluginKey, RegistryKey typeEditorKey, RegistryKey typeCreatorKey)
        {
            _pluginKey = pluginKey;
            _typeEditorKey = typeEditorKey;
            _typeCreatorKey = typeCreatorKey;
            // If any key is missing, nothing is loaded and GetPlugIns returns an empty collection.
            if (pluginKey == null || typeEditorKey == null || typeCreatorKey == null) return;
            LoadPlugInInfo();
        }


        public PlugInInfoCollection GetPlugIns()
        {
            return _plugIns;
        }
	    #endregion

	    #region Support Methods
        private void LoadPlugInInfo()
        {
            // Plug-ins must be loaded before editors and creators are read, because those attach
            // only to names already in the collection.
            BuildPlugInList();
            LoadEditorInfo();
        }

        private void LoadEditorInfo()
        {
            string[] keys = _typeEditorKey.GetSubKeyNames();
            foreach (string key in keys)
            {
                RegistryKey editorKey = _typeEditorKey.OpenSubKey(key);
                try
                {
                    LoadEditors(editorKey);
                } finally
                {
                    if (editorKey != null)
                        editorKey.Dispose();
                }
            }
            keys = _typeCreatorKey.GetSubKeyNames();
            foreach (string key in keys)
            {
                RegistryKey creatorKey = _typeCreatorKey.OpenSubKey(key);
                try
                {
                    LoadCreators(creatorKey);
                } finally
                {
                    if (creatorKey != null)
                        creatorKey.Dispose();
                }
            }
        }

        private void LoadEditors(RegistryKey editorKey)
        {
            string[] keyEntries = editorKey.GetValueNames();
            // Takes the last segment of the full key path as the type name, e.g. a key named
            // Root\Types\Report gives Report; with no backslash LastIndexOf returns -1 and the
            // whole name is kept.
            string type = editorKey.Name.Substring(editorKey.Name.LastIndexOf('\\') + 1);
            foreach(string keyEntry in keyEntries)
            {
                // Value names are matched against the plug-in names stored after
                // CheckforOtherName, so a remapped plug-in is found only under its new name.
                if (_plugIns.ContainsPlugIn(keyEntry))
                    _plugIns[keyEntry].EditableTypes.Add(type);
            }
        }

        private void LoadCreators(RegistryKey creatorKey)
        {
            string[] keyEntries = creatorKey.GetValueNames();
            string type = creatorKey.Name.Substring(creatorKey.Name.LastIndexOf('\\') + 1);
            foreach(string keyEntry in keyEntries)
            {
                if (_plugIns.ContainsPlugIn(keyEntry))
                    _plugIns[keyEntry].CreatableTypes.Add(type);
            }
        }

        private void BuildPlugInList()
        {
            string[] keyNames = _pluginKey.GetSubKeyNames();
            foreach (string s in keyNames)
            {
                string otherKey = CheckforOtherName(s);

                if(_pluginKey != null && _pluginKey.OpenSubKey(s) != null) {
                    string fileName = (string)_pluginKey.OpenSubKey(s).GetValue(null);
                    _plugIns.Add(new PlugInInfo(otherKey, fileName));
                }
            }
        }

        private static string CheckforOtherName(string s)
        {
            // The comparison ignores case, so any casing of the resource text is remapped.
            if(String.Compare(s, Resources.InterviewEditorTxt, true) == 0)
                return Resources.QuestionnaireEditorTxt;

            if(String.Compare(s, Resources.ProjectBuilderTxt, true) == 0)
                return Resources.WorkflowDesignerTxt;

            return s;
        }
	    #endregion
    }
}
