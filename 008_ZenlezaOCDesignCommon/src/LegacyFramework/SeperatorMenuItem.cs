/*
 * Menu item whose caption is a single hyphen, which Windows Forms draws as a separator line.
 */
using System.Windows.Forms;

using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	public class SeperatorMenuItem:MenuItem
	{
		
		#region Constructor
		public SeperatorMenuItem() : base("-")
		{
		
		}
		#endregion
	}
}
