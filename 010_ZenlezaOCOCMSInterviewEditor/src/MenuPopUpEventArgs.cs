using System;


namespace Zenleza.OC.OCMS.InterviewEditor
{
	/// <summary>
	/// Carried by MenuPopUpEventArgs to say which top-level menu was opened.
	/// </summary>
	public enum MenuChoice
	{
		Welcome,
		File,
        Build,
		Edit,
		View,
		Files,
		Tools,
		Debug,
		Window,
		Help,
        Project
	}

	/// <summary>
	/// Used to be passed as an argument when the a menu is opened 
	/// </summary>
	public class MenuPopUpEventArgs : System.EventArgs
	{
		#region instance variables
		private readonly MenuChoice _mnuChoice;
		#endregion

		public MenuPopUpEventArgs(MenuChoice mnuChoice)
		{
			_mnuChoice = mnuChoice;
		}

		public MenuChoice Menu
		{
			get
			{
				return _mnuChoice;
			}
		}
	}
}
