/*
 * Export plug-in registered as "PdfMerge". It takes parsed form data, fills project variables into
 * the header, converts and merges the listed documents through a PdfBuilder, and returns the
 * result as a PDF file with the request's heading and default file name. CreateParser sets up a
 * parser whose document factory loads documents through the export server for this context.
 */
using Zenleza.DataExport.PdfMerge.Formdata;

namespace Zenleza.DataExport.PdfMerge
{
	[DataExportPlugInAttribute("PdfMerge")]
	public class PdfMergePlugIn : ExportPlugInBase<PdfMergeFormDataValidator, PdfMergeFormDataParser, FormData>
	{
		protected override File Export(FormData fd, IPlugInContext context)
		{
			// The parser returns a PdfMergeFormData but the declared type is FormData, so any
			// other input is rejected here.
			if(!(fd is PdfMergeFormData))
			{
				throw new System.ArgumentException("The PdfMergePlugin requires a PdfMergeFormData input formdata");
			}
			PdfMergeFormData pdfMergeFormData = (PdfMergeFormData) fd;

			// Variables are substituted before the builder runs, so the stamped header shows their
			// values.
			pdfMergeFormData.HeaderHtmlInfo.ReplaceProjectVariableTags(context.GetProjectVariables());
            
            PdfBuilder pdfBuilder = new PdfBuilder(Configuration.Server.Services.PdfServerUrl, Configuration.Server.PdfServer.PdfPaperSize);
            
            pdfBuilder.AddDocuments(pdfMergeFormData.Documents);
            
            return new File
                       {
                           Data = pdfBuilder.GetPdf(pdfMergeFormData),
                           Heading = pdfMergeFormData.Heading,
                           MimeType = "application/pdf",
                           DefaultFileName = pdfMergeFormData.DefaultFileName
                       };
		}

        protected override PdfMergeFormDataParser CreateParser(IPlugInContext context)
        {
            DocumentFactory documentFactory = new DocumentFactory(new ExportServerExportFacade(DataLoader, context, Factory));
            return new PdfMergeFormDataParser(documentFactory);
        }
	}
}
