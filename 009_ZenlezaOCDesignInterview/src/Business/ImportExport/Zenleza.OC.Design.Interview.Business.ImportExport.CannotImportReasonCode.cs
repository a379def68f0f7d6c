/*
 * Reasons an item cannot be imported, with None listed last.
 */
namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
	public enum CannotImportReasonCode
	{
		ImportNotSupportedByOcms,
		UnsupportedContentTypeId,
		None
	}
}
