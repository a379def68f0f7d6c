/*
 * Event data carrying which menu, File or Edit, is popping up.
 */
using System;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common
{
	public class MenuPopUpEventArgs : EventArgs
	{
		private readonly MenuChoice _mnuChoice;

		public MenuPopUpEventArgs(MenuChoice mnuChoice)
		{
			_mnuChoice = mnuChoice;
		}

		public MenuChoice Menu
		{
			get { return _mnuChoice; }
		}
	}
}
