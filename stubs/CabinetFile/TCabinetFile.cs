// Stands in for the CabinetFile library's TCabinetFile (reads MS-CAB archives such as InfoPath .xsn templates);
// hands on to Debian's cabextract, which must be installed (apt-get install cabextract).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace CabinetFile
{
    /// <summary>
    /// A cabinet file on disk: enumerates the files it holds and extracts them one by one into
    /// OutputDirectory.
    /// </summary>
    public class TCabinetFile : IEnumerable<TFile>
    {
        private const string CabExtract = "cabextract";

        /// <summary>
        /// The path of the cabinet file.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The directory that Extract writes to.
        /// </summary>
        public string OutputDirectory { get; set; }

        /// <summary>
        /// Writes the file with this path in the cabinet to OutputDirectory, under its name without
        /// the cabinet folder.
        /// </summary>
        public void Extract(string fullName)
        {
            string target = Path.Combine(OutputDirectory, new TFile(fullName).Name);
            using (Process process = Start("-q -p -F " + Quote(fullName) + " " + Quote(Name)))
            using (FileStream output = File.Create(target))
            {
                process.StandardOutput.BaseStream.CopyTo(output);
                Finish(process);
            }
        }

        public IEnumerator<TFile> GetEnumerator()
        {
            // cabextract -l prints one "size | date time | name" row per file below a dashed line.
            List<TFile> files = new List<TFile>();
            using (Process process = Start("-l " + Quote(Name)))
            {
                bool inTable = false;
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    string[] columns = line.Split(new[] { '|' }, 3);
                    if (line.StartsWith("-----", StringComparison.Ordinal))
                    {
                        inTable = true;
                    }
                    else if (inTable && columns.Length == 3)
                    {
                        files.Add(new TFile(columns[2].Substring(1)));
                    }
                    else
                    {
                        inTable = false;
                    }
                }
                Finish(process);
            }
            return files.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static Process Start(string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(CabExtract, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            return Process.Start(startInfo);
        }

        private static void Finish(Process process)
        {
            string errors = process.StandardError.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                throw new IOException("cabextract failed: " + errors.Trim());
            }
        }

        private static string Quote(string argument)
        {
            return "\"" + argument.Replace("\"", "\\\"") + "\"";
        }
    }
}
