using System;
using System.Collections.Generic;
using Zenleza.DataExport.Configuration;

namespace Zenleza.DataExport
{
	/// <summary>
	/// Creates instances of AbstractExport by specifying their export type as a string.</summary>
	public class AbstractExportFactory 
	{
		private IExportServerConfiguration configuration;
		/// <summary>
		/// Maps an export type name to the plug-in class. Keys are compared case-sensitively with
		/// the default comparer.
		/// </summary>
		private readonly Dictionary<string, Type> plugIns = new Dictionary<string, Type>();

		/// <summary>
		/// Initializes a new instance of the AbstractExportFactory class.</summary>
		/// <param name="configuration">the ExportServer configuration</param>
		public AbstractExportFactory(IExportServerConfiguration configuration)
		{
			this.configuration = configuration;
		}

		/// <summary>Gets or sets the ExportServer configuration.</summary>
		/// <value>the ExportServer configuration</value>
		public IExportServerConfiguration Configuration
		{
			get
			{
				return this.configuration;
			}

			set
			{
				this.configuration = value;
			}
		}
		
		/// <summary>Load export plug-ins from a IPlugInLoader.</summary>
		public void Load(IPlugInLoader plugInLoader)
		{
			foreach(var name in plugInLoader.GetPlugInNames())
			{
				// Add throws on a duplicate name, so calling Load twice with the same loader, or
				// loading a name already registered through AddPlugIn, fails with
				// ArgumentException.
				plugIns.Add(name, plugInLoader.GetPlugInType(name));
			}
		}

		/// <summary>Create an Export instance of a specific export type.</summary>
		/// <param name="exportType">the export type of the AbstractExport to create</param>
		/// <param name="dataLoader">the data loader to load export data</param>
		/// <returns>Returns an AbstractExport instance corresponding to the export type</returns> 
		public AbstractExport CreateExport(string exportType, IDataLoader dataLoader)
		{
			if(exportType == null)
			{
				throw new ArgumentNullException("exportType");
			}
			if(dataLoader == null)
			{
				throw new ArgumentNullException("dataLoader");
			}

			Type type;
			// An unknown type is reported as NotSupportedException rather than returning null, so
			// callers never receive a null export.
			if(!plugIns.TryGetValue(exportType, out type))
			{
				throw new NotSupportedException(String.Concat(exportType, " is not a known plug-in."));
			}

			// The plug-in type must have a public parameterless constructor and derive from
			// AbstractExport, otherwise creation or the cast throws.
			var export = (AbstractExport)Activator.CreateInstance(type);
			export.DataLoader = dataLoader;
			export.Factory = this;
			export.Configuration = this.configuration;
			// Initialize runs last so that overrides can rely on the loader, factory and
			// configuration already being set.
			export.Initialize();
			return export;
		}

		/// <summary>Gets a list of available export types.</summary>
		/// <returns>Returns a string array of export types</returns>
		public string[] GetExportTypes()
		{
			// The order follows the dictionary's enumeration and is not sorted.
			string[] types = new string[plugIns.Count];
			int i = 0;
			foreach(KeyValuePair<string, Type> entry in this.plugIns)
			{
				 types [i++] = entry.Key;
			}
			return types;
		}

		/// <summary>Adds a AbstractExport plug-in for a specific export type.</summary>
		/// <param name="plugInName">the export type that the plug-in is implementing</param>
		/// <param name="plugInTypeName">the plug-in class type name (full type name with namespace and assembly name if needed)</param>
		public void AddPlugIn(string plugInName, string plugInTypeName)
		{
			if(plugInName == null)
			{
				throw new ArgumentNullException("plugInName");
			}
			if(plugInTypeName == null)
			{
				throw new ArgumentNullException("plugInTypeName");
			}

			// The indexer replaces any existing entry, unlike Load. An unresolvable type name
			// throws here rather than later at creation.
			this.plugIns[plugInName] = Type.GetType(plugInTypeName, throwOnError: true);
		}

		/// <summary>Clears all currently registered plugs.</summary>
		public void Clear()
		{
			this.plugIns.Clear();
		}

		/// <summary>Adds a AbstractExport plug-in for a specific export type.</summary>
		/// <param name="plugInName">the export type that the plug-in is implementing</param>
		/// <param name="plugInType">the plug-in class type</param>
		public void AddPlugIn(string plugInName, Type plugInType)
		{
			if(plugInName == null)
			{
				throw new ArgumentNullException("plugInName");
			}
			if(plugInType == null)
			{
				throw new ArgumentNullException("plugInType");
			}

			// This replaces an existing registration with the same name. The type is not checked
			// against AbstractExport until CreateExport casts it.
			plugIns[plugInName] = plugInType;
		}
	}
}
