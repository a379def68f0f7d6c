using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
    /// <summary>
    /// The receipt of a data submission step when it creates one: an HTML merge when the step
    /// generates one or holds a custom one, otherwise a PDF merge.
    /// </summary>
    internal class ReceiptMergeFormdataBuilder : FormdataBuilder
    {
        public ReceiptMergeFormdataBuilder(IDataSubmittionActivity activity)
        {
            Activity = activity;
        }

        public IDataSubmittionActivity Activity { get; private set; }

        public override string Name
        {
            get { return Activity.ReceiptExportName; }
        }

        public override FormdataDefinition Build()
        {
            if (!Activity.CreateReceipt)
            {
                return null;
            }
            var receipt = Activity.ReceiptExportData;
            bool htmlMerge = Activity.AutoGenerateReceipt == GenerateReceiptType.Custom
                ? receipt != null && receipt.Type == ReceiptExportDataInformation.ReceiptExportType.HtmlMerge
                : Activity.AutoGenerateReceipt == GenerateReceiptType.GenerateHtmlMergeReceipt;
            if (htmlMerge)
            {
                return new HtmlMergeFormdataBuilder(Activity).Build();
            }
            return new PdfMergeFormdataBuilder(Activity).Build();
        }
    }
}
