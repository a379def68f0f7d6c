using System;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;
using Zenleza.DataExport;
using Zenleza.DataExport.Admin;
using Zenleza.DataExport.Configuration;
using File = Zenleza.DataExport.File;

namespace Zenleza.OC.Example
{
    /// <summary>
    /// The export server's part: loads the export plug-ins that sit beside the program, keeps the
    /// export definitions of a file in memory and runs each of them on the project variables of a
    /// file, writing every resulting file to the output folder.
    /// </summary>
    internal static class ExportRun
    {
        /// <summary>
        /// Returns the number of exports that failed.
        /// </summary>
        public static int Run(string samples, string output, TextWriter writer)
        {
            Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var factory = new AbstractExportFactory((ExportSectionGroup)configuration.GetSectionGroup("exportServer"));
            factory.Load(new AssemblyPlugInLoader(AppDomain.CurrentDomain.BaseDirectory));
            writer.WriteLine("Export plug-ins: {0}", string.Join(", ", factory.GetExportTypes()));

            DataExportDefinition[] definitions;
            using (Stream stream = System.IO.File.OpenRead(Path.Combine(samples, "exports.xml")))
                definitions = (DataExportDefinition[])new XmlSerializer(typeof(DataExportDefinition[])).Deserialize(stream);
            var loader = new MemoryDataLoader();
            foreach (DataExportDefinition definition in definitions)
                loader.AddExportType(definition.Name, definition.Type, definition.Data);

            string variables = System.IO.File.ReadAllText(Path.Combine(samples, "variables.xml"));
            int failed = 0;
            foreach (DataExportDefinition definition in definitions)
            {
                try
                {
                    foreach (File file in DataExportManager.Export(definition.Name, variables, loader, factory, 1))
                    {
                        string path = Path.Combine(output, file.DefaultFileName);
                        System.IO.File.WriteAllBytes(path, file.Data);
                        writer.WriteLine("  {0} ({1}): {2}, {3} bytes", definition.Name, definition.Type, path, file.Data.Length);
                    }
                }
                catch (Exception ex)
                {
                    failed++;
                    writer.WriteLine("  {0} ({1}) failed: {2}", definition.Name, definition.Type, ex.GetBaseException().Message);
                }
            }
            return failed;
        }
    }
}
