using System.Text;
using Zenleza.DataExport;

namespace Zenleza.OC.Tests.DataExport
{
    /// <summary>
    /// Stands in for the "XsltReceipt" plug-in that HtmlMerge definitions nest and that is not in
    /// the project: returns its export data as a text/html document.
    /// </summary>
    [DataExportPlugIn("XsltReceipt")]
    public class ReceiptStandInExport : AbstractExport
    {
        public override File[] Export(IPlugInContext context, string exportData)
        {
            return new[] { new File { Data = Encoding.UTF8.GetBytes(exportData), MimeType = "text/html" } };
        }
    }
}
