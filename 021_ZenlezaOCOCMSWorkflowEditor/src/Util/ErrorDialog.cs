/*
 * Routes error reports to the host application's plug-in error display. When the message or title
 * is omitted, it fills in the exception's message and an "Internal error" title.
 */
using System;
using System.Windows.Forms;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.WorkflowEditor.Util
{
	public class ErrorDialog
	{
		private const string DEFAULT_DIALOG_TITLE = "Internal error";

		private ErrorDialog()
		{	}

		public static void Show( Exception ex )
		{
			Show(ex, DEFAULT_DIALOG_TITLE);
		}

		public static void Show( Exception ex, string title )
		{
			Show(ex.Message, title, ex);
		}

		public static void Show( string message, Exception ex )
		{
			Show(message, DEFAULT_DIALOG_TITLE, ex);
		}

		public static void Show( string message, string title, Exception ex)
		{
			WorkflowEditor.HostApp.ShowPlugInError(message, title, ex);
		}

        /// <summary>
        /// This is the only overload without an exception, and the only one that shows a local
        /// message box instead of going through the host.
        /// </summary>
        public static void Show(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
	}
}
