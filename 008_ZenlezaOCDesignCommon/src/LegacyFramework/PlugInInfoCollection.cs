/*
 * Plug-in descriptions keyed by PlugInName. Its searches return the names of plug-ins that declare
 * a given type as editable or creatable. The type searches walk every entry and match type names
 * without regard to case.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	public class PlugInInfoCollection : NameObjectCollectionBase
	{
		public PlugInInfo this[int index]
		{
			get { return (PlugInInfo)this.BaseGet(index); }
		}

		public PlugInInfo this[string name]
		{
			get { return (PlugInInfo)this.BaseGet(name); }
		}

		public string[] GetPlugInNames()
		{
			return this.BaseGetAllKeys();
		}

		public string[] GetTypeEditors(string typeName)
		{
			ArrayList arrEditors = new ArrayList();

			// Names come back in the order the descriptions were added.
			foreach (string plugInName in this.Keys)
			{
				if (ContainsIgnoringCase(this[plugInName].EditableTypes, typeName))
				{
					arrEditors.Add(plugInName);
				}
			}

			if (arrEditors.Count > 0)
			{
				return (string[])arrEditors.ToArray(typeof(string));
			}

			// Returns an empty array rather than null when no plug-in matches.
			return (new string[] { });
		}

		public string[] GetTypeCreators(string typeName)
		{
			ArrayList arrCreators = new ArrayList();

			foreach (string plugInName in this.Keys)
			{
				if (ContainsIgnoringCase(this[plugInName].CreatableTypes, typeName))
				{
					arrCreators.Add(plugInName);
				}
			}

			if (arrCreators.Count > 0)
			{
				return (string[])arrCreators.ToArray(typeof(string));
			}

			return (new string[] { });
		}

		// Registry key names, which hold the type names, keep no case under Mono.
		private static bool ContainsIgnoringCase(StringCollection types, string typeName)
		{
			foreach (string type in types)
			{
				if (string.Equals(type, typeName, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		public void Add(PlugInInfo item)
		{
			// BaseAdd does not reject a name already present, and lookups by that name then return
			// the first entry.
			this.BaseAdd(item.PlugInName, item);
		}

		public void Remove(string plugInName)
		{
			this.BaseRemove(plugInName);
		}

		public void Remove(int index)
		{
			this.BaseRemoveAt(index);
		}

		public bool ContainsPlugIn(string name)
		{
			// Add reads item.PlugInName, so every stored entry is a non-null PlugInInfo and a
			// non-null result means the name is present.
			return (this.BaseGet(name) != null);
		}
	}
}
