/*
 * Base for builders of the XSLT receipt definitions of data collection steps. Build makes an XSLT
 * transform export: the subclass's CreatStyleSheet output comes first, written as text, and the
 * documents from GetDocuments follow. The kind of stylesheet follows TargetGeneration, which
 * callers may change between construction and Build. When the step's receipt is custom and
 * forceAuto is off, the stored receipt data is returned instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Zenleza.DataExport;
using Zenleza.DataExport.XsltTransform;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using static Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities.ReceiptExportDataInformation;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
    /// <summary>
    /// Builds the XSLT receipt of a data collection step: an XSLT transform export whose first
    /// document is the receipt stylesheet, followed by the documents of the subclass. With a custom
    /// receipt the stored receipt data is used as it is.
    /// </summary>
    internal abstract class ReceiptFormdataBuilder<T> : FormdataBuilder where T : IDataCollectionActivity
    {
        /// <summary>
        /// When true, Build generates a stylesheet even for a step whose receipt is set to Custom.
        /// </summary>
        private readonly bool _forceAuto;

        protected ReceiptFormdataBuilder(T activity, bool forceAuto, IContentVersionProvider versionProvider)
        {
            Activity = activity;
            _forceAuto = forceAuto;
            VersionProvider = versionProvider;
            // This is only a starting value; Build reads the property, so setting it after
            // construction changes the generated stylesheet.
            TargetGeneration = activity.AutoGenerateReceipt;
        }

        public T Activity { get; private set; }

        public IContentVersionProvider VersionProvider { get; private set; }

        /// <summary>
        /// Applies both to the embedded stylesheet text and to the outer export XML.
        /// </summary>
        public bool IndentOutput { get; set; }

        /// <summary>
        /// The kind of stylesheet generated: for PDF or for HTML. Starts as the step's own setting.
        /// </summary>
        public DataCollectionActivityGenerateReceiptOptions TargetGeneration { get; set; }

        public override string Name
        {
            get { return Activity.ReceiptExportName; }
        }

        public override FormdataDefinition Build()
        {
            string data;
            // The test reads the step's own setting, not TargetGeneration, so setting
            // TargetGeneration alone never selects the stored data.
            if (_forceAuto || Activity.AutoGenerateReceipt != DataCollectionActivityGenerateReceiptOptions.Custom)
            {
                // Converts through the statically imported helper of ReceiptExportDataInformation.
                var receiptType = ConvertFromDataCollectionActivityReceiptOptions(TargetGeneration);
                var formData = new XsltTransformFormData { DefaultFileName = Name };

                var styleSheet = CreatStyleSheet(receiptType);
                // Only the document element is written, with no XML declaration, and it is placed
                // first under a fixed docs URI.
                formData.Documents.Add(new FixedDocument(new Uri("docs://oc_q_stylesheet"), Encoding.UTF8.GetBytes(ToXmlText(styleSheet.DocumentElement))));
                // Subclass documents follow the stylesheet in the order GetDocuments returns them.
                formData.Documents.AddRange(GetDocuments());

                var builder = new StringBuilder();
                using (var writer = new XsltTransformFormDataWriter(XmlWriter.Create(builder, new XmlWriterSettings { Indent = IndentOutput })))
                {
                    writer.Write(formData);
                }
                data = builder.ToString();
            }
            else
            {
                // Missing receipt info yields null data, and therefore a null result.
                data = Activity.ReceiptExportDataInfo == null ? null : Activity.ReceiptExportDataInfo.ReceipExportData;
            }

            // The type is always XsltReceipt, on both the generated and the stored path.
            return data == null ? null : new FormdataDefinition(Name, FormdataTypeNames.XsltReceipt, data, new ContentId(Name, ContentTypeIds.Formdata));
        }

        /// <summary>
        /// Must return a document with a document element, because Build writes that element.
        /// </summary>
        protected abstract XmlDocument CreatStyleSheet(ReceiptExportType receiptType);

        protected abstract IEnumerable<Document> GetDocuments();

        /// <summary>
        /// Writes one node as XML text with no declaration, indented when IndentOutput is set.
        /// </summary>
        private string ToXmlText(XmlNode node)
        {
            var builder = new StringBuilder();
            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { Indent = IndentOutput, OmitXmlDeclaration = true }))
            {
                node.WriteTo(writer);
            }
            return builder.ToString();
        }
    }
}
