using System.Windows.Forms;

namespace Zenleza.OC.OCMS.WorkflowEditor.Util
{	
	/// <summary>
	/// UI Helper enbables us to set the cursor from within any command
	/// without requiring us to access the WorkflowEditor anymore.
	/// </summary>
	public sealed class Cursors
	{
		private	Cursors()
		{
		}

		/// <summary>
		/// Delegates to the host application, so it needs WorkflowEditor.HostApp to be set.
		/// </summary>
		public static void SetCursor( Cursor cursor )
		{
			WorkflowEditor.HostApp.SetCursor( cursor );
		}
	}
}
