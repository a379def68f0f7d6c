/*
 * Supplies the property-grid editor dialog for a data submission activity's aggregate form data.
 * GetDialog takes the activity being edited from the descriptor context, wraps it in an
 * AggregateFormdataBuilder with indented output, and hands that builder to a FormDataEditor as its
 * only builder-validator pair.
 */
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;

using Zenleza.DataExport;

using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Formdata.Builders;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;



namespace Zenleza.OC.Design.Interview.Business.Formdata.Editors
{
    internal class DataSubmittionActivityAggregateFormdataUITypeEditor : FormdataUITypeEditorBase
    {
        protected override FormDataEditor GetDialog(ITypeDescriptorContext context, IWindowsFormsEditorService service)
        {
            IDataSubmittionActivity dataSubmittionActivity = (IDataSubmittionActivity)context.Instance;

            // No validator is paired with this builder, and the PdfMerge export type is passed
            // with it; the array of extra pairs is left empty.
            FormDataEditor.BuilderValidatorPair mainBuilderValidatorPair = new FormDataEditor.BuilderValidatorPair(new AggregateFormdataBuilder(dataSubmittionActivity, true)
            {
                IndentOutput = true
            }, (FormDataValidator)null, ReceiptExportDataInformation.ReceiptExportType.PdfMerge);

            return new FormDataEditor(mainBuilderValidatorPair, new FormDataEditor.BuilderValidatorPair[] { });

        }

    }
}
