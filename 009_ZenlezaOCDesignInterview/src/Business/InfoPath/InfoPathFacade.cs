using System;
using System.Collections.Generic;
using System.IO;
using CabinetFile;

namespace Zenleza.OC.Design.Interview.Business.InfoPath
{
    /// <summary>
    /// Unpacks InfoPath templates (.xsn, cabinet files).
    /// </summary>
    public static class InfoPathFacade
    {
        /// <summary>
        /// Writes the template to a new temporary folder, extracts every file it holds there and
        /// returns their paths.
        /// </summary>
        public static string[] GetFilesFromTemplate(byte[] template)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            string directory = Path.Combine(Path.GetTempPath(), "InfoPath_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            string templatePath = Path.Combine(directory, "template.xsn");
            File.WriteAllBytes(templatePath, template);

            var cabinetFile = new TCabinetFile { Name = templatePath, OutputDirectory = directory };
            var files = new List<string>();
            foreach (TFile file in cabinetFile)
            {
                cabinetFile.Extract(file.FullName);
                files.Add(Path.Combine(directory, file.Name));
            }
            return files.ToArray();
        }
    }
}
