/*
 * Ways a node can be shown in an XSLT receipt, including Ignore.
 */
namespace Zenleza.OC.Design.Interview.Business.Nodes
{
	public enum XsltReceiptDisplayType
	{
		Group,
		Question,
		Header,
		Label,
		Ignore
	}
}
