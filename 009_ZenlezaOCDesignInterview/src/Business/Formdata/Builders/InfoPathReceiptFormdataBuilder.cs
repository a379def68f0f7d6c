/*
 * Builds the export definition for the receipt of an InfoPath step. With a custom receipt and
 * forceAuto off, Build returns the step's stored receipt data unchanged, keeping its stored type.
 * In every other case it writes a PDF merge export whose only document is the step's form XML
 * export, and serializes that export to text.
 */
using System;
using System.Text;
using System.Xml;
using Zenleza.DataExport;
using Zenleza.DataExport.PdfMerge;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
    /// <summary>
    /// The receipt of an InfoPath step: a PDF merge of the step's form, or the step's custom
    /// receipt data.
    /// </summary>
    internal class InfoPathReceiptFormdataBuilder : FormdataBuilder
    {
        /// <summary>
        /// When true, Build ignores the step's custom receipt setting and always generates the PDF
        /// merge.
        /// </summary>
        private readonly bool _forceAuto;

        public InfoPathReceiptFormdataBuilder(IInfoPathActivity activity, IContentVersionProvider versionProvider)
            : this(activity, false, versionProvider)
        {
        }

        public InfoPathReceiptFormdataBuilder(IInfoPathActivity activity, bool forceAuto, IContentVersionProvider versionProvider)
        {
            Activity = activity;
            _forceAuto = forceAuto;
            VersionProvider = versionProvider;
        }

        public IInfoPathActivity Activity { get; private set; }

        public IContentVersionProvider VersionProvider { get; private set; }

        /// <summary>
        /// Changes only whitespace in the generated PDF merge text, not its content.
        /// </summary>
        public bool IndentOutput { get; set; }

        public override string Name
        {
            get { return Activity.ReceiptExportName; }
        }

        public override FormdataDefinition Build()
        {
            var receipt = Activity.ReceiptExportDataInfo;
            if (!_forceAuto && Activity.AutoGenerateReceipt == DataCollectionActivityGenerateReceiptOptions.Custom)
            {
                // A custom receipt with no stored info, or with info but no data, yields null, so
                // no receipt definition is produced.
                if (receipt == null || receipt.ReceipExportData == null)
                {
                    return null;
                }
                // The stored receipt type becomes the definition type, so a custom receipt can
                // have a type other than PdfMerge.
                return new FormdataDefinition(Name, receipt.Type.ToString(), receipt.ReceipExportData, new ContentId(Name, ContentTypeIds.Formdata));
            }

            // The default file name comes from the step's text; for example, a step with text
            // "Apply" gives "Apply (Receipt).pdf".
            var formdata = new FormData { DefaultFileName = String.Format("{0} (Receipt).pdf", Activity.Text) };
            // The one merged document refers to the step's form XML export by its export name.
            formdata.Documents.Add(new ExportDocument(null, Activity.FormXmlExportName, null));
            var builder = new StringBuilder();
            // The builder is read only after the writer's using block has ended.
            using (var writer = new PdfMergeFormDataWriter(XmlWriter.Create(builder, new XmlWriterSettings { Indent = IndentOutput })))
            {
                writer.Write(formdata);
            }
            // A generated receipt is always typed PdfMerge, and its content id is named after the
            // receipt export name.
            return new FormdataDefinition(Name, FormdataTypeNames.PdfMerge, builder.ToString(), new ContentId(Name, ContentTypeIds.Formdata));
        }
    }
}
