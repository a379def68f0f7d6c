/*
 * Discovers export plug-ins by reflecting over assemblies and maps each plug-in's declared export
 * name to its type. Assemblies come in directly, from a single file, or from every DLL in a
 * directory. The directory constructor scans at once, and later Add calls keep adding to the same
 * name-to-type map that GetPlugInNames and GetPlugInType read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Zenleza.DataExport {
    public class AssemblyPlugInLoader : IPlugInLoader {
        /// <summary>
        /// Keyed by the attribute's ExportTypeName, so two plug-ins declaring the same name cannot
        /// both be registered.
        /// </summary>
        private readonly Dictionary<string, Type> plugIns = new Dictionary<string, Type>();

        public AssemblyPlugInLoader() {
        }

        public AssemblyPlugInLoader(string directoryName) {
            AddAllAssembliesFromDirectory(directoryName);
        }

        /// <summary>
        /// Keeps only public, non-abstract types that derive from AbstractExport and carry
        /// DataExportPlugInAttribute. Only the first attribute found is used, and a name already
        /// present makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void AddAssembly(Assembly assembly) {
            if (assembly == null) {
                throw new ArgumentNullException("assembly");
            }
            foreach (var pluginType in assembly.GetExportedTypes()) {
                // IsSubclassOf is false for AbstractExport itself, so only derived types qualify.
                if (!pluginType.IsAbstract && pluginType.IsPublic && pluginType.IsSubclassOf(typeof(AbstractExport))) {
                    object[] list = pluginType.GetCustomAttributes(typeof(DataExportPlugInAttribute), false);
                    if (list.Length > 0) {
                        var attrib = (DataExportPlugInAttribute)list[0];
                        var name = attrib.ExportTypeName;
                        plugIns.Add(name, pluginType);
                    }
                }
            }
        }

        public System.Collections.Generic.ICollection<string> GetPlugInNames() {
            // Returns the live key collection, so it reflects assemblies added after the call.
            return plugIns.Keys;
        }

        /// <summary>
        /// Returns null for an unknown name; a null name makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public Type GetPlugInType(string plugInName) {
            Type result;
            if (plugIns.TryGetValue(plugInName, out result)) {
                return result;
            }
            return null;
        }

        public void AddAssemblyFromFile(string location) {
            if (location == null) {
                throw new ArgumentNullException("location");
            }
            var assembly = Assembly.LoadFrom(location);
            AddAssembly(assembly);
        }

        public void AddAllAssembliesFromDirectory(string directory) {
            if (directory == null) {
                throw new ArgumentNullException("directory");
            }
            // Only BadImageFormatException and FileLoadException are traced and skipped, so a
            // non-.NET DLL does not stop the scan. Any other exception, such as a duplicate
            // plug-in name, ends the loop with the remaining files unread.
            foreach (var file in Directory.GetFiles(directory, "*.dll")) {
                try {
                    var assembly = Assembly.LoadFrom(file);
                    AddAssembly(assembly);
                } catch (BadImageFormatException e) {
                    Trace.WriteLine(e);
                } catch (FileLoadException e) {
                    Trace.WriteLine(e);
                }
            }
        }
    }
}
