/*
 * An empty internal class with no members and no behavior.
 */
namespace Zenleza.OC.Design.Interview.Business.ImportExport {
	internal class ServerContentVersionProvider {
	}
}
