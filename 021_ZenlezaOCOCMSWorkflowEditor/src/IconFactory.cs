namespace Zenleza.OC.OCMS.WorkflowEditor
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Collections;
	using System.Drawing;

	using Zenleza.OC.OCMS.Localization;

	/// <summary>
	/// A factory for icons.
	/// </summary>
	internal class IconFactory
	{
        /// <summary>
        /// The single instance loads every embedded .ico up front. One unreadable icon resource
        /// makes the type's initialization fail.
        /// </summary>
        public readonly static IconFactory Instance = new IconFactory();

		public const string ICON_NEW_WORKFLOW		= "Project.ico";
		public const string ICON_SERVER_WORKFLOW	= "Server_16.ico";
		public const string ICON_FILE_WORKFLOW		= "Note12.ico";
		public const string ICON_NONE_WORKFLOW		= "Content.ico";

		public const string Icon_Up_Arrow			= "Arrow_up_16.ico";
		public const string Icon_Down_Arrow			= "Arrow_down_16.ico";
		public const string	Icon_Save				= "Save.ico";
		public const string	Icon_Purpose			= "Purpose.ico";
		public const string	Icon_Phase				= "Phase.ico";
        public const string Icon_ActivitySet        = "ActivitySet.ico";
		public const string	Icon_Activity			= "Activity.ico";
		public const string	Icon_Action				= "Action_16.ico";

		/// <summary>
		/// Must stay lowercase because stored keys are lowercased. For example, "Purpose.ico" is
		/// found as "zenleza.oc.ocms.workfloweditor.icons.purpose.ico".
		/// </summary>
		private const string ICON_PREFIX = "zenleza.oc.ocms.workfloweditor.icons.";

		private Assembly _assembly;

		private Hashtable _icons = new Hashtable();

		/// <summary>
		/// Private constructor to prevent creation of an instance.
		/// </summary>
		private IconFactory()
		{
			_assembly = Assembly.GetAssembly(this.GetType());
			loadEmbeddedIcons();
		}

		/// <summary>
		/// Get the specified icon. If the full resource name is not 
		/// found, the name is searched among the embedded icons.
		/// </summary>
		/// <param name="name">The name of the icon.</param>
		/// <returns>The icon, or null if it is not found.
		/// </returns>
		public Icon GetIcon(string name)
		{
			// Lookup ignores case. The full resource name is tried first, then the short name with
			// the prefix added. A null name throws.
			string displayName = name.ToLower();
			if (_icons.Contains(displayName))
			{
				return (Icon)_icons[displayName];
			}
			else if (_icons.ContainsKey(ICON_PREFIX + displayName))
			{
				return (Icon)_icons[ICON_PREFIX + displayName];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		///	Gets an array of icons for a given array of icon names.
		/// </summary>
		/// <param name="names">Array of icon names.</param>
		/// <returns>Array of icons.</returns>
		public Icon[] GetIcon(string[] names)
		{
			ArrayList icons = new ArrayList();
			foreach (string name in names)
			{
				// Missing icons add null entries, so the result has one slot per name, in input
				// order.
				icons.Add(GetIcon(name));
			}

			if (icons.Count > 0)
			{
				return (Icon[])icons.ToArray(typeof(Icon));
			}
			else
			{
				return new Icon[0];
			}
		}

		/// <summary>
		/// Private helper for populating collection with all available
		/// icons embedded into the assembly.
		/// </summary>
		private void loadEmbeddedIcons()
		{
			string[] names = _assembly.GetManifestResourceNames();
			foreach (string name in names)
			{
				if (Path.GetExtension(name).ToLower() == ".ico")
				{
					// Keys are lowercased. Two resource names that differ only by case make
					// Hashtable.Add throw.
					_icons.Add(name.ToLower(), new Icon(_assembly.GetManifestResourceStream(name)));
				}
			}
		}
	}
}
