/*
 * Single shared registry of plug-ins. LoadPlugIns takes the plug-in descriptions from an adapter,
 * loads each described assembly, creates every concrete type that implements IPlugin, and indexes
 * the instances both by plug-in name and back to their description. The lookup methods read those
 * tables, so LoadPlugIns has to run first. Failures of individual plug-ins are gathered and thrown
 * together after the others have loaded.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	public sealed class PlugInFacade
	{
		#region Fields

		public static readonly PlugInFacade Instance = new PlugInFacade();

		/// <summary>
		/// Maps each plug-in instance to the PlugInInfo it was loaded from.
		/// </summary>
		private Hashtable _loadedPlugInInfos;
		/// <summary>
		/// Keyed by plug-in name without regard to case, so GetPlugIn also ignores case.
		/// </summary>
		private Hashtable _loadedPlugInNames;
		private IPluginAdapter _pluginAdapter;
		private AbstractApplication _pluginHost;
		private PlugInInfoCollection _plugIns;
		private bool _plugInsLoaded;

		#endregion 

		#region Constructors

		private PlugInFacade()
		{
		}

		#endregion



		#region methods

		public void LoadPlugIns(AbstractApplication hostApplication, IPluginAdapter plugInAdapter)
		{
			LoadPlugIns(hostApplication, plugInAdapter, false);
		}

		public void LoadPlugIns(AbstractApplication hostApplication, IPluginAdapter plugInAdapter, bool clearCache)
		{
			// A second call does nothing unless clearCache is set. With clearCache, both tables
			// are rebuilt and every plug-in is created again.
			if (this._plugInsLoaded == true && !clearCache)
			{
				return;
			}

			this._pluginHost = hostApplication;
			this._pluginAdapter = plugInAdapter;

			this._loadedPlugInInfos = new Hashtable();
			this._loadedPlugInNames = new Hashtable(StringComparer.OrdinalIgnoreCase);

			loadPlugInInfo();
			initializePlugIns();
			// This flag is set only when initializePlugIns returns without throwing. After a
			// PluginException, the next call loads again even without clearCache.
			this._plugInsLoaded = true;
		}
        /// <summary>
        /// Returns the loaded plug-in with the given name, or null.
        /// </summary>
        /// <param name="plugInName"></param>
        /// <returns></returns>
		public IPlugin GetPlugIn(string plugInName)
		{
			if (this._loadedPlugInNames.ContainsKey(plugInName))
			{
				return (IPlugin)this._loadedPlugInNames[plugInName];
			}

			return null;
		}

		public string GetPluginAssemblyFullName(IPlugin plugin)
		{
			// The plugin must be one this facade created. Its assembly is loaded from the recorded
			// path, and a missing file yields null.
			PlugInInfo plugInInfo = (PlugInInfo)this._loadedPlugInInfos[plugin];
			if (!File.Exists(plugInInfo.AssemblyPath))
				return null;
			return Assembly.LoadFrom(plugInInfo.AssemblyPath).FullName;
		}

		
		public IEditorPlugin[] GetTypeEditors(string typeName)
		{
			ArrayList editors = new ArrayList();

			string[] plugInNames = _plugIns.GetTypeEditors(typeName);

			IPlugin plugIn;
			foreach (string plugInName in plugInNames)
			{
				plugIn = GetPlugIn(plugInName);
				// A name whose assembly was missing or failed to load has no instance, so it is
				// skipped.
				if (plugIn != null && plugIn is IEditorPlugin)
				{
					editors.Add(plugIn);
				}
			}

			if (editors.Count > 0)
			{
				return (IEditorPlugin[])editors.ToArray(typeof(IEditorPlugin));
			}

			// Returns an empty array, never null, when nothing matches.
			return ((IEditorPlugin[])Array.CreateInstance(typeof(IEditorPlugin), 0));
		}

		public ICreatorPlugIn[] GetTypeCreators(string typeName)
		{
			ArrayList creators = new ArrayList();

			string[] plugInNames = _plugIns.GetTypeCreators(typeName);

			IPlugin plugIn;
			foreach (string plugInName in plugInNames)
			{
				plugIn = GetPlugIn(plugInName);
				if (plugIn != null && plugIn is ICreatorPlugIn)
				{
					creators.Add(plugIn);
				}
			}

			if (creators.Count > 0)
			{
				return (ICreatorPlugIn[])creators.ToArray(typeof(ICreatorPlugIn));
			}

			return ((ICreatorPlugIn[])Array.CreateInstance(typeof(ICreatorPlugIn), 0));
		}

		public string[] GetPlugInNames()
		{
			return _plugIns.GetPlugInNames();
		}

		#endregion

		#region private methods

		private void loadPlugInInfo()
		{
			this._plugIns = this._pluginAdapter.GetPlugIns();
		}

        private void initializePlugIns()
        {
            ArrayList exceptions = new ArrayList();

			// Each plug-in is tried on its own, so one failure does not stop the rest. Each
			// failure is traced and wrapped together with its PlugInInfo.
			foreach (string key in this._plugIns.Keys)
			{
				try
				{
					initPlugIn(this._plugIns[key]);
				}
				catch (Exception exc)
				{
					Trace.WriteLine(
                        string.Format("Exception loading plugin {0}: {1}", this._plugIns[key], exc));
					exceptions.Add(new PluginExceptionDescriptor(exc, this._plugIns[key]));
				}
			}

			if (exceptions.Count > 0)
			{
				throw new PluginException((PluginExceptionDescriptor[])exceptions.ToArray(typeof(PluginExceptionDescriptor)));
			}
		}

		private void initPlugIn(PlugInInfo info)
		{
			// A missing assembly file is skipped without recording any failure.
			if (!File.Exists(info.AssemblyPath))
			{
				return;
			}

			Assembly ass = Assembly.LoadFrom(info.AssemblyPath);

			IPlugin plugInInstance;
			// Every concrete type that lists IPlugin among its interfaces gets an instance;
			// abstract types and interfaces are passed over.
			foreach (Type type in ass.GetTypes())
			{
				if (type.IsAbstract || type.IsInterface)
				{
					continue;
				}
				foreach (Type iface in type.GetInterfaces())
				{
					if (iface == typeof(IPlugin))
					{
						plugInInstance = (IPlugin)ass.CreateInstance(type.ToString());
						// Only the first load builds the UI; a reload (clearCache) loads normally.
						plugInInstance.OnBeginLoad(this._pluginHost, this._plugInsLoaded ? PluginLoadState.LoadNormally : PluginLoadState.CreateUI);

						this._loadedPlugInInfos.Add(plugInInstance, info);
						// Hashtable.Add throws on a name already present, for example when one
						// assembly holds two IPlugin types under the same PlugInInfo.
						// initializePlugIns then records that as a failure of this plug-in.
						this._loadedPlugInNames.Add(info.PlugInName, plugInInstance);
					}
				}
			}
		}

		#endregion
	}
}
