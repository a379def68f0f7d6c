/*
 * Declares namespace lookups: all names, one NamespaceInfo by name, the default, the full list,
 * and a URI from a string.
 */
using System.Collections.Generic;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.Design.Interview.Interface.Providers
{
	public interface INamespaceProvider
	{
		IEnumerable<string> GetNamespaceNames();

		NamespaceInfo GetNamespace(string name);

		NamespaceInfo GetDefaultNamespace();

		string GetNameSpaceUriFromString(string nameSpace);

		IEnumerable<NamespaceInfo> GetNamespaceInfoList();
	}
}
