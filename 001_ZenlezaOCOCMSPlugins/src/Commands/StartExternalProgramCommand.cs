/*
 * Launches an external program, document or web address when Execute is called, with optional
 * command-line arguments fixed at construction. With no arguments on Unix, an absolute URI that is
 * not a file is passed to xdg-open; otherwise the path goes straight to Process.Start. A
 * Win32Exception from the launch is traced and rethrown, and ModifiesState reports false.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.Plugins.Commands
{
    public class StartExternalProgramCommand : ICommand
    {
        readonly string parameters;
        readonly string programPath;

        public StartExternalProgramCommand(string programPath, string parameters)
        {
            // Only the path is required; null parameters are accepted and later select the
            // no-argument branches of Execute.
            if (programPath == null)
            {
                throw new ArgumentNullException("programPath");
            }

            this.programPath = programPath;
            this.parameters = parameters;
        }

        public StartExternalProgramCommand(string programPath)
            : this(programPath, null)
        {
        }

        public void Execute()
        {
            try
            {
                Trace.Indent();
                Trace.WriteLine("Browser programPath: " + programPath);
                Trace.WriteLine("Preview Url parameters: " + parameters);
                Trace.Unindent();
                Uri address;
                // Any non-null parameters, even an empty string, take this branch, so the Unix URI
                // check below is skipped.
                if (parameters != null)
                {
                    Process.Start(programPath, parameters);
                }
                else if (Environment.OSVersion.Platform == PlatformID.Unix
                         && Uri.TryCreate(programPath, UriKind.Absolute, out address) && !address.IsFile)
                {
                    // Mono opens no web address itself; the desktop's URL opener does.
                    Process.Start("xdg-open", programPath);
                }
                else
                {
                    Process.Start(programPath);
                }
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                Trace.WriteLine("Failed to start the program: " + programPath);
                Trace.Indent();
                Trace.WriteLine(e.Message);
                Trace.WriteLine(e.InnerException);
                Trace.WriteLine(e.Source);
                Trace.WriteLine(e.StackTrace);
                Trace.Unindent();
                // A bare throw keeps the original stack trace; other exception types pass through
                // untraced.
                throw;
            }
        }

        public bool ModifiesState
        {
            get { return false; }
        }
    }
}
