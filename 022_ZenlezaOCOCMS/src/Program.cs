/*
 * Runs start-up and shutdown in a fixed order. It loads configuration, creates the application and
 * hooks thread exceptions, then registers the plug-in assemblies beside the program under the
 * current user's registry key and loads them. It then opens command-line files and runs the main
 * form. Configuration is saved only after the message loop ends.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Plugins.Services.Impl;

namespace Zenleza.OC.OCMS
{
    /// <summary>
    /// Starts the designer: loads the settings, creates the host with its main window, loads the
    /// editor plug-ins that sit beside the program and saves the settings at exit.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The registry key under which the plug-ins are registered (HKEY_CURRENT_USER).
        /// </summary>
        public const string RegistryRoot = Plugins.RegistryFacade.OcmsRegistryPath;

        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Both calls must precede the first window; SetCompatibleTextRenderingDefault throws
            // once one exists.
            Application.SetCompatibleTextRenderingDefault(false);

            ConfigurationService.Instance.LoadReload();

            OcmsApplication application = new OcmsApplication();
            Application.ThreadException += application.ShowThreadException;

            try
            {
                // CreateSubKey opens the key or creates it, so a first run starts from an empty
                // registration tree.
                using (RegistryKey rootKey = Registry.CurrentUser.CreateSubKey(RegistryRoot))
                {
                    application.LoadPlugIns(RegisterPlugIns(rootKey, AppDomain.CurrentDomain.BaseDirectory));
                }
            }
            catch (PluginException ex)
            {
                // Each failing plug-in is preceded by a blank line, then its name, a colon and its
                // error message; any other exception leaves Main.
                StringBuilder message = new StringBuilder("Some plug-ins could not be loaded:");
                foreach (PluginExceptionDescriptor descriptor in ex.ExceptionDescriptors)
                {
                    message.AppendLine().AppendLine().Append(descriptor.Plugin.PlugInName).Append(": ").Append(descriptor.Exception.Message);
                }
                application.ShowPlugInError(message.ToString(), "Plug-ins", null);
            }

            foreach (string fileName in args)
            {
                application.OpenFile(fileName);
            }

            Application.Run(application.GetMainForm());

            // Skipped when Main exits through an exception, so settings are saved only after a
            // normal close.
            ConfigurationService.Instance.Save();
        }

        /// <summary>
        /// Registers each editor plug-in assembly found in the folder under the root key (with
        /// the types it edits and creates), unless it is registered already with an existing
        /// file, and returns the adapter that reads these registrations.
        /// </summary>
        public static RegistryPluginAdapter RegisterPlugIns(RegistryKey rootKey, string folder)
        {
            // These keys go to the adapter rather than being disposed here.
            RegistryKey plugInKey = rootKey.CreateSubKey("PlugIns");
            RegistryKey typeEditorKey = rootKey.CreateSubKey("TypeEditors");
            RegistryKey typeCreatorKey = rootKey.CreateSubKey("TypeCreators");

            RegisterPlugIn(plugInKey, typeEditorKey, typeCreatorKey, folder,
                           "InterviewEditor", "Zenleza.OC.OCMS.InterviewEditor.dll",
                           new[] { "Zenleza.OC.Design.Common.IInterviewProxy" },
                           new[] { "Zenleza.OC.Design.Common.IInterviewProxy" });
            // ProjectBuilder edits and creates no types, so only its assembly path is recorded.
            RegisterPlugIn(plugInKey, typeEditorKey, typeCreatorKey, folder,
                           "ProjectBuilder", "Zenleza.OC.OCMS.ProjectBuilder.dll",
                           new string[0],
                           new string[0]);
            RegisterPlugIn(plugInKey, typeEditorKey, typeCreatorKey, folder,
                           "WorkflowEditor", "Zenleza.OC.OCMS.WorkflowEditor.dll",
                           new[]
                               {
                                   "Zenleza.OC.Core.Project", "Zenleza.OC.Core.Phase", "Zenleza.OC.Core.ActivitySet",
                                   "Zenleza.OC.Core.Activity", "Zenleza.OC.Core.Action", "Zenleza.OC.Core.Purpose",
                                   "Zenleza.OC.Core.ProjectRole"
                               },
                           new string[0]);

            return new RegistryPluginAdapter(plugInKey, typeEditorKey, typeCreatorKey);
        }

        private static void RegisterPlugIn(RegistryKey plugInKey, RegistryKey typeEditorKey, RegistryKey typeCreatorKey,
                                           string folder, string name, string fileName, string[] editableTypes,
                                           string[] creatableTypes)
        {
            // Main passes the application base directory, so only assemblies beside the program
            // are registered.
            string assemblyPath = Path.Combine(folder, fileName);

            // A missing assembly leaves any earlier registration under that name untouched.
            if (!File.Exists(assemblyPath))
            {
                return;
            }

            using (RegistryKey registered = plugInKey.OpenSubKey(name))
            {
                // The default value holds the assembly path. A registration whose file still
                // exists is kept, even in another folder. One with a missing or non-string value,
                // or naming a file that no longer exists, is written again.
                if (registered != null && File.Exists(registered.GetValue(null) as string))
                {
                    return;
                }
            }

            using (RegistryKey key = plugInKey.CreateSubKey(name))
            {
                key.SetValue(null, assemblyPath);
            }

            // Each type gets a subkey with a value named after the plug-in and empty data, so a
            // type listed by several plug-ins holds one value per plug-in.
            foreach (string type in editableTypes)
            {
                using (RegistryKey key = typeEditorKey.CreateSubKey(type))
                {
                    key.SetValue(name, string.Empty);
                }
            }

            foreach (string type in creatableTypes)
            {
                using (RegistryKey key = typeCreatorKey.CreateSubKey(type))
                {
                    key.SetValue(name, string.Empty);
                }
            }
        }
    }
}
