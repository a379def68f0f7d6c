/*
 * Describes one plug-in: its name, the path of the assembly that holds it, and the type names it
 * can edit and create. The name and path are fixed at construction, while the two type lists start
 * empty and are filled in by whoever builds the description.
 */
using System.Collections.Specialized;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	public class PlugInInfo
	{
		#region Fields

		private readonly string _assemblyPath;
		private readonly StringCollection _creatableTypes = new StringCollection();
		private readonly StringCollection _editableTypes = new StringCollection();
		private readonly string _name;

		#endregion 

		#region Constructors

		public PlugInInfo(string name, string assemblyPath)
		{
			this._name = name;
			this._assemblyPath = assemblyPath;
		}

		#endregion

		#region Properties

		public string PlugInName
		{
			get { return this._name; }
		}

		public string AssemblyPath
		{
			get { return this._assemblyPath; }
		}

		/// <summary>
		/// Compared with the requested type name ignoring case, as registry key names are.
		/// </summary>
		public StringCollection EditableTypes
		{
			get { return _editableTypes; }
		}

		public StringCollection CreatableTypes
		{
			get { return _creatableTypes; }
		}

		#endregion

	}
}
