using System;
using System.IO;

namespace Zenleza.OC.Example
{
    /// <summary>
    /// Runs the server-side libraries on the sample files as their hosts (the OC web application
    /// and the export server) do: the process engine walks a project, and the export server runs
    /// export definitions. Arguments: [samples folder] [output folder]; both default to folders
    /// beside the program. The exit code is 1 when an export failed.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string samples = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(baseDirectory, "samples"));
            string output = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(baseDirectory, "output"));
            Directory.CreateDirectory(output);

            EngineWalk.Run(samples, Console.Out);
            Console.WriteLine();
            return ExportRun.Run(samples, output, Console.Out) == 0 ? 0 : 1;
        }
    }
}
