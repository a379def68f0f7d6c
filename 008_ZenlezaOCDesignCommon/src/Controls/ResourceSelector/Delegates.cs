/*
 * Delegate shapes for loading resource lists either from local files or from a server search.
 */
using System.Collections;

namespace Zenleza.OC.Design.Common.Controls.ResourceSelector {
    public delegate IEnumerable GetResourcesFromFilesDelegate( string[] filenames );
	public delegate ResourceData GetResourcesFromServerDelegate( string server, Credentials credentials, string searchText );
}
