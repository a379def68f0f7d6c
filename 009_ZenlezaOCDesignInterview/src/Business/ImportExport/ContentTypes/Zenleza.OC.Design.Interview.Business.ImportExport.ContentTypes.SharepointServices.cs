/*
 * Names three SharePoint services: lists, webs and authentication.
 */
namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
	internal enum SharepointServices
	{
		Lists,
		Webs,
		Authentication
	}
}
