/*
 * Builds the "PdfMerge" formdata definition for a data-submission activity. Unless the activity
 * asks for a custom receipt, it writes XML that lists one document per data-collection activity,
 * named by that activity's receipt export name. For a custom receipt it uses the stored receipt
 * export text as it is. Either way the text is wrapped in a FormdataDefinition named after the
 * activity's receipt export name, or null is returned when there is no text.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Zenleza.DataExport;
using Zenleza.DataExport.PdfMerge;
using Zenleza.DataExport.HtmlMerge;
using Zenleza.DataExport.XsltTransform;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Interview;
using static Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities.ReceiptExportDataInformation;
using Zenleza.DataExport.LegacyFormdata;
using Zenleza.OC.Design.Interview.Business.Formdata.Editors;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders {
    internal class PdfMergeFormdataBuilder : FormdataBuilder {

        /// <summary>
        /// When true, the XML is generated even if the activity is set to a custom receipt.
        /// </summary>
        private readonly bool forceAuto;

        public PdfMergeFormdataBuilder(IDataSubmittionActivity activity) : this(activity, false) {
        }

        public PdfMergeFormdataBuilder(IDataSubmittionActivity activity, bool forceAuto) {
            Activity = activity;
            this.forceAuto = forceAuto;
        }

        public IDataSubmittionActivity Activity { get; set; }

        public override string Name {
            get {
                return Activity.ReceiptExportName;
            }
        }

        public override FormdataDefinition Build() {
            string receiptExportData;
            if (forceAuto || Activity.AutoGenerateReceipt != GenerateReceiptType.Custom) {
                // The cast to INode throws InvalidCastException if the activity does not implement
                // it. A node text of "Order" gives the file name "Order (Receipt).pdf".
                var formdata = new FormData { DefaultFileName = String.Format("{0} (Receipt).pdf", ((INode)Activity).Text) };

                foreach(var dataCollectionActitvity in Activity.DataCollectionActivities) {
                    var exportName = dataCollectionActitvity.ReceiptExportName;
                    // Each document is identified only by the export name; the other two
                    // constructor arguments are passed as null.
                    formdata.Documents.Add(new ExportDocument(null, exportName, null));
                }

                var xmldata = new StringBuilder();
                using (var writer = new PdfMergeFormDataWriter(XmlWriter.Create(xmldata, new XmlWriterSettings { Indent = IndentOutput }))) {
                    writer.Write(formdata);
                }

                // The StringBuilder is read only after the using block has disposed the writer, so
                // the writer has finished before its text is taken.
                receiptExportData = xmldata.ToString();
            } else {
                // In the custom branch this stored value may be null, which makes Build return
                // null.
                receiptExportData = Activity.ReceiptExportData.ReceipExportData;
            }

            if(receiptExportData != null) {
                return new FormdataDefinition(Name, "PdfMerge", receiptExportData,
                                              new ContentId(Name, ContentTypeIds.Formdata));
            }
            return null;
        }


        /// <summary>
        /// This is read only inside Build, so it must be set before calling Build to affect the
        /// generated XML.
        /// </summary>
        public bool IndentOutput { get; set; }
    }
    }
