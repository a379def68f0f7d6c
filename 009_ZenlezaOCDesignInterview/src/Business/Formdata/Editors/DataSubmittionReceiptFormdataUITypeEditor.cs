/*
 * Builds the receipt form-data editor dialog for a data submission activity, offering a PDF merge
 * layout and an HTML merge layout that both read the same activity with indented output.
 */
using System.ComponentModel;
using System.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Zenleza.OC.Design.Interview.Business.Formdata.Builders;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Editors
{
    class DataSubmittionReceiptFormdataUITypeEditor : ReceiptFormdataUITypeEditorBase
    {
        #region UITypeEditor

        /// <summary>
        /// The service argument is not used here; only the context's instance feeds the builders.
        /// </summary>
        protected override FormDataEditor GetDialog(ITypeDescriptorContext context, System.Windows.Forms.Design.IWindowsFormsEditorService service)
        {
            // The cast throws InvalidCastException if the edited object does not implement
            // IDataSubmittionActivity.
            IDataSubmittionActivity submittionActivity = (IDataSubmittionActivity)context.Instance;

            PdfMergeFormdataBuilder pdfMergeFormdataBuilder = new PdfMergeFormdataBuilder(submittionActivity, true);
            // The HTML builder below gets the same setting through an object initializer.
            pdfMergeFormdataBuilder.IndentOutput = true;

            // Each layout pairs its own builder with a matching validator and export type, so PDF
            // data is filed as PdfMerge and HTML data as HtmlMerge.
            return new FormDataEditor(new FormDataEditor.BuilderValidatorPair(pdfMergeFormdataBuilder, new Zenleza.DataExport.PdfMerge.PdfMergeFormDataValidator(), ReceiptExportDataInformation.ReceiptExportType.PdfMerge), new FormDataEditor.BuilderValidatorPair( new HtmlMergeFormdataBuilder(submittionActivity, true) { IndentOutput=true }, new Zenleza.DataExport.HtmlMerge.HtmlMergeFormDataValidator(), ReceiptExportDataInformation.ReceiptExportType.HtmlMerge) );
        }
        #endregion
    }
}
