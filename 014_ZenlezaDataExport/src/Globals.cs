/*
 * Holds application-wide settings and trace helpers: the export database connection string, read
 * fresh from app settings on each access, a shared trace switch, and a formatter for
 * comma-separated trace lines. The private constructor means the class is used only through its
 * static members.
 */
using System;
using System.Diagnostics;
using System.Configuration;

namespace Zenleza.DataExport
{
	/// <summary>
	/// Globals contains const et al that are globally applicable to this
	/// application suite.
	/// </summary>
	public class Globals
	{
		private Globals()
		{
		}

        /*
        * CONSTANTS
        * 
		* READ ONLY 
		--------------------------*/
        #region Read Only constants

        // Call ConnectionString on each method to get current value from config file
        internal static string ConnectionString
        {
            get {
                // A missing "ExportDatabase" key throws a plain Exception rather than returning
                // null, so callers fail at the point of use.
                string rc = ConfigurationSettings.AppSettings["ExportDatabase"];
                if (rc != null) {
                    return rc;
                } else {
                    throw new Exception("Network error: Cannot connect to Export Database.");
                }
            }
        }
        internal static TraceSwitch ApplicationTraceSwitch
        {
            get {
                return trace_level_switch;
            }
        }

        #endregion
        #region Internal static methods
        /// <summary>
        /// Builds one line of timestamp (to milliseconds), component name, level name and message,
        /// joined by commas. For example, TraceLevel.Warning with "done" ends in
        /// ",DataExportManager,Warning,done".
        /// </summary>
        internal static string FormatTraceMessage(
         TraceLevel trace_level, string message)
        {
            return
             DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff") + "," +
             source_component_name + "," +
             trace_level.ToString() + "," + message;
        }
        #endregion
        #region Private attributes
        /**************************************************************
         * Class private attributes
        **************************************************************/
        private static TraceSwitch trace_level_switch =
         new TraceSwitch("TraceLevelSwitch",
         "Trace switch to control trace level.");
        private static string source_component_name = "DataExportManager";
        #endregion
    }
}
